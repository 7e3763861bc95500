/*
 * Stretches the background sprite horizontally until its width matches the visible width of the
 * main orthographic camera, and sets its height scale to 1.
 */
using UnityEngine;

public class ScreenSizeAdapter : MonoBehaviour {

	public GameObject bgImage;

    void Awake () {
		var width = bgImage.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
		
		var worldScreenHeight = Camera.main.orthographicSize * 2;
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		bgImage.transform.localScale = new Vector2(worldScreenWidth / width, 1);
	}
	
}
