using UnityEngine;

/// <summary>
/// Screen fader on the GameManager object: alpha 1 is a covered screen, 0 a clear one.
/// BeginFade(1, speed) fades out to black, BeginFade(-1, speed) fades back in.
/// </summary>
public class Fading : MonoBehaviour
{
    public float alpha = 1f;
    private int fadeDir = -1;
    private float fadeSpeed = 0.8f;

    private void Update()
    {
        alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
    }

    public float BeginFade(int direction, float speed)
    {
        fadeDir = direction;
        fadeSpeed = speed;
        return speed;
    }
}
