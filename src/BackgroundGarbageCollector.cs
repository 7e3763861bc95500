/*
 * A trigger that recycles scrolling scenery. Objects tagged as one-shot are deactivated and moved
 * back to resetToPositionX so the pool can spawn them again. Continuous objects stay active and
 * simply wrap around to that x, keeping their y and z.
 */
using UnityEngine;

public class BackgroundGarbageCollector : MonoBehaviour {

    public float resetToPositionX;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.transform.CompareTag("BackgroundObject")) {
            collision.gameObject.SetActive(false);
            collision.transform.position = new Vector3(resetToPositionX,
                collision.transform.position.y,
                collision.transform.position.z);
        } else if (collision.transform.CompareTag("ContinuousBackgroundObject")) {
            collision.transform.position = new Vector3(resetToPositionX,
                collision.transform.position.y,
                collision.transform.position.z);
        }
    }
}
