/*
 * Shows a "new best" label with the level percentage rounded to a whole number. It fades the label
 * and its companion text in over 0.25 s, holds them for 2 s, then fades them out.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UINewBest : MonoBehaviour
{
    public Text newBestImage;
    public Text newBestText;

    public void showNewBest()
    {
        // Mathf.Round gives, for example, 72.4 as "72 %"; at exactly .5 it rounds to the even
        // number.
        newBestText.text = Mathf.Round(LevelPercentage.percentage)+" %";
        StartCoroutine(fadeText());
    }

    private IEnumerator fadeText()
    {
        var elapsedTime = 0f;
        const float duration = 0.25f;

        // Both texts take the same factor each frame, so they fade in step. Lerp clamps overshoot
        // past 0.25 s to full white.
        while (elapsedTime <= duration)
        {
            elapsedTime += Time.deltaTime;
            newBestImage.color = Color.Lerp(Color.clear, Color.white, elapsedTime / duration);
            newBestText.color = Color.Lerp(Color.clear, Color.white, elapsedTime / duration);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(2f);

        elapsedTime = 0f;

        // The fade-out mirrors the fade-in and leaves both texts clear.
        while (elapsedTime <= duration)
        {
            elapsedTime += Time.deltaTime;
            newBestImage.color = Color.Lerp(Color.white, Color.clear, elapsedTime / duration);
            newBestText.color = Color.Lerp(Color.white, Color.clear, elapsedTime / duration);
            yield return new WaitForEndOfFrame();
        }
    }
}
