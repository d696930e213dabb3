/*
 * Turns a click on this object into a notify event that opens the wait tip or the mask tip, picked
 * by type.
 */
using UnityEngine;

public class ToMask : MonoBehaviour {

    public enum ToType
    {
        Mask,WaitTip
    }
    /// <summary>
    /// 当前按钮出发的类型 
    /// </summary>
    public ToType type = ToType.WaitTip;

    void Awake()
    {
        // Paired with the removal in OnDestroy, so no handler outlives this component.
        UIEventListener.Get(gameObject).onClick += OnToClick;
    }


    void OnDestroy()
    {
        UIEventListener.Get(gameObject).onClick -= OnToClick;
    }

    private void OnToClick(GameObject obj)
    {
        // Mask falls to the else branch.
        if (type == ToType.WaitTip)
        {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, true);
        }
        else
        {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, true);
        }
    }

}
