/*
 * Swaps the places of two objects in switchObjs when one is dragged toward another. A drag step of
 * at least minDis picks the nearest object on the drag side, and both objects move to each other's
 * position over duration seconds. isChanging blocks new swaps from the start of a swap until 0.5 s
 * after its tween ends. When a swap finishes, callWhenFinished on eventReceiver gets the pair as
 * an array.
 */
using UnityEngine;

public class DragSwitchPosition : MonoBehaviour {
    public GameObject[] switchObjs;

    public float minDis = 3f;

    public float duration = 0.5f;

    public GameObject eventReceiver;

    public string callWhenFinished;

    bool isChanging = false;

    GameObject source;
    GameObject target;

    /// <summary>
    /// Handlers are added on enable and removed on disable, so a disabled component ignores drags.
    /// </summary>
    void OnEnable() {
        if (switchObjs != null) {
            foreach (var item in switchObjs) {
                UIEventListener.Get(item).onDrag += OnDragObj;
            }
        }
    }
    void OnDisable() {
        if (switchObjs != null) {
            foreach (var item in switchObjs) {
                UIEventListener.Get(item).onDrag -= OnDragObj;
            }
        }
    }

    System.Collections.Generic.List<GameObject> GetOtherGameObject(GameObject go) {
        System.Collections.Generic.List<GameObject> retObjs = new System.Collections.Generic.List<GameObject>();
        foreach (var item in switchObjs) {
            if (item != go) {
                retObjs.Add(item);
            }
        }
        return retObjs;
    }

    /// <summary>
    /// An item counts when it is nearer to the source than to the point one drag vector behind the
    /// source, which means it lies on the side the drag points to. Example: with the source at
    /// (0,0) and a drag of (5,0), an item at (100,0) counts (100 &lt; 105) but one at (-100,0) does
    /// not (100 &gt; 95). The nearest counting item wins; the result is null when none counts.
    /// </summary>
    GameObject GetNearestObject(GameObject go, Vector2 vec) {
        GameObject nearestGo = null;
        Vector2 sourcePos = new Vector2(go.transform.localPosition.x, go.transform.localPosition.y);
        System.Collections.Generic.List<GameObject> otherObjs = GetOtherGameObject(go);
        foreach (var item in otherObjs) {
            Vector2 itemPos = new Vector2(item.transform.localPosition.x, item.transform.localPosition.y);
            if (Vector2.Distance(sourcePos, itemPos) < Vector2.Distance(sourcePos - vec, itemPos)) {
                if (nearestGo == null) {
                    nearestGo = item;
                } else {
                    Vector2 nearestPos = new Vector2(nearestGo.transform.localPosition.x, nearestGo.transform.localPosition.y);
                    if (Vector2.Distance(sourcePos, nearestPos) > Vector2.Distance(sourcePos, itemPos)) {
                        nearestGo = item;
                    }
                }
            }
        }
        return nearestGo;
    }

    void OnDragObj(GameObject go, Vector2 vec) {
        // vec is one drag event's movement, so a slow drag that stays below minDis per event never
        // swaps.
        if (vec.magnitude < minDis) {
            return;
        }
        if (isChanging) {
            return;
        }
        GameObject changeGo = GetNearestObject(go, vec);
        if (changeGo) {
            ChangePosition(go, changeGo);
        }
    }

    void ChangePosition(GameObject go, GameObject goo) {
        if (isChanging) {
            return;
        }
        isChanging = true;
        source = go;
        target = goo;
        // Only a tween created here gets the finished callback. Both tweens are destroyed when it
        // fires, so each swap starts with fresh, wired tweens.
        TweenPosition tpSou = go.GetComponent<TweenPosition>();
        if (!tpSou) {
            tpSou = go.AddComponent<TweenPosition>();
            tpSou.eventReceiver = gameObject;
            tpSou.callWhenFinished = "OnChangePositionFinished";
        }
        // Both start and end positions are read before either tween moves, so the two objects
        // trade exact places.
        tpSou.from = go.transform.localPosition;
        tpSou.to = goo.transform.localPosition;
        tpSou.duration = duration;
        tpSou.enabled = true;

        TweenPosition tpTar = goo.GetComponent<TweenPosition>();
        if (!tpTar) {
            tpTar = goo.AddComponent<TweenPosition>();
        }
        tpTar.from = goo.transform.localPosition;
        tpTar.to = go.transform.localPosition;
        tpTar.duration = duration;
        tpTar.enabled = true;
    }

    void OnChangePositionFinished(UITweener tweener) {
        // isChanging stays true 0.5 s longer, so drag events during that time are ignored.
        Invoke("ResetChanging", 0.5f);
        Destroy(source.gameObject.GetComponent<TweenPosition>());
        Destroy(target.gameObject.GetComponent<TweenPosition>());
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
            eventReceiver.SendMessage(callWhenFinished, new GameObject[] { source, target }, SendMessageOptions.DontRequireReceiver);
        }
    }

    void ResetChanging() {
        isChanging = false;
    }
}
