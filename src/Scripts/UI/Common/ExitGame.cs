/*
 * On Android, Escape, Menu or Home shows an exit prompt; its OK button quits the application and
 * Cancel hides the prompt.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {
    public GameObject exitObj;
    public GameObject ok;
    public GameObject cancel;
    void Awake() {
        exitObj.SetActive(false);
        UIEventListener.Get(ok).onClick += OnExitClick;
        UIEventListener.Get(cancel).onClick += OnExitClick;
    }
    void Update() {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Home)) {
                if (!exitObj.activeSelf) {
                    exitObj.SetActive(true);
                }
            }
        }
    }
    void OnExitClick(GameObject obj) {
        // The buttons are told apart by name, so ok and cancel need different names.
        if (obj.name == ok.name) {
            Application.Quit();
        } else {
            exitObj.SetActive(false);
        }
    }
}
