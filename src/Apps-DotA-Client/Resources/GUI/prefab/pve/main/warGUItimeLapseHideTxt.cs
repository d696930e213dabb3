/*
 * Shows one hint label for timeLapse seconds, then clears and hides it; a new SetHintTxt cancels
 * the pending hide and restarts the full delay.
 */
using UnityEngine;

public class warGUItimeLapseHideTxt : MonoBehaviour {
    public UIWidget widget;
    public UILabel label;
    public float timeLapse = 2f;
    // Use this for initialization
    void Start() {
        gameObject.SetActive(false);
    }

    public void SetHintTxt(string hintTxt) {
        label.text = hintTxt;
        CancelInvoke("AutoDestoryMe");
        CancelInvoke("DestoryTxt");
        // Waits timeLapse - 0.5 s, then 0.5 s more in AutoDestoryMe.
        Invoke("AutoDestoryMe", timeLapse-0.5f);
        gameObject.SetActive(true);
    }
    void AutoDestoryMe() {
        Invoke("DestoryTxt", 0.5f);
    }
    void DestoryTxt() {
        label.text = string.Empty;
        gameObject.SetActive(false);
    }
}
