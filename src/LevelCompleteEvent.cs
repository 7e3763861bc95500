/*
 * Level-complete event: level, attempt count and number of items picked up.
 */
using UnityEngine;

public class LevelCompleteEvent : AnalyticEvent
{
    public eLevelType Level;
    public int Attempts;
    public int PickUpItems;

    public LevelCompleteEvent()
		: base()
	{
        Name = "level_complete";
	}
}
