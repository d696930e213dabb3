// Stand-in for NGUI's UIInput: written from the game's calls. Keeps its text in its label; Enter submits.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate void OnSubmit(string inputString);

    public UILabel label;
    public OnSubmit onSubmit;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    [SerializeField] string mText = "";
    bool mSelected;

    void Awake()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null && string.IsNullOrEmpty(mText)) mText = label.text;
    }

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; if (label != null) label.text = mText; }
    }
    // the game's name for setting the text the mobile keyboard edits too
    public string textMobile { get { return text; } set { text = value; } }
    public bool selected { get { return mSelected; } set { mSelected = value; } }

    void OnSelect(bool isSelected) { selected = isSelected; }

    void Update()
    {
        if (mSelected && Input.GetKeyDown(KeyCode.Return)) Submit();
    }

    public void Submit()
    {
        if (onSubmit != null) onSubmit(mText);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
    }
}
