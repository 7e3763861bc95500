/*
 * Analytics event for the back-to-main button, with button and level types.
 */
using UnityEngine;

public class BackToMainClickEvent : AnalyticEvent
{
    public eButtonType Type;
    public eLevelType Level;

    public BackToMainClickEvent()
		: base()
	{
        Name = "back_to_main_click";
	}
}
