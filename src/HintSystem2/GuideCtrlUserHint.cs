/*
 * Drives a guide step that waits for the local player to switch the trap skill into the state
 * given by m_NeedEnable. StartTrigger subscribes OnEnableTrap to the trap control's
 * OnEnableTrapSkill event and sets CanChangeShortCut to true. A matching event sets QTime,
 * schedules OnGuideStepOk and unsubscribes, and OnGuideStepOk then sets CanChangeShortCut back to
 * false.
 */
using UnityEngine;

public class GuideCtrlUserHint : GuideHintListen
{
    /// <summary>
    /// Target trap-skill state; events reporting the other state are ignored and the subscription
    /// stays in place.
    /// </summary>
    public bool m_NeedEnable = true;

    public override void StartTrigger( GuideModel model = null )
    {
        try
        {
            // A missing local player or role attribute throws here; it is caught and only logged,
            // so no trap event will reach this step.
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnEnableTrapSkill += OnEnableTrap;
        }
        catch
        {
            Debug.LogWarning("The local Player info err!");
        }
        base.StartTrigger( model );
        // Drops any OnGuideStepOk still queued by Invoke from an earlier match, so a restarted
        // step does not finish on the old timer.
        CancelInvoke( "OnGuideStepOk" );
        if ( SpawnPlayerInGroup.Instance )
        {
            PlayerInfo l_Local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if ( l_Local != null && l_Local.m_RoleAttribute != null )
            {
                l_Local.CanChangeShortCut = true;
            }
        }


    }

    public void OnEnableTrap( bool enable )
    {
        PlayerInfo l_Local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if ( l_Local == null )
            return;
        if ( enable == m_NeedEnable )
        {
            // QTime becomes 1 when the target state is disabled and 0 when it is enabled.
            if ( !enable )
            {
                l_Local.QTime = 1;
            }
            else
            {
                l_Local.QTime = 0;
            }
            // Completion is delayed by m_InvokeTime seconds, and StartTrigger's CancelInvoke can
            // still abort it.
            Invoke( "OnGuideStepOk", m_InvokeTime );
            try
            {
                l_Local.m_RoleAttribute.m_TrapControl.OnEnableTrapSkill -= OnEnableTrap;
            }
            catch
            {
                Debug.LogWarning("The local Player info err!");
            }
        }
    }

    public override void OnGuideStepOk()
    {
        base.OnGuideStepOk();
        if ( SpawnPlayerInGroup.Instance )
        {
            PlayerInfo l_Local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if ( l_Local != null && l_Local.m_RoleAttribute != null )
                l_Local.CanChangeShortCut = false;
        }
    }

}
