/*
 * A trigger that reacts only to ObstacleEnd objects: when resetor is set it hides that end's
 * parent obstacle, otherwise it has the LevelManager activate the next obstacle.
 */
using UnityEngine;

public class ObstacleActivatorResetor : MonoBehaviour
{
    public LevelManager levelManager;
    public bool resetor;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("ObstacleEnd"))
        {
            // reset
            if (resetor)
            {
                collision.transform.parent.gameObject.SetActive(false);
            }
            // activate next obstacle
            else
            {
                levelManager.nextObstacle();
            }
        }
    }
}
