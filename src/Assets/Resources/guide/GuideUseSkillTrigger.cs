/*
 * Guide step that waits for the local player to finish a skill listed in m_CheckSkillIDs and
 * completes three seconds later. If the local role does not exist yet, a coroutine retries the
 * registration every 0.5 s; the skill-end handler is removed again on completion.
 */
using UnityEngine;
using System.Collections;

public class GuideUseSkillTrigger : GuideDelayOkTrigger
{
    public StaticData.RoleSkills[] m_CheckSkillIDs;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        try
        {
            PlayerInfo local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if (local != null && local.m_RoleAttribute)
                local.m_RoleAttribute.m_SkillControl.AddUseSkillEndEvent(OnUseSkillEnd);
            else
                StartCoroutine(RegUseSkillEndEvent());
        }
        catch
        {
            Debug.LogError("Cannot find the localPlayer.");
        }
    }

    IEnumerator RegUseSkillEndEvent()
    {
        while (true)
        {
            PlayerInfo role = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if (role != null && role.m_RoleAttribute)
            {
                role.m_RoleAttribute.m_SkillControl.AddUseSkillEndEvent(OnUseSkillEnd);
                break;
            }
            yield return new WaitForSeconds(0.5F);
        }
    }

    public void OnUseSkillEnd(RS_SkillBase skill)
    {
        if (m_CheckSkillIDs.Length > 0)
        {
            foreach (StaticData.RoleSkills id in m_CheckSkillIDs)
                if (id == StaticData.RoleSkills.RS_Null || skill.RSID == id)
                {
                    // Several matching skills within 3 s schedule several DelayDone calls; the
                    // first one cancels the rest.
                    Invoke("DelayDone", 3);
                    break;
                }
        }
        else
            Invoke("DelayDone", 3);
    }

    void DelayDone()
    {
        CancelInvoke("DelayDone");
        OnGuideStepOk();
    }

    public override void OnGuideStepOk()
    {
        try
        {
            PlayerInfo local = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            if (local != null && local.m_RoleAttribute)
                local.m_RoleAttribute.m_SkillControl.DecUseSkillEndEvent(OnUseSkillEnd);
        }
        catch
        { }
        base.OnGuideStepOk();
    }
}
