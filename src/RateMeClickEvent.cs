/*
 * Rate-me dialog event: whether the user closed or rated, and the stars.
 */
using UnityEngine;

public class RateMeClickEvent : AnalyticEvent
{

    public enum eIntent { Close, Rate };
    public eIntent Intent;
    public int Stars;

    public RateMeClickEvent()
		: base()
	{
        Name = "rate_me_click";
	}
}
