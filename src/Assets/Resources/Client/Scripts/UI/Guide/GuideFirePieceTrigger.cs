/*
 * A guide trigger that finishes its step when the player clicks any of a set of UI objects, or
 * presses one when pressTrigger is set. StartTrigger looks up each name in objectName2Click under
 * findTransform, or under this transform, and stores the results in object2ClickFindOut. It then
 * hooks OnClickObject or OnPressObject through UIEventListener on those objects and on the
 * directly assigned object2Click. Either handler calls OnGuideStepOk, which, like StopTrigger,
 * removes both handlers from both arrays, so later clicks do not complete the step again.
 */
using UnityEngine;

public class GuideFirePieceTrigger : GuideTrigger
{
    public GameObject[] object2Click;//玩家可以点击的对象组

    /// <summary>
    /// Child names resolved with Transform.Find when the trigger starts; as with any Transform.Find
    /// call, a slash-separated path also works.
    /// </summary>
    public string[] objectName2Click;
    /// <summary>
    /// When true, onPress is hooked instead of onClick; OnPressObject ignores the press flag, so
    /// the first onPress event completes the step.
    /// </summary>
    public bool pressTrigger;

    /// <summary>
    /// Optional search root; when it is null, names are looked up under this object's own
    /// transform.
    /// </summary>
    public Transform findTransform;
    /// <summary>
    /// Rebuilt by StartTrigger with one slot per name. A slot stays null when no such child exists
    /// and is skipped with a warning. If objectName2Click is empty, the array is not rebuilt, so
    /// any stored contents are still hooked.
    /// </summary>
    public GameObject[] object2ClickFindOut;
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        if (objectName2Click != null && objectName2Click.Length > 0)
        {
            object2ClickFindOut = new GameObject[objectName2Click.Length];
            for (int i = 0; i < objectName2Click.Length; i++)
            {
                object2ClickFindOut[i] = null;
                Transform ctrans = null;
                if (findTransform == null)
                    ctrans = this.transform.Find(objectName2Click[i]);
                else
                    ctrans = findTransform.Find(objectName2Click[i]);

                if (ctrans)
                {
                    object2ClickFindOut[i] = ctrans.gameObject;
                }
            }
        }


        // Entries are hooked one by one; a null entry is logged and skipped rather than ending the
        // loop.
        if (object2ClickFindOut != null && object2ClickFindOut.Length > 0)
        {
            foreach (var item in object2ClickFindOut)
            {
                if (item == null)
                { Debug.LogWarning("GuideClickObjectTrigger Cannot find out object!"); continue; }

                if (!pressTrigger)
                    UIEventListener.Get(item).onClick += OnClickObject;
                else
                    UIEventListener.Get(item).onPress += OnPressObject;
            }
        }

        // The directly assigned objects are hooked as well; an empty or null object2Click only
        // logs a warning and does not undo the hooks on the found objects.
        if (object2Click != null && object2Click.Length > 0)
        {
            foreach (var item in object2Click)
            {
                if (item == null)
                { Debug.LogWarning("GuideClickObjectTrigger object2Click is null!"); continue; }

                if (!pressTrigger)
                    UIEventListener.Get(item).onClick += OnClickObject;
                else
                    UIEventListener.Get(item).onPress += OnPressObject;
            }

        }
        else
        {
            Debug.LogWarning("GuideClickObjectTrigger the object2Click is null!");
        }
    }

    /// <summary>
    /// Both handlers are removed whichever mode was used; in C#, removing a delegate that was never
    /// added has no effect.
    /// </summary>
    public override void StopTrigger()
    {
        base.StopTrigger();
        if (object2Click != null && object2Click.Length > 0)
        {
            foreach (var item in object2Click)
            {
                if (item == null)
                { Debug.LogWarning("GuideClickObjectTrigger StopTrigger object2Click is null!"); continue; }
                UIEventListener.Get(item).onClick -= OnClickObject;
                UIEventListener.Get(item).onPress -= OnPressObject;
            }
        }

        if (object2ClickFindOut != null && object2ClickFindOut.Length > 0)
        {
            foreach (var item in object2ClickFindOut)
            {
                if (item == null)
                { Debug.LogWarning("GuideClickObjectTrigger StopTrigger object2ClickFindOut is null!"); continue; }
                UIEventListener.Get(item).onClick -= OnClickObject;
                UIEventListener.Get(item).onPress -= OnPressObject;
            }
        }
    }

    /// <summary>
    /// The base completion runs first, then every listener on both arrays is removed, so a single
    /// click detaches all of them at once.
    /// </summary>
    public override void OnGuideStepOk()
    {
        base.OnGuideStepOk();
        if (object2Click != null && object2Click.Length > 0)
        {
            foreach (var item in object2Click)
            {
                if (item == null)
                { Debug.LogWarning("GuideClickObjectTrigger OnGuideStepOk object2Click is null!"); continue; }
                UIEventListener.Get(item).onClick -= OnClickObject;
                UIEventListener.Get(item).onPress -= OnPressObject;
            }
        }

        if (object2ClickFindOut != null && object2ClickFindOut.Length > 0)
        {
            foreach (var item in object2ClickFindOut)
            {
                if (item == null)
                { Debug.LogWarning("GuideClickObjectTrigger OnGuideStepOk object2ClickFindOut is null!"); continue; }
                UIEventListener.Get(item).onClick -= OnClickObject;
                UIEventListener.Get(item).onPress -= OnPressObject;
            }
        }

    }

    /// <summary>
    /// The object and the press flag are ignored; any press event on a hooked object completes the
    /// step.
    /// </summary>
    void OnPressObject(GameObject go, bool press)
    {
        OnGuideStepOk();
    }
    /// <summary>
    /// A click on any hooked object completes the step.
    /// </summary>
    void OnClickObject(GameObject go)
    {
        OnGuideStepOk();
    }
}
