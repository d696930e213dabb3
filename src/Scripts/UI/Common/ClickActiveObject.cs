/*
 * Clicking this object toggles go on and off; awakeActive sets its starting state at Awake.
 */
using UnityEngine;

public class ClickActiveObject : MonoBehaviour {

    public GameObject go;
    public bool awakeActive = false;
    void Awake() {
        if (!go) {
            Debug.LogError("no target gameobject!");
        }
        if (awakeActive) {
            go.SetActive(true);
        } else {
            go.SetActive(false);
        }
    }
    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable attaches the handler only while this
    /// component is enabled.
    /// </summary>
    void OnEnable() {
        UIEventListener.Get(gameObject).onClick += OnClicked;
    }
    void OnDisable() {
        UIEventListener.Get(gameObject).onClick -= OnClicked;
    }
    /// <summary>
    /// The parameter hides the field, hence this.go.
    /// </summary>
    private void OnClicked(GameObject go) {
        if (this.go.activeSelf) {
            this.go.SetActive(false);
        } else {
            this.go.SetActive(true);
        }
    }
}
