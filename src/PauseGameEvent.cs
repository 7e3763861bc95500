/*
 * Pause event with no fields; only its Name is reported.
 */
using UnityEngine;

public class PauseGameEvent : AnalyticEvent
{
    public PauseGameEvent()
		: base()
	{
        Name = "pause_game";
	}
}
