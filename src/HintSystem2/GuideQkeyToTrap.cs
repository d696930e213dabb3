/*
 * Guide step that waits for the local player to turn the trap skill on. StartTrigger activates the
 * Q-key hint panel and deactivates the G-key one, so HintManage ignores show and hide calls for G.
 * It then subscribes to OnEnableTrapSkill and sets CanChangeShortCut. An event with enable true
 * ends the step: it unsubscribes, clears CanChangeShortCut, sets QTime to 0, hides the text hint
 * and completes.
 */
using UnityEngine;

public class GuideQkeyToTrap : GuideTimerTrigger
{
    public override void StartTrigger( GuideModel model = null )
    {
        base.StartTrigger( model );
        CancelInvoke("OnGuideStepOk");
        HintManage.Instance.CoolHint(HintManage.warGuiHint.KeyQHint, true);
        HintManage.Instance.CoolHint(HintManage.warGuiHint.KeyGHint, false);
        try
        {
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnEnableTrapSkill += OnEnableTrap;
        }
        catch
        {
            Debug.LogWarning("The local Player info err!");
        }
        // AddHintOther moves the previously shown other hint out of view before showing Q.
        HintManage.Instance.AddHintOther(HintManage.warGuiHint.KeyQHint, true, 0);
        if ( SpawnPlayerInGroup.Instance )
        {
            PlayerInfo l_Local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if ( l_Local != null )
            {
                l_Local.CanChangeShortCut = true;
            }
        }
    }

    void OnEnableTrap( bool enable )
    {
        // Disable events are ignored and keep the subscription, so the step keeps waiting for an
        // enable.
        if ( enable && SpawnPlayerInGroup.Instance )
        {
            PlayerInfo l_Local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if ( l_Local == null )
                return;
            if ( l_Local != null )
            {
                l_Local.m_RoleAttribute.m_TrapControl.OnEnableTrapSkill -= OnEnableTrap;
            }
            l_Local.CanChangeShortCut = false;

            if ( !enable )
            {
                l_Local.QTime = 1;
            }
            else
            {
                l_Local.QTime = 0;
            }
            HintManage.Instance.AddHintOther(HintManage.warGuiHint.TextHint, false, 0);
            OnGuideStepOk();
        }

    }

}
