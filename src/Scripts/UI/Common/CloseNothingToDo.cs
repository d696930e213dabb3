/*
 * Close button for parent. It may first send a mask notification with false as its argument, then
 * either hides parent or removes it through ModelPools.Destroy, depending on isHidden.
 */
using UnityEngine;

public class CloseNothingToDo : MonoBehaviour {
    public GameObject parent;
    /// <summary>
    /// None sends no notification, Mask sends OPEN_MASK_TIP and MaskCollider sends
    /// OPEN_MASK_COLLIDER.
    /// </summary>
    public enum CloseMask {
        None,
        Mask,
        MaskCollider
    }
    public CloseMask mask;
    public bool isHidden = true;
    void Awake() {
        UIEventListener.Get(gameObject).onClick = OnBackClick;
    }
    public void OnBackClick(GameObject obj) {
        if (mask == CloseMask.Mask) {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);
        } else if (mask == CloseMask.MaskCollider) {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_COLLIDER, null, false);
        }
        if (isHidden) {
            parent.SetActive(false);
        } else {
            ModelPools.Destroy(parent);
        }
    }
}
