/*
 * Moves the obstacle left at the shared level speed while the game runs, and can put it back,
 * hidden, at the position it had in Awake.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    private Vector3 initialPosition;
    private Vector3 pos;

    private void Awake()
    {
        initialPosition = transform.position;
        pos = transform.position;
    }

    private void Update()
    {
        if (LevelControl.gameRunning)
        {
            float distance = Time.deltaTime * LevelManager.levelSpeed;
            // x shrinks by levelSpeed * deltaTime each frame, for example 13 * 0.02 = 0.26 units
            // at 50 frames per second.
            pos.x = pos.x - distance;
            transform.position = pos;
        }
    }

    //reset obstacle position
    public void resetObstacle()
    {
        gameObject.SetActive(false);
        transform.position = initialPosition;
        pos = initialPosition;
    }
}
