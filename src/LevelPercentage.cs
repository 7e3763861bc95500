/*
 * Works out how far through the level the player has got and shows it as a whole percentage. Start
 * adds the distances from this object to every object tagged ObstacleEnd and to the LevelEnd,
 * subtracts one activator distance per obstacle end, and places a target object that far along x.
 * While the game runs, the target slides left at the level speed and the percentage comes from how
 * much of that distance is left. The static percentage is shared, so Player can read it when it
 * dies.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPercentage : MonoBehaviour
{
    public Text percentageText;
    public GameObject obstacleActivator;
    public static float percentage = 0;

    private GameObject levelEnd;
    private Transform levelPercentageTarget;
    private Vector3 levelEndInitialPosition;
    private GameObject[] obstacleEnds;
    private float levelDistance;

    private void Awake()
    {
        // These tag lookups run once; Start and resetLevelPercentage reuse them, so the tagged
        // objects must already exist when Awake runs.
        obstacleEnds = GameObject.FindGameObjectsWithTag("ObstacleEnd");
        levelEnd = GameObject.FindGameObjectWithTag("LevelEnd");
        levelPercentageTarget = GameObject.FindGameObjectWithTag("LevelPercentageTarget").transform;
    }

    private void Start()
    {
        percentage = 0;
        levelEndInitialPosition = levelPercentageTarget.position;
        levelDistance = 0;

        //get the level distance
        for (int i = 0; i < obstacleEnds.Length; i++)
        {
            levelDistance += Vector2.Distance(transform.position, obstacleEnds[i].transform.position);
        }
        levelDistance += Vector2.Distance(transform.position, levelEnd.transform.position);

        //remove predisposed obstacles
        levelDistance -= (obstacleEnds.Length * Vector2.Distance(transform.position, obstacleActivator.transform.position));
        // The target starts at x = levelDistance on the y = 0 line, so its distance from this
        // object shrinks as it moves left; its position from before this move was saved above for
        // resets.
        levelPercentageTarget.position = new Vector2(levelDistance, 0);
    }


    private void Update()
    {
        if (LevelControl.gameRunning)
        {
            // move the percentage target with the level
            levelPercentageTarget.Translate(LevelManager.levelSpeed * Vector2.left * Time.deltaTime);

            float distance;

            // Above 92 percent the distance is measured to the real LevelEnd object instead of the
            // computed target, so the last stretch follows the actual finish.
            if (percentage > 92)
            {
                distance = Vector2.Distance(transform.position, levelEnd.transform.position);
            }
            else
            {
                distance = Vector2.Distance(transform.position, levelPercentageTarget.position);
            }

            // Example: levelDistance 200 and distance 50 give (1 - 50/200) * 100 = 75; a distance
            // larger than levelDistance gives a negative value, which is clamped to 0 below.
            percentage = (1 - (distance / levelDistance)) * 100;

            // fix for rounding errors
            if (percentage > 99.1)
            {
                // Anything above 99.1 counts as finished, so a value such as 99.4 shows as 100 %
                // rather than 99 %.
                percentage = 100;
            }
            else if (percentage < 0)
            {
                percentage = 0;
            }

            // Only the displayed text is rounded; the static percentage keeps its decimals for
            // other readers.
            percentageText.text = Mathf.Round(percentage).ToString() + " %";
        }
    }

    public void resetLevelPercentage()
    {
        levelDistance = 0;
        levelPercentageTarget.position = levelEndInitialPosition;

        //get the level distance
        for (int i = 0; i < obstacleEnds.Length; i++)
        {
            levelDistance += Vector2.Distance(transform.position, obstacleEnds[i].transform.position);
        }
        levelDistance += Vector2.Distance(transform.position, levelEnd.transform.position);

        //remove predisposed obstacles
        levelDistance -= (obstacleEnds.Length * Vector2.Distance(transform.position, obstacleActivator.transform.position));
        levelPercentageTarget.position = new Vector2(levelDistance, 0);
        // Reset to 0 so the next frame does not start on the level-end branch from the previous
        // run.
        percentage = 0;
    }
}
