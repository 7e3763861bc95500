/*
 * Game-over analytics event: level, killer name, percentage and collected items.
 */
using UnityEngine;

public class GameOverEvent : AnalyticEvent
{
    public eLevelType Level;
    public string Killer;
    public int Percentage;
    public int PickUpItems;

    public GameOverEvent()
		: base()
	{
        Name = "game_over";
	}
}
