using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Despite its name, this hides the menu in Awake and fades it in with fadeMenu.
/// </summary>
public class FadeOutMenu : MonoBehaviour {

	public GameObject StartMenu;

	private Image[] m_images;
	private Text[] m_txts;

	void Awake () {
		// Passing true includes inactive children, so elements enabled later also start
		// transparent.
		m_images = StartMenu.GetComponentsInChildren<Image>(true);
		foreach (Image i in m_images) 
		{
			Color c = i.color;
			i.color = new Color(c.r,c.g,c.b,0f);
		}

		m_txts = StartMenu.GetComponentsInChildren<Text>(true);
		foreach (Text t in m_txts) 
		{
			Color txtC = t.color;
			t.color = new Color(txtC.r,txtC.g,txtC.b,0f);
		}
	}

	public void fadeMenu () {
		
		StartCoroutine(fadeOutImages());
	}

	IEnumerator fadeOutImages () 
	{
		float elapsedTime = 0.0f;
		float duration = 1f;

		while(elapsedTime < duration) 
		{
			elapsedTime += Time.deltaTime;

			// Lerp clamps t at 1, so the last frame ends fully opaque even when elapsedTime passes
			// duration. Every element ends pure white and loses its own RGB.
			Color newColor = Color.Lerp(Color.clear,Color.white, elapsedTime/duration);

			for(int i = 0; i < m_images.Length; i++) 
			{
				m_images[i].color = newColor;
			}

			for(int i = 0; i < m_txts.Length; i++) 
			{
				m_txts[i].color = newColor;
			}
			yield return new WaitForEndOfFrame();
		}

	}
}
