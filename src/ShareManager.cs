/*
 * Shares a screenshot, together with a message about a completed level, through Android's share
 * chooser. shareScreenshot builds the text and starts a coroutine. After the frame has rendered,
 * the coroutine saves the screen as a PNG in the persistent data folder and then sends an
 * ACTION_SEND intent carrying that file, the text and a subject.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareManager : MonoBehaviour {
	
	
	private string shareText;
	private string subject = "Mirror Dash";
	private string imageName = "Screenshot";

	public void shareScreenshot (string levelName){
		// The last five characters of levelName are dropped, so the name must be at least five
		// characters long or Remove throws.
		shareText = "I've completed the " + levelName.Remove(levelName.Length - 5) + " Level in #mirrordash ! Can you beat that ?\n";
		StartCoroutine(takeScreenshot());
	}
	
	IEnumerator takeScreenshot ()
	{
		// Waiting for the end of the frame lets ReadPixels copy the finished frame rather than one
		// that is only partly drawn.
		yield return new WaitForEndOfFrame();
		
		Texture2D screenTexture = new Texture2D(Screen.width ,Screen.height,TextureFormat.RGB24,true);
		
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width , Screen.height), 0 , 0);
		screenTexture.Apply();
		
		byte [] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);
		
		string path = Application.persistentDataPath + '/' + imageName + ".png";
		// Every share writes to the same file name, replacing the previous screenshot.
		File.WriteAllBytes(path , dataToSave);
		
		share(path);

		
	}
	
	private void share (string imagePath) {

	    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");	    
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
	    
	    intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://"+imagePath);
		
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("setType","image/png");
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		// Wrapping the intent in a chooser lets the player pick which app receives the share.
		AndroidJavaObject shareIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
		currentActivity.Call("startActivity", shareIntent);


	}
}
