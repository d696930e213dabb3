// Stand-in for NGUI's UICheckbox (with the game's isCheckedNoEvent/isCheckedValue): written from the game's calls.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public OnStateChange onStateChange;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public Transform radioButtonRoot;      // the checkboxes under it form a radio group
    [SerializeField] bool mChecked;

    public bool isChecked { get { return mChecked; } set { Set(value, true); } }
    public bool isCheckedNoEvent { get { return mChecked; } set { Set(value, false); } }
    public bool isCheckedValue { get { return mChecked; } }

    // a click flips a checkbox; a radio button only turns on
    void OnClick()
    {
        if (enabled && (radioButtonRoot == null || !mChecked)) isChecked = !mChecked;
    }

    void Set(bool state, bool notify)
    {
        if (mChecked == state) return;
        if (state && radioButtonRoot != null)
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false, notify);
        mChecked = state;
        if (!notify) return;
        if (onStateChange != null) onStateChange(state);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
    }
}
