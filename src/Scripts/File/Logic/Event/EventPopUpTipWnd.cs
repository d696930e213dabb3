/*
 * Popup tip: SetTips writes the text and shows the popup, and a click anywhere on it hides it
 * again.
 */
using UnityEngine;

public class EventPopUpTipWnd : MonoBehaviour
{
    public UILabel tips;

    private void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnCloseTip;
    }

    public void OnCloseTip(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    public void SetTips(string tips)
    {
        this.tips.text = tips;
        this.gameObject.SetActive(true);
    }
}
