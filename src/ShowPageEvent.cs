/*
 * Page-view event: which page type was shown, plus an island number.
 */
using UnityEngine;

public class ShowPageEvent : AnalyticEvent
{
    public enum ePageType { Islands, Levels }
    public ePageType Page;
    public int IslandID;

    public ShowPageEvent()
		: base()
	{
        Name = "show_page";
	}
}
