/*
 * Lays out test obstacles in a row under levelParent: obstaclesNumber copies of the first prefab,
 * then obstaclesNumber + 1 copies of the second, since that loop runs from n to 2n inclusive. Each
 * step moves x by the current spacing and adds an accumulating y offset to the prefab's own
 * height.
 */
using UnityEngine;

public class ObstacleDistanceTester : MonoBehaviour {

    public GameObject levelParent;

    public GameObject firstTestObstacle;
    public Vector3 firstObstacleDistance;

    public GameObject secondTestObstacle;
    public Vector3 secondObstacleDistance;

    public int obstaclesNumber;

    private float xDistance = 0f, yDistance = 0f;

    private void Start() {
        // With a parent x of 0, spacing (5, 1) and n of 2, the first two obstacles land at x 5 and
        // 10 with y offsets 0 and 1, and the second set continues at x 15.
        xDistance = levelParent.transform.position.x + firstObstacleDistance.x;
        for (int i = 0; i < obstaclesNumber; i++) {
            GameObject obstacle = Instantiate(firstTestObstacle);
            obstacle.transform.parent = levelParent.transform;
            obstacle.transform.position = new Vector3(xDistance,
                obstacle.transform.position.y + yDistance,
                obstacle.transform.position.z);
            xDistance += firstObstacleDistance.x;
            yDistance += firstObstacleDistance.y;
        }

        for (int i = obstaclesNumber; i <= obstaclesNumber * 2; i++) {
            GameObject obstacle = Instantiate(secondTestObstacle);
            obstacle.transform.parent = levelParent.transform;
            obstacle.transform.position = new Vector3(xDistance,
                obstacle.transform.position.y + yDistance,
                obstacle.transform.position.z);
            xDistance += secondObstacleDistance.x;
            yDistance += secondObstacleDistance.y;
        }
    }
}
