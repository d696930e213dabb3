/*
 * Keeps one of two guide hints visible while a click guide step runs: moveSightGuide while the
 * local player's trap control isn't in TS_CanPlan, and planTrapGuide once it is. Clicks still
 * complete the step through the base class. This class only hooks OnSelectTrapStateChanged on
 * start and unhooks it on completion or stop.
 */
using UnityEngine;

/// <summary>
/// 检查是否看向脚印
/// </summary>
public class GuideCheckSightTarget : GuideClickObjectTrigger
{
    public GameObject moveSightGuide;
    public GameObject planTrapGuide;
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);

        moveSightGuide.SetActive(true);
        planTrapGuide.SetActive(false);

        // There is no retry here, so the local player must already exist when StartTrigger runs.
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        player.m_RoleAttribute.m_TrapControl.OnSelectTrapStateChanged += OnSelectTrapStateChanged;

    }

    public override void OnGuideStepOk()
    {
        base.OnGuideStepOk();
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        player.m_RoleAttribute.m_TrapControl.OnSelectTrapStateChanged -= OnSelectTrapStateChanged;
    }

    public override void StopTrigger()
    {
        base.StopTrigger();
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        player.m_RoleAttribute.m_TrapControl.OnSelectTrapStateChanged -= OnSelectTrapStateChanged;
    }

    void OnSelectTrapStateChanged(TrapState state)
    {
        // Every state other than TS_CanPlan falls back to the sight hint.
        if (state == TrapState.TS_CanPlan)
        {
            moveSightGuide.SetActive(false);
            planTrapGuide.SetActive(true);
        }
        else
        {
            moveSightGuide.SetActive(true);
            planTrapGuide.SetActive(false);
        }
    }
}
