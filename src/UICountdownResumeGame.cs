/*
 * Hides its own GameObject when finishCountdown is called, and holds no other state.
 */
using UnityEngine;

public class UICountdownResumeGame : MonoBehaviour
{
	public void finishCountdown()
	{
		gameObject.SetActive(false);
	}
}
