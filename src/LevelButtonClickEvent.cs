/*
 * Analytics event pairing a button type with a level type.
 */
using UnityEngine;

public class LevelButtonClickEvent : AnalyticEvent
{
    public eButtonType ClickType;
    public eLevelType LevelType;

    public LevelButtonClickEvent()
		: base()
	{
        Name = "level_button_click";
	}
}
