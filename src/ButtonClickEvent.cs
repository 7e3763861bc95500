/*
 * Analytics event for a generic button press, recording which button.
 */
using UnityEngine;

public class ButtonClickEvent : AnalyticEvent
{
    public eButtonType Type;

    public ButtonClickEvent()
		: base()
	{
        Name = "button_click";
	}
}
