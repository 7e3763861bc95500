/*
 * Share-button event, recording the button type and the level type.
 */
using UnityEngine;

public class ShareClickEvent : AnalyticEvent
{
    public eButtonType Type;
    public eLevelType Level;

    public ShareClickEvent()
		: base()
	{
        Name = "share_click";
	}
}
