/*
 * Clicking this object only shows the NO_SUPPORT tip message.
 */
using UnityEngine;

public class NoOpen : MonoBehaviour {

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickTip;
    }

    private void OnClickTip(GameObject obj)
    {
        PopupTipInfoMsg.SetMsg("NO_SUPPORT", 0f);
    }
}
