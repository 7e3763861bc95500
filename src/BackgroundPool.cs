/*
 * Serializable settings for one group of scenery objects, plus the coroutine that activates them
 * at random intervals. EnvironmentManager fills objectList from the pool's children and moves the
 * active objects; this class only switches them on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class BackgroundPool {

    public GameObject pool;
    public float objectSpeed;

    public int minDelay;
    public int maxDelay;

    public int        minStartDelay;
    public int        maxStartDelay;

    public Vector3    direction;

    public bool       continuousBackground;
    public bool       movingOnGamePause;

    public List<GameObject> objectList { get; private set; }

    public BackgroundPool() { objectList = new List<GameObject>(); }

    public System.Collections.IEnumerator startSpawning() {
        // Continuous pools skip spawning entirely; for them this coroutine ends at once.
        if (!continuousBackground) {
            // Both bounds are ints, so the int overload of Random.Range applies and the maximum is
            // exclusive: 2 and 5 give 2, 3 or 4 seconds.
            float secondsDelayStart = Random.Range(minStartDelay, maxStartDelay);
            yield return new WaitForSeconds(secondsDelayStart);
            while (EnvironmentManager.backgroundSpawning) {
            
                float secondsDelayBetweenSpawns = Random.Range(minDelay, maxDelay);
                int index = Random.Range(0, objectList.Count);
                int objectCount = 0;
                // Retries random picks until an inactive object turns up. After Count failed picks
                // it gives up, and the activation below then targets an object that is already
                // active.
                while (objectList[index].activeSelf) {
            
                    if (objectCount == objectList.Count) {
                        Debug.Log("All the objects from this pool are active. - Pool: " + pool.name);
                        break;
                    }
            
                    index = Random.Range(0, objectList.Count);
                    objectCount++;
                }
                objectList[index].SetActive(true);
                yield return new WaitForSeconds(secondsDelayBetweenSpawns);
                
                // Outside the main menu, spawning halts while the level is not running, so no new
                // scenery appears while gameplay is stopped.
                if (SceneManager.GetActiveScene().buildIndex != (int)eSceneType.MainMenu) { 
                    while (!LevelControl.gameRunning) {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
        }
    }
}
