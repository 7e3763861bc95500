/*
 * A pickup that pulses in place until it is collected, then flies to the on-screen counter icon
 * and vanishes. The icon's transform and world position are static: the first instance finds them
 * and every instance shares them. Each instance remembers its own parent, position and scale, so
 * resetCollectable can put it back for a restart. Collection increments the static totalCollected,
 * which the level-complete and UI code read.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CollectablePickup : MonoBehaviour {

    public static int              totalCollected = 0;
    public static bool             playIdleAnimation = true;

    private static Transform       targetScreenPosition;
    private static Vector3         targetWorldPosition      = Vector3.zero;

    private        Transform       parent;
    private        Vector3         startingPosition;
    private        Vector3         startingScale;
    
    private void Awake() {
        // Only the first Awake searches by tag; later instances reuse the cached transform.
        if (!targetScreenPosition) {
            targetScreenPosition = GameObject.FindGameObjectWithTag("UICollectableImage").GetComponent<Transform>();
        }
        parent           = transform.parent;
        startingPosition = transform.position;
        startingScale    = transform.localScale;
    }

    private void Start() {
        // Vector3.zero marks the position as not yet computed; the icon's position is treated as
        // screen coordinates and converted to world space once.
        if (targetWorldPosition == Vector3.zero) {
            targetWorldPosition = Camera.main.ScreenToWorldPoint(targetScreenPosition.position);
        }
    }

    private void OnEnable() {
        // Deactivation halts an object's coroutines, so re-enabling starts a fresh idle loop;
        // StopAllCoroutines guards against running two at once.
        StopAllCoroutines();
        StartCoroutine(idleAnimation());
    }

    public IEnumerator idleAnimation() {
        // Each cycle grows the scale by 0.09 on x and y over 0.35 s, then shrinks it back over the
        // same time. Setting playIdleAnimation to false stops every pickup once its current cycle
        // ends.
        while (playIdleAnimation) {
            float currentTime = 0f;
            float duration    = 0.35f;
            while (currentTime <= duration) {
                currentTime += Time.deltaTime;
                transform.localScale = Vector3.Lerp(startingScale, startingScale + new Vector3(0.09f, 0.09f, 0f), currentTime / duration);
                yield return new WaitForEndOfFrame();
            }
            currentTime = 0f;
            while (currentTime <= duration) {
                currentTime += Time.deltaTime;
                transform.localScale = Vector3.Lerp(startingScale + new Vector3(0.09f, 0.09f, 0f), startingScale, currentTime / duration);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public IEnumerator collectAnimation() {
        AudioManager.playSoundEffect(AudioManager.collectiblePickupSFX);
        totalCollected++;
        // Detached so the parent's movement no longer shifts it during the flight.
        transform.parent = null;
        Vector3 initPos   = transform.position;
        Vector3 initScale = transform.localScale;
        float elapsedTime = 0f;
        float duration    = 0.3f;
        while (elapsedTime <= duration) {
            elapsedTime += Time.deltaTime;
            transform.position = Vector3.Lerp(initPos, targetWorldPosition, elapsedTime / duration);
            transform.localScale = Vector3.Lerp(initScale, Vector3.zero, elapsedTime / duration);
            yield return new WaitForEndOfFrame();
        }
        // The counter UI refreshes only after the 0.3 s flight, although the total was already
        // raised at the start.
        gameObject.SetActive(false);
        UICollectableCount.updateUI();
    }
    
    public void resetCollectable() {
        // Restores the parent first, so the saved world position and scale apply under it;
        // reactivation then fires OnEnable, which restarts the idle pulse.
        transform.parent = parent;
        transform.position = startingPosition;
        transform.localScale = startingScale;
        gameObject.SetActive(true);
    }
}
