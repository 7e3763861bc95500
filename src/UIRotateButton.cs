/*
 * Spins a UI element around its Z axis every frame.
 */
using UnityEngine;

public class UIRotateButton : MonoBehaviour
{
	public bool leftRotation = true;
	public float speed = 1.3f;

    private void Update()
    {
        // Speed is in degrees per frame, so 1.3 at 60 fps turns about 78 degrees a second, and
        // leftRotation only flips the sign.
        var direction = leftRotation ? 1 : -1;
        transform.Rotate(new Vector3(0, 0, speed*direction));
    }
}
