/*
 * Delays a click guide step until an NGUI grid holds the child to click. StartTrigger only stores
 * the model and polls the list every 0.2 s. Once the child exists, it waits 0.1 s, makes that
 * child the only click target and starts the base trigger.
 */
using UnityEngine;

/// <summary>
/// 按下某个物体完成一个Step
/// </summary>
public class GuideClickObjectInListTrigger : GuideClickObjectTrigger
{
    public int selectChild;
    public UIGrid list;
    GuideModel model;

    public override void StartTrigger(GuideModel model = null)
    {
        this.model = model;
        WaitLoadChildToList();
    }

    void WaitLoadChildToList()
    {
        if (list == null)
        {
            // Without a list, polling stops and the base trigger is never started.
            Debug.LogError("GuideClickObjectInListTrigger no list!" + gameObject.name);
            return;
        }

        // selectChild is a zero-based index, so, for example, selectChild 2 waits for at least
        // three children.
        if (list.transform.childCount > 0 && list.transform.childCount > selectChild)
        {
            Invoke("GetGameObjectInList", 0.1f);
        }
        else
        {
            Invoke("WaitLoadChildToList", 0.2f);
        }
    }

    void GetGameObjectInList()
    {
        Transform tf = list.transform.GetChild(selectChild);
        // Replaces any configured object2Click with the single list child.
        object2Click = new GameObject[] { tf.gameObject };

        base.StartTrigger(this.model);
    }
}
