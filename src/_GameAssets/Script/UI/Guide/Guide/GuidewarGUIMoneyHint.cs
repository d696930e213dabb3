/*
 * Shows the fund hint once monsters start to spawn and ends the step m_InvokeTime seconds later.
 * StartTrigger sets up the trigger itself instead of calling the base: it keeps the current model
 * when none is passed, drops any pending OnGuideStepOk, activates the object with its colliders
 * and subscribes to OnStartSpawnMonster. OnGuideStepOk hides the hint and unsubscribes before the
 * base completes the step.
 */
using UnityEngine;

/// <summary>
/// 新手引导获得基金
/// </summary>
public class GuidewarGUIMoneyHint : GuideTimerTrigger
{
    public string myTitle;
    public string myContent;

    public override void StartTrigger(GuideModel model = null)
    {
        if (model != null)
        {
            m_GuideModel = model;
        }

        // Removes any completion already scheduled on this object, so a restart doesn't end the
        // step early.
        CancelInvoke("OnGuideStepOk");
        gameObject.SetActive(true);
        // GetComponentsInChildren includes this object's own colliders, but by default only those
        // on active objects.
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();

        foreach (var childCollider in colliders)
        {
            childCollider.enabled = true;
        }

        if (collider != null)
            collider.enabled = true;

        m_Triggering = true;

        SpawnPlayerInGroup.Instance.OnStartSpawnMonster += StartmonyShow;
       
    }

    void StartmonyShow()
    {
        warGUI.GuiObj["Hint_PicText"].GetComponent<HintPicText>().updateInf(myContent, "moneyIcon");
        HintManage.Instance.AddHintOther(HintManage.warGuiHint.PicTextHint, true);
        Invoke("hindPanel", m_InvokeTime);
    }  

    void hindPanel()
    {
        OnGuideStepOk();
    }
  
    public override void OnGuideStepOk()
    {
        // Hiding and unsubscribing run before the base call, so a spawn event during or after
        // completion doesn't show the hint again.
        HintManage.Instance.AddHintOther(HintManage.warGuiHint.PicTextHint, false);
        SpawnPlayerInGroup.Instance.OnStartSpawnMonster -= StartmonyShow;
        base.OnGuideStepOk();
    }
}
