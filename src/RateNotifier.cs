/*
 * Decides when to ask for a rating by counting plays within a window of days kept in PlayerPrefs.
 * On Start, getData loads the stored play count, adding one for this launch, and the window's
 * start date. updateData then either restarts the window once it is at least period days old or
 * saves the new count. checkRateUsNotify shows the enjoy dialog through NativePopupManager when no
 * finished flag is set, any delay has run out and the count has reached playsInPeriod. The static
 * delay and cancel methods are the dialog callbacks that write those flags.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;


public class RateNotifier : MonoBehaviour {
    

    private DateTime currentDate;
    private DateTime lastDate;

    /// <summary>
    /// period is the window length in days, playsInPeriod is the number of plays needed within it,
    /// and delayPeriod is the number of days a declined request waits.
    /// </summary>
    private int period = 3;
    private int playsInPeriod = 5;
    private int delayPeriod = 7;
    private int totalPlays;
    private bool notifierEnabled;
	private NativePopupManager nativePopupManager;


    void Awake()
    {
		nativePopupManager = GetComponent<NativePopupManager>();
       
    }

    // Use this for initialization
    void Start () 
    {
		getData();
		updateData();

		Debug.Log("Current date: " + currentDate
		          + "\nLast date: " + lastDate
		          + "\nDelay date: " + PlayerPrefs.GetString("RateNotifier-DelayDate")
		          + "\nTotal plays in last 3 days: " + totalPlays);
	}

	private void getData()
	{
		currentDate = DateTime.Today;
		// The increment counts the current launch, and the total saved by earlier launches is
		// added on top, so the first launch gives 1.
		totalPlays++;
		totalPlays += PlayerPrefs.GetInt("RateNotifier-TotalPlays");

		string lastDateText = PlayerPrefs.GetString("RateNotifier-LastDate"); // get data from registry

		if (lastDateText.Equals(string.Empty)) 	// If there is no data      
		{
			lastDate = currentDate;
			// Dates are written as month/day/year with the invariant culture, so the Split below
			// reads the parts back as month, day and year.
			PlayerPrefs.SetString("RateNotifier-LastDate", currentDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture)); // save the current date
		} 
		else
		{
			string[] splitDate = lastDateText.Split('/');
			lastDate = new DateTime(int.Parse(splitDate[2]), int.Parse(splitDate[0]), int.Parse(splitDate[1]));
		}
	}

	private void updateData()
	{
		// Across a month change, the gap is the whole number of days between the dates.
		// Example: stored 30 Jan, today 2 Feb gives 3.
		if(currentDate.Year > lastDate.Year || currentDate.Month > lastDate.Month )
		{
			if ((currentDate - lastDate).Days >= period) {
				lastDate = currentDate;
				totalPlays = 1;
			
				PlayerPrefs.SetString("RateNotifier-LastDate", currentDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture));
				PlayerPrefs.SetInt("RateNotifier-TotalPlays", 1);
			}
		}
		else if (currentDate.Day - lastDate.Day >= period) {
			lastDate = currentDate;
			totalPlays = 1;

			PlayerPrefs.SetString("RateNotifier-LastDate", currentDate.ToString("M/d/yyyy", CultureInfo.InvariantCulture));
			PlayerPrefs.SetInt("RateNotifier-TotalPlays", 1);
		}
		else 
			PlayerPrefs.SetInt("RateNotifier-TotalPlays", totalPlays);
		
	}

	public void checkRateUsNotify() 
	{
		if(PlayerPrefs.GetInt("RateNotifier-Finished") == 0) 
		{
			notifierEnabled = checkDelay(); // if all Cases are True, enable the notifier
		}
		else
		{
			notifierEnabled = false;
		}

		// With playsInPeriod at 5, the fifth launch inside one window is the first that can show
		// the dialog.
		if(notifierEnabled && totalPlays >= playsInPeriod) 
		{
			nativePopupManager.showEnjoyDialog(); // Show Pup-up
		}
	}

	//----------------
	//   Delay Check
	//----------------
	private bool checkDelay () 
	{
		string delayText = PlayerPrefs.GetString("RateNotifier-DelayDate"); // get data from registry
		if (!delayText.Equals(string.Empty)) 	// If there is a delay date      
		{
			
			string[] splitDate = delayText.Split('/');
			DateTime delayDate = new DateTime(int.Parse(splitDate[2]), int.Parse(splitDate[0]), int.Parse(splitDate[1]));
			
			// This uses the same date arithmetic as updateData, but with delayPeriod. Once the
			// delay has run out the stored date is cleared, so later checks skip this branch.
			if(currentDate.Year > delayDate.Year || currentDate.Month > delayDate.Month ) 
			{
				if ((currentDate - delayDate).Days >= delayPeriod) 
				{ // delay is 7 days by default
					PlayerPrefs.SetString("RateNotifier-DelayDate", string.Empty);
					return true;
				}
				return false;
			}
			else if (currentDate.Day - delayDate.Day >= delayPeriod) 
			{ // delay is 7 days by default
				PlayerPrefs.SetString("RateNotifier-DelayDate", string.Empty);
				return true;
			}
			else
				return false;
		}
		// If no delay date is stored, nothing holds the notifier back.
		return true;
	}
	
	//----------
	//   Delay
	//-----------
	public static void delayRateNotifier () 
	{
		PlayerPrefs.SetString ("RateNotifier-DelayDate", DateTime.Today.ToString("M/d/yyyy", CultureInfo.InvariantCulture));
	}
	
	public static void cancelRateNotifier () 
	{
		PlayerPrefs.SetInt("RateNotifier-Finished", 1);
	}
}
