/*
 * Shows the loaded data's version string in this object's Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVersion : MonoBehaviour {

    private Text m_txt;
	void Start () {
        m_txt = GetComponent<Text>();
        m_txt.text = DataLoader.Instance.Version;
    }

}
