/*
 * Grows and fades an obstacle in, or shrinks and fades it out, when it enters a trigger tagged
 * ObstacleAnimatorEnable or ObstacleAnimatorDisable while the game runs. For an object tagged
 * Triangle, the parent transform and the parent's sprite are animated instead of this object.
 * OnEnable restores the full scale and opacity recorded in Awake, so a reactivated obstacle starts
 * fully visible. Both animations last 0.15 seconds, and their clocks stop while the game is not
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleAnimator : MonoBehaviour
{
    private SpriteRenderer sprite;
    private Vector3 initScale;
    private bool triangle;

    private void Awake()
    {
        // is this a triangle spike
        if (gameObject.CompareTag("Triangle"))
        {
            triangle = true;
            // For a triangle the visible shape is the parent, so its scale and SpriteRenderer are
            // captured here, not this object's.
            initScale = transform.parent.localScale;
            sprite = transform.parent.GetComponent<SpriteRenderer>();
        }
        else
        {
            triangle = false;
            initScale = transform.localScale;
            sprite = transform.GetComponent<SpriteRenderer>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("ObstacleAnimatorEnable") && LevelControl.gameRunning)
        {
            if (triangle)
            {
                StartCoroutine(enableObstacle(transform.parent));
            }
            else
            {
                StartCoroutine(enableObstacle(transform));
            }
        }else if(collider.gameObject.CompareTag("ObstacleAnimatorDisable") && LevelControl.gameRunning)
        {
            if (triangle)
            {
                StartCoroutine(disableObstacle(transform.parent));
            }
            else
            {
                StartCoroutine(disableObstacle(transform));
            }
        }
    }

    private void OnEnable()
    {
        if (triangle)
        {
            // Awake runs before the first OnEnable, so initScale and sprite are set by the time
            // this runs.
            transform.parent.localScale = initScale;
        }
        else
        {
            transform.localScale = initScale;
        }

        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
    }

    IEnumerator enableObstacle(Transform t)
    {
        float elapsedTime = 0f;
        float duration = 0.15f;

        // On the last step elapsedTime / duration can go past 1, for example 0.16 / 0.15 ≈ 1.07;
        // Lerp and SmoothStep clamp it, so the obstacle ends exactly at full scale and opacity.
        while (elapsedTime <= duration)
        {
            // When the game stops, time stops adding up but the loop keeps waiting frame by frame,
            // so the animation freezes instead of ending.
            if (LevelControl.gameRunning)
            {
                elapsedTime += Time.deltaTime;
                t.localScale = Vector3.Lerp(Vector3.zero, initScale, elapsedTime / duration);
                // The scale grows linearly, while the alpha is eased with SmoothStep.
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.SmoothStep(0, 1, (elapsedTime / duration)));
            }
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator disableObstacle(Transform t)
    {
        float elapsedTime = 0f;
        float duration = 0.15f;

        while (elapsedTime <= duration)
        {
            if (LevelControl.gameRunning)
            {
                elapsedTime += Time.deltaTime;
                t.localScale = Vector3.Lerp(initScale, Vector3.zero, elapsedTime / duration);
                // The fade-out is linear, from alpha 1 to 0 over the same 0.15 seconds as the
                // shrink.
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Lerp(1, 0, (elapsedTime / duration)));
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
