using UnityEngine;

public class Follow : MonoBehaviour {

    public GameObject followObj;

   // Update is called once per frame
    private void Update() {
        // Copies only the followed object's y each frame; x and z stay put.
        transform.position = new Vector3(transform.position.x, followObj.transform.position.y, transform.position.z);
    }
}
