// Stand-in for NGUI's UISlider: written from the game's calls. Keeps a 0..1 value, shows it on its foreground.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public delegate void OnValueChange(float value);

    public Transform foreground;
    public OnValueChange onValueChange;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    [SerializeField] float rawValue = 1f;
    [SerializeField] Vector3 mFullSize = Vector3.zero;

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (rawValue == v) return;
            rawValue = v;
            UpdateForeground();
            if (onValueChange != null) onValueChange(v);
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Awake() { UpdateForeground(); }

    // a filled sprite fills to the value; anything else is scaled along x from its full size
    void UpdateForeground()
    {
        if (foreground == null) return;
        UISprite sprite = foreground.GetComponent<UISprite>();
        if (sprite != null && sprite.type == UISprite.Type.Filled) { sprite.fillAmount = rawValue; return; }
        if (mFullSize == Vector3.zero) mFullSize = foreground.localScale;
        foreground.localScale = new Vector3(mFullSize.x * rawValue, mFullSize.y, mFullSize.z);
    }
}
