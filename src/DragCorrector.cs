/*
 * Scales the drag threshold of the EventSystem on the same GameObject by screen density when the
 * component starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragCorrector : MonoBehaviour {

    public int dragTH;
    public int baseTH = 6;
    public int basePPI = 210;
    // Use this for initialization
    void Start () {
        // Integer math: at 420 dpi, 6*420/210 gives 12; at 300 dpi, 1800/210 truncates to 8.
        dragTH = baseTH * (int)Screen.dpi / basePPI;
        EventSystem es = GetComponent<EventSystem>();
        if (es)
        {
            es.pixelDragThreshold = dragTH;
        }
    }

}
