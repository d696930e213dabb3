/*
 * Lets an NGUI item be dragged and dropped onto another. While pressed, the item follows the drag
 * inside a temporary UIPanel. On release it returns to its start, and the object under the pointer
 * is sent NotifyTouch, so a DragAction there passes both items to its targetDrop callback. SetDrag
 * must be called with readyDrag for press and drag events to be handled.
 */
using UnityEngine;

public class DragAction : MonoBehaviour {
    public GameObject m_Target;
    Transform cacheTrans;
    Vector3 oriPos;
    RaycastHit touchHit;
    UIWidget widget;
    Callback<GameObject, bool> readyDrag;
    Callback<GameObject, GameObject> targetDrop;
    void Awake() {
        cacheTrans = transform;
        if(null != m_Target) {
            widget = m_Target.GetComponent<UIWidget>();
        }
    }
    public void SetDrag(Callback<GameObject, bool> readyDrag, Callback<GameObject, GameObject> targetDrop) {
        // Press and drag handlers are added only with readyDrag; targetDrop alone only makes this
        // item a drop target.
        if (null != readyDrag) {
            this.readyDrag = readyDrag;
            UIEventListener.Get(gameObject).onPress += OnPressIt;
            UIEventListener.Get(gameObject).onDrag += OnDragIt;
        } 
        if(null != targetDrop) {
            this.targetDrop = targetDrop;
        }
    }
    public void CancelDrag() {
        UIEventListener.Get(gameObject).onPress -= OnPressIt;
        UIEventListener.Get(gameObject).onDrag -= OnDragIt;
        readyDrag = null;
        targetDrop = null;
    }
    void OnDragIt(GameObject obj, Vector2 pos) {
        // Ignored while the target widget is disabled or, with no widget, while this object is
        // inactive.
        if (!(null != widget ? widget.enabled : gameObject.activeSelf)) {
            return;
        }
        // pos is added to the current local position, so each event moves the item by that amount;
        // z is fixed at -2.
        Vector3 targetPos = (Vector3)pos;
        targetPos.x += cacheTrans.localPosition.x;
        targetPos.y += cacheTrans.localPosition.y;
        targetPos.z = -2f;
        cacheTrans.localPosition = targetPos;
    }

    public void OnPressIt(GameObject obj, bool isPress) {
        if (!(null != widget ? widget.enabled : gameObject.activeSelf)) {
            return;
        }
        if (isPress) {
            // The start position is saved so that release can put the item back.
            oriPos = cacheTrans.localPosition;
            UIPanel panel = cacheTrans.gameObject.AddComponent<UIPanel>();
            panel.showInPanelTool = false;
            cacheTrans.gameObject.SetActive(false);
            cacheTrans.gameObject.SetActive(true);
        } else {
            cacheTrans.localPosition = oriPos;
            Destroy(cacheTrans.gameObject.GetComponent<UIPanel>());
            // The raycast uses the release point after the item is put back. The hit object
            // receives the dragged item, which is m_Target or else the pressed object.
            if (UICamera.Raycast(Input.mousePosition, out touchHit)) {
                touchHit.transform.SendMessage("NotifyTouch", m_Target ? m_Target : obj, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (null != readyDrag) {
            readyDrag(m_Target ? m_Target : obj, isPress);
        }
    }

    void OnDropIt(GameObject obj, GameObject target) {
        if (null != targetDrop) {
            targetDrop(m_Target ? m_Target : obj, target);
        }
    }

    /// <summary>
    /// This is the receiving side: dropping item A onto item B calls B's targetDrop with B's target
    /// first and A second.
    /// </summary>
    void NotifyTouch(GameObject src) {
        if (null != targetDrop) {
            targetDrop(m_Target ? m_Target : gameObject, src);
        }
    }
}
