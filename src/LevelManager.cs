/*
 * Lets obstacles appear one at a time: Start hides every obstacle except the first, and each
 * nextObstacle call activates the next one in the array. resetLevel resets and hides every
 * obstacle through its own resetObstacle, then shows only the first again.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public Obstacle[] obstacles;
    public static float levelSpeed = 13f;
    private int currentObstacleIndex;

    private void Start()
    {
        currentObstacleIndex = 0;

        for(int i = 1; i < obstacles.Length; i++)
        {
            obstacles[i].gameObject.SetActive(false);
        }
    }

    public void nextObstacle()
    {
        currentObstacleIndex++;

        // Past the last element the index keeps growing but nothing is activated, so extra calls
        // at the end of the level have no effect.
        if (currentObstacleIndex < obstacles.Length)
        {
            obstacles[currentObstacleIndex].gameObject.SetActive(true);
        }
    }
    
    public void resetLevel()
    {
        for (int i = 0; i < obstacles.Length; i++)
        {
            obstacles[i].resetObstacle();
        }

        currentObstacleIndex = 0;
        obstacles[currentObstacleIndex].gameObject.SetActive(true);
    }
}
