/*
 * Completes a guide step when the player clicks, or presses when pressTrigger is set, one of a set
 * of UI objects. Targets come from object2Click and from objectName2Click. The names are resolved
 * as children of findTransform, or of this object, into object2ClickFindOut. StartTrigger attaches
 * a handler to each target. StopTrigger and OnGuideStepOk detach the click and press handlers from
 * all targets, so further clicks no longer complete the step.
 */
using UnityEngine;

public class GuideClickObjectDelayOkTrigger : GuideDelayOkTrigger
{
    /// <summary>
    /// Objects assigned directly; null entries are skipped with a warning.
    /// </summary>
    public GameObject[] object2Click;
    /// <summary>
    /// Child paths searched under findTransform, or under this transform when that is unset;
    /// Transform.Find accepts slash-separated paths.
    /// </summary>
    public string[] objectName2Click;
    public bool pressTrigger;//按下时就转移到下一步

    public Transform findTransform;
    /// <summary>
    /// When objectName2Click is empty, this array keeps any earlier contents, including values set
    /// in the inspector, and those objects get handlers too.
    /// </summary>
    public GameObject[] object2ClickFindOut;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);

        if (objectName2Click != null && objectName2Click.Length > 0)
        {
            // Rebuilt on each start; a name that is not found leaves a null slot, which the loops
            // below skip.
            object2ClickFindOut = new GameObject[objectName2Click.Length];
            for (int i = 0; i < objectName2Click.Length; ++i)
            {
                object2ClickFindOut[i] = null;
                Transform t = (findTransform == null ? transform : findTransform).Find(objectName2Click[i]);
                if (t)
                {
                    object2ClickFindOut[i] = t.gameObject;
                }
            }
        }

        if (object2ClickFindOut != null && object2ClickFindOut.Length > 0)
        {
            foreach (GameObject obj in object2ClickFindOut)
            {
                if (obj == null)
                {
                    Debug.LogWarning("GuideClickObjectTrigger Cannot find out object!");
                    continue;
                }
                if (!pressTrigger)
                {
                    UIEventListener.Get(obj).onClick += OnClickObject;
                }
                else
                {
                    // The handler ignores the press flag, so any press event completes the step.
                    UIEventListener.Get(obj).onPress += OnPressObject;
                }
            }
        }

        if (object2Click != null && object2Click.Length > 0)
        {
            foreach (GameObject obj in object2Click)
            {
                if (obj == null)
                {
                    Debug.LogWarning("GuideClickObjectTrigger object2Click is null!");
                    continue;
                }

                if (!pressTrigger)
                {
                    UIEventListener.Get(obj).onClick += OnClickObject;
                }
                else
                {
                    UIEventListener.Get(obj).onPress += OnPressObject;
                }
            }
        }
        else
        {
            // This warning appears whenever object2Click is empty, even when targets were found by
            // name.
            Debug.LogWarning("GuideClickObjectTrigger the object2Click is null!");
        }
    }

    public override void StopTrigger()
    {
        base.StopTrigger();
        if (object2Click != null && object2Click.Length > 0)
        {
            foreach (GameObject obj in object2Click)
            {
                if (obj == null)
                {
                    Debug.LogWarning("GuideClickObjectTrigger StopTrigger object2Click is null!");
                    continue;
                }

                // Removing a delegate that was never added has no effect, so both are removed
                // without checking pressTrigger.
                UIEventListener.Get(obj).onClick -= OnClickObject;
                UIEventListener.Get(obj).onPress -= OnPressObject;
            }
        }
        if (object2ClickFindOut != null && object2ClickFindOut.Length > 0)
        {
            foreach (GameObject obj in object2ClickFindOut)
            {
                if (obj == null)
                {
                    Debug.LogWarning("GuideClickObjectTrigger StopTrigger object2ClickFindOut is null!");
                    continue;
                }
                UIEventListener.Get(obj).onClick -= OnClickObject;
                UIEventListener.Get(obj).onPress -= OnPressObject;
            }
        }
    }

    public override void OnGuideStepOk()
    {
        // The base runs first, so with a delay the completion is scheduled before the handlers
        // come off. Removing them stops further clicks from scheduling it again.
        base.OnGuideStepOk();

        if (object2Click != null && object2Click.Length > 0)
        {
            foreach (GameObject obj in object2Click)
            {
                if (obj == null)
                {
                    Debug.LogWarning("GuideClickObjectTrigger OnGuideStepOk object2Click is null!");
                    continue;
                }

                UIEventListener.Get(obj).onClick -= OnClickObject;
                UIEventListener.Get(obj).onPress -= OnPressObject;
            }
        }
        if (object2ClickFindOut != null && object2ClickFindOut.Length > 0)
        {
            foreach (GameObject obj in object2ClickFindOut)
            {
                if (obj == null)
                {
                    Debug.LogWarning("GuideClickObjectTrigger OnGuideStepOk object2ClickFindOut is null!");
                    continue;
                }
                UIEventListener.Get(obj).onClick -= OnClickObject;
                UIEventListener.Get(obj).onPress -= OnPressObject;
            }
        }
    }

    private void OnPressObject(GameObject go, bool press)
    {
        OnGuideStepOk();
    }
    private void OnClickObject(GameObject go)
    {
        OnGuideStepOk();
    }
}
