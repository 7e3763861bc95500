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
	private Color[] m_imageColors;
	private Color[] m_txtColors;

	void Awake () {
		// Passing true includes inactive children, so elements enabled later also start
		// transparent.
		m_images = StartMenu.GetComponentsInChildren<Image>(true);
		m_imageColors = System.Array.ConvertAll(m_images, i => i.color);
		foreach (Image i in m_images) 
		{
			Color c = i.color;
			i.color = new Color(c.r,c.g,c.b,0f);
		}

		m_txts = StartMenu.GetComponentsInChildren<Text>(true);
		m_txtColors = System.Array.ConvertAll(m_txts, t => t.color);
		foreach (Text t in m_txts) 
		{
			Color txtC = t.color;
			t.color = new Color(txtC.r,txtC.g,txtC.b,0f);
		}
	}

	public void fadeMenu () {
		
		StartCoroutine(fadeInImages());
	}

	IEnumerator fadeInImages () 
	{
		float elapsedTime = 0.0f;
		float duration = 1f;

		while(elapsedTime < duration) 
		{
			elapsedTime += Time.deltaTime;

			// Lerp clamps t at 1, so the last frame ends at full alpha even when elapsedTime passes
			// duration. Each element keeps its own colour and fades to its own alpha.
			Color newColor = Color.Lerp(Color.clear,Color.white, elapsedTime/duration);

			for(int i = 0; i < m_images.Length; i++) 
			{
				Color c = m_imageColors[i];
				m_images[i].color = new Color(c.r,c.g,c.b,c.a * newColor.a);
			}

			for(int i = 0; i < m_txts.Length; i++) 
			{
				Color txtC = m_txtColors[i];
				m_txts[i].color = new Color(txtC.r,txtC.g,txtC.b,txtC.a * newColor.a);
			}
			yield return new WaitForEndOfFrame();
		}

	}
}
