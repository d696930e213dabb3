// Stand-in for NGUI's TypewriterEffect (with the game's writerTxt/recvMessageObject): written from the game's
// calls. Types its text into the label charsPerSecond, then sends "TypewriterOver" to recvMessageObject.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 40;
    public GameObject recvMessageObject;
    string mText;
    float mShown;
    bool mDone;

    // the text to type; setting it starts typing again
    public string writerTxt
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            mShown = 0f;
            mDone = false;
            UILabel label = GetComponent<UILabel>();
            if (label != null) label.text = "";
        }
    }

    void Update()
    {
        if (mDone) return;
        UILabel label = GetComponent<UILabel>();
        if (label == null) return;
        if (mText == null) mText = label.text;
        mShown += Mathf.Max(1, charsPerSecond) * Time.deltaTime;
        int n = Mathf.Min(mText.Length, (int)mShown);
        label.text = mText.Substring(0, n);
        if (n < mText.Length) return;
        mDone = true;
        if (recvMessageObject != null) recvMessageObject.SendMessage("TypewriterOver", SendMessageOptions.DontRequireReceiver);
    }
}
