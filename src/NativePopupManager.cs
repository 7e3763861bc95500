/*
 * Builds the chain of native pop-ups that asks the player for a rating. A yes on the enjoy dialog
 * leads to the rate-us dialog, and a no leads to the feedback dialog. Each later answer either
 * marks the notifier finished or, when the rate-us dialog is declined, stores a delay date through
 * RateNotifier's static methods.
 */
using UnityEngine;

public class NativePopupManager : MonoBehaviour {

	private string url;
	private NativeController nativeController;

    void Awake()
    {
        nativeController = GetComponent<NativeController>();
    }

    void Start () {
		
	}
	
	//------------------
	//    Action
	//-----------------
	public void showEnjoyDialog () {
        Debug.Log("Enjoy dialog");

		NativeDialog dialogPopup = new NativeDialog("Mirror Dash", "Enjoying Mirror Dash?", 
		                                                                      "Yes!", "Not Really");
		dialogPopup.yesButtonCallbacks.Clear();
		dialogPopup.noButtonCallbacks.Clear();
		// Each button gets a single callback, and here that callback opens the next dialog in the
		// chain.
		dialogPopup.yesButtonCallbacks.Add(showRateUsDialog);
		dialogPopup.noButtonCallbacks.Add(showFeedbackDialog);
		dialogPopup.init();
	}

	public void showFeedbackDialog() {
		NativeDialog dialogPopup = new NativeDialog("Mirror Dash", "Would you mind giving us some feedback?", 
		                                                                      "Ok, sure", "No, thanks");
		dialogPopup.yesButtonCallbacks.Clear();
		dialogPopup.noButtonCallbacks.Clear();
		// Both answers set the finished flag, and once it is set checkRateUsNotify never shows the
		// enjoy dialog again.
		dialogPopup.yesButtonCallbacks.Add(RateNotifier.cancelRateNotifier);
		dialogPopup.noButtonCallbacks.Add(RateNotifier.cancelRateNotifier);
		dialogPopup.init();
	}

	public void showRateUsDialog() {
		NativeDialog dialogPopup = new NativeDialog("Mirror Dash", "How about a rating on the AppStore, then ?", 
		                                                                      "Ok, sure", "No, thanks");
		dialogPopup.yesButtonCallbacks.Clear();
		dialogPopup.noButtonCallbacks.Clear();
		dialogPopup.yesButtonCallbacks.Add(RateNotifier.cancelRateNotifier);
		// Declining only postpones the request: a later check enables the dialog again once
		// delayPeriod days have passed since the stored date.
		dialogPopup.noButtonCallbacks.Add(RateNotifier.delayRateNotifier);
		dialogPopup.init();
	}
}
