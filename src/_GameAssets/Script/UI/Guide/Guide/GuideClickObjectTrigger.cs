/*
 * Completes a guide step when the player clicks or presses any one of a set of UI objects, using
 * NGUI's UIEventListener. Targets come from object2Click directly and from objectName2Click, whose
 * names are looked up at start under findTransform, or under this object, into
 * object2ClickFindOut. StartTrigger hooks the click or press handler on every non-null target.
 * StopTrigger and OnGuideStepOk both remove both handlers from every target in both arrays.
 */
using UnityEngine;

/// <summary>
/// 按下某个物体完成一个Step
/// </summary>
public class GuideClickObjectTrigger : GuideTrigger
{
    public GameObject[] object2Click;
    /// <summary>
    /// Resolved with Transform.Find at each start, so an entry may be a child path such as "a/b".
    /// </summary>
    public string[] objectName2Click;
    /// <summary>
    /// False hooks onClick; true hooks onPress.
    /// </summary>
    public bool pressTrigger;
    /// <summary>
    /// Root for the name lookups; null means this trigger's own transform.
    /// </summary>
    public Transform findTransform;
    /// <summary>
    /// Rebuilt from objectName2Click at start. When no names are configured it keeps its previous
    /// contents, and any array set here directly is hooked too.
    /// </summary>
    public GameObject[] object2ClickFindOut;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);

        if (objectName2Click != null && objectName2Click.Length > 0)
        {
            object2ClickFindOut = new GameObject[objectName2Click.Length];

            for (int i = 0; i < objectName2Click.Length; i++ )
            {
                // A name that isn't found leaves its entry null; the entry is then skipped with a
                // warning when handlers are hooked or removed.
                object2ClickFindOut[i] = null;
                Transform tmpTf = (findTransform == null ? this.transform : findTransform).Find(objectName2Click[i]);


                if (tmpTf)
                {
                    object2ClickFindOut[i] = tmpTf.gameObject;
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
                else if (!pressTrigger)
                {
                    UIEventListener.Get(obj).onClick += OnClickObject;
                }
                else
                {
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
                else if (!pressTrigger)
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
            // Logged whenever object2Click is empty, even if named targets were found and hooked
            // above.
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

                // Both handlers are removed whatever pressTrigger was, so removal doesn't depend
                // on the mode used at start.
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

    /// <summary>
    /// NGUI raises onPress with true on press-down, so the first press completes the step; the flag
    /// is ignored.
    /// </summary>
    void OnPressObject(GameObject go, bool press)
    {
        OnGuideStepOk();
    }

    void OnClickObject(GameObject go)
    {
        OnGuideStepOk();
    }
}
