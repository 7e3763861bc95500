/*
 * Drives the scenery pools. On Start it fills each pool's list from the direct children of its
 * root object and starts one spawning coroutine per pool on this component. Each frame it then
 * moves every active object. The static backgroundSpawning flag ends all spawn loops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnvironmentManager : MonoBehaviour {

    public static bool backgroundSpawning = true;

    public BackgroundPool[] backgroundPools;

    private void Start() {
        createBackgroundLists();
        startBackgroundSpawning();
    }

    private void Update() {
        moveBackground();
    }

    private void createBackgroundLists() {
        foreach(BackgroundPool pool in backgroundPools) {
            foreach(Transform element in pool.pool.transform) {
                pool.objectList.Add(element.gameObject);
            }
        }
    }

    private void startBackgroundSpawning() {
        foreach (BackgroundPool pool in backgroundPools) {
            StartCoroutine(pool.startSpawning());
        }
    }

    private void moveBackground() {
        foreach(BackgroundPool pool in backgroundPools) {
            // Pools marked movingOnGamePause keep scrolling while gameplay is stopped. Translate
            // works in local space: a speed of 2 with direction (-1, 0, 0) moves an object 2 units
            // left per second.
            if (LevelControl.gameRunning || pool.movingOnGamePause) {
                foreach(GameObject obj in pool.objectList) {
                    if (obj.activeSelf) {
                        obj.transform.Translate(pool.objectSpeed * pool.direction * Time.deltaTime);
                    }
                }
            }
        }
    }

    public void resetBackground() {

    }
}
