/*
 * Guide step that shows the Q-key hint with m_HintText and m_IconName and finishes on the first
 * trap-skill toggle of the local player, in either direction. On that event it hides the Q hint,
 * reactivates the G-key hint panel and completes. OnGuideStepOk removes the event handler however
 * the step ends.
 */
using UnityEngine;

public class GuideQkeyToSkill : GuideTimerTrigger
{
    public string m_HintText;
    public string m_IconName;
    public override void StartTrigger( GuideModel model = null )
    {
        base.StartTrigger( model );
        CancelInvoke("OnGuideStepOk");
        try
        {
            // Removing before adding keeps a restarted step subscribed only once, since removing
            // an absent handler does nothing.
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnEnableTrapSkill -= OnUserTrap;
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnEnableTrapSkill += OnUserTrap;
        }
        catch
        {
            Debug.LogWarning("The local Player info err!");
        }
        if ( SpawnPlayerInGroup.Instance )
        {
            PlayerInfo l_Local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if ( l_Local != null && l_Local.m_RoleAttribute != null )
            {
                l_Local.CanChangeShortCut = true;
            }
        }

        warGUI.GuiObj["Hint_Key_Q"].GetComponent<HintPicText>().updateInf(m_HintText, m_IconName);
        // Shown through AddHintGv with no timer, so it stays up until hidden explicitly, as
        // OnUserTrap does.
        HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyQHint, true, 0);
    }

    void OnUserTrap( bool enable )
    {
        HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyQHint, false, 0);
        // CoolHint reactivates the G panel, so HintManage will again honour show and hide calls
        // for it.
        HintManage.Instance.CoolHint(HintManage.warGuiHint.KeyGHint, true);
        OnGuideStepOk();
    }

    public override void OnGuideStepOk()
    {
        try
        {
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnEnableTrapSkill -= OnUserTrap;
        }
        catch
        {
            Debug.LogWarning("The local Player info err!");
        }
        base.OnGuideStepOk();
    }
}
