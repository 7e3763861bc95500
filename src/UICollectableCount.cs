/*
 * Refreshes the collectable counter text and plays its increase animation through static
 * references, so gameplay code can call updateUI without holding the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICollectableCount : MonoBehaviour
{
	/// <summary>
	/// These statics are set in Awake, so updateUI needs an instance to have woken first; the last
	/// instance to wake owns them.
	/// </summary>
	private static Text collectableCountText;
	private static Animator anim;

	private void Awake()
	{
		collectableCountText = GetComponent<Text>();
		anim = GetComponent<Animator>();
	}

	public static void updateUI()
	{
		anim.Play("CollectableCountIncrease", 0);
		// Concatenating with an empty string turns the count into its decimal text.
		collectableCountText.text = string.Empty + CollectablePickup.totalCollected;
	}
}
