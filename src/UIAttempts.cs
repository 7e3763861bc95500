/*
 * Shows the player's attempt count for the current level as a localized notice that fades in,
 * stays, then fades out. The count is read from the DataLoader singleton's user progress, and the
 * fade is a coroutine that changes only the text colour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIAttempts : MonoBehaviour
{
	private Text levelAttemptsText;
	private DataLoader m_dataLoader;

	private void Awake()
	{
		levelAttemptsText = GetComponent<Text>();
	}

	public void showCurrentAttempt()
	{
		// The DataLoader is fetched on first use and cached for later calls.
		if (m_dataLoader == null)
		{
			m_dataLoader = Singleton<DataLoader>.Instance;
		}

		levelAttemptsText.text =
			string.Format(Localizator.Get("notice_attempt"),
				m_dataLoader.UserProgress.getAttempts(LevelControl.currentLevel));

		StartCoroutine(fadeText());
	}

	private IEnumerator fadeText()
	{
		var elapsedTime = 0f;
		const float duration = 0.25f;

		// Color.Lerp clamps its factor, so the last frame, where elapsedTime overshoots 0.25,
		// still ends fully white.
		while (elapsedTime <= duration)
		{
			elapsedTime += Time.deltaTime;
			levelAttemptsText.color = Color.Lerp(Color.clear, Color.white, elapsedTime / duration);
			yield return new WaitForEndOfFrame();
		}

		// Fade-in, a 0.75 s hold and fade-out take roughly 1.25 s in total.
		yield return new WaitForSeconds(0.75f);

		elapsedTime = 0f;

		while (elapsedTime <= duration)
		{
			elapsedTime += Time.deltaTime;
			levelAttemptsText.color = Color.Lerp(Color.white, Color.clear, elapsedTime / duration);
			yield return new WaitForEndOfFrame();
		}
	}
}
