/*
 * Logs which button the player pressed on the native rate-us, dialog and message pop-ups. The
 * three handlers are subscribed to the static completion events when the object is enabled and
 * removed when it is disabled, so an inactive object no longer receives callbacks.
 */
using UnityEngine;

public class NativeController : MonoBehaviour {

	void OnEnable(){
		// Each handler added here is removed again in OnDisable, so repeated enable and disable
		// cycles leave it subscribed once at most.
		AndroidRateUsPopUp.onRateUSPopupComplete += OnRateUSPopupComplete;
		AndroidDialog.onDialogPopupComplete += OnDialogPopupComplete;
		AndroidMessage.onMessagePopupComplete += OnMessagePopupComplete;
	}
	
	void OnDisable(){
		AndroidRateUsPopUp.onRateUSPopupComplete -= OnRateUSPopupComplete;
		AndroidDialog.onDialogPopupComplete -= OnDialogPopupComplete;
		AndroidMessage.onMessagePopupComplete -= OnMessagePopupComplete;
	}
	
	
	/// <summary>
	/// States other than the three listed fall through the switch, and nothing is logged for them.
	/// </summary>
	void OnRateUSPopupComplete (MessageState state) {
		switch(state) {
		    case MessageState.RATED:
		        Debug.Log("Rate Button pressed");
		        break;
		    case MessageState.REMIND:
		        Debug.Log("Remind Button pressed");
		        break;
		    case MessageState.DECLINED:
		        Debug.Log("Declined Button pressed");
		        break;
		}
	}
	
	void OnDialogPopupComplete (MessageState state) {
		switch(state) {
		    case MessageState.YES:
		        Debug.Log("Native Dialog - Yes button pressed");
		        break;
		    case MessageState.NO:
		        Debug.Log("Native Dialog - No button pressed");
		        break;
		}
	}
	
	void OnMessagePopupComplete (MessageState state) {
		Debug.Log("Ok button Clicked");
	}
	
	
}
