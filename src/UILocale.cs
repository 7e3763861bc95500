/*
 * Fills a Text or TextMesh on the same object with the string that Localizator returns for key,
 * each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocale : MonoBehaviour {

    public string key;
    public string text;
    Text label;
    TextMesh textMesh;

    void Awake() {

        GetTargets();
    }

    public void GetTargets() {

        label = GetComponent<Text>();
        textMesh = GetComponent<TextMesh>();
    }

    public void Set(string text) {

        // Either component may be missing, and each one that is present receives the text.
        if (label) {
            label.text = text;
        }
        if (textMesh) {
            textMesh.text = text;
        }
    }

    void OnEnable() {
        UpdateLabel();
    }

    void UpdateLabel() {

        Set(GetText());

    }

    public string GetText() {

        return Localizator.Get(key);

    }

}
