/*
 * Analytics event for a level-info click, where the level is a string.
 */
using UnityEngine;

public class InfoLevelClickEvent : AnalyticEvent
{
    public eButtonType Type;
    public string Level;

    public InfoLevelClickEvent()
		: base()
	{
        Name = "info_level_click";
	}
}
