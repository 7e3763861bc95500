/*
 * Keeps this whole GameObject alive across scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public class DontDestroyObject : MonoBehaviour {

    private void Awake() {
        DontDestroyOnLoad(transform.gameObject);
    }
}
