/*
 * Shows a killer name, a victim name and an optional message, then clears the name labels and
 * hides the object about timeLapse seconds after the last SetHintTxt call.
 */
using UnityEngine;

public class warGUIKillHonorHideTxt : MonoBehaviour {
    public UIWidget widget;
    public UILabel killerLabel;
    public UILabel deadLabel;
    public UILabel message;
    public float timeLapse = 2f;

    void Start() {
        gameObject.SetActive(false);
    }

    public void SetHintTxt(string hintTxt, string hintTxt2, string tt = "") {
        killerLabel.text = hintTxt;
        if (deadLabel)
        {
            deadLabel.text = hintTxt2;
        }
        if (message)
        {
            message.text = tt;
        }
        // Cancelling both pending calls restarts the countdown, so a new hint gets the full delay
        // even if the previous one was about to be cleared.
        CancelInvoke("AutoDestoryMe");
        CancelInvoke("DestoryTxt");
        // The delay is split into timeLapse - 0.5 s here and 0.5 s more in AutoDestoryMe; with the
        // default of 2 that is 1.5 + 0.5 = 2 s.
        Invoke("AutoDestoryMe", timeLapse-0.5f);
    }
    void AutoDestoryMe() {
        Invoke("DestoryTxt", 0.5f);
    }
    void DestoryTxt() {
        killerLabel.text = string.Empty;
        if (deadLabel)
        {
            deadLabel.text = string.Empty;
        }
        gameObject.SetActive(false);
    }
}
