/*
 * Completes a guide step when the local player's character kicks another role, first passing a
 * preset score to GuideFightScore if one is set. StartTrigger waits 0.1 s before hooking
 * OnKickRoleEvent. While the local player can't be reached, InitEvent retries once a second.
 * Completing or stopping the step removes the same handler.
 */
using UnityEngine;

/// <summary>
/// 角色踢人后有个延迟OK
/// </summary>
public class GuideCharacterKickDelayOkTrigger : GuideDelayOkTrigger
{
    public string score;
    /// <summary>
    /// Counts failed hook attempts and is not reset here, so this object gets at most ten tries in
    /// its lifetime: failures 1 to 9 reschedule InitEvent, and the tenth gives up without logging.
    /// </summary>
    int count = 0;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        Invoke("InitEvent", 0.1f);
    }

    void InitEvent()
    {
        try
        {
            PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            player.m_RoleAttribute.OnKickRoleEvent += OnCharacterKickRole;
        }
        catch
        {
            count++;

            if (count < 10)
            {
                Debug.LogError("no player or player no playerInput!");
                Invoke("InitEvent", 1f);
            }
        }
    }

    public override void OnGuideStepOk()
    {
        base.OnGuideStepOk();

        try
        {
            PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            player.m_RoleAttribute.OnKickRoleEvent -= OnCharacterKickRole;
        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }
    }

    public override void StopTrigger()
    {
        base.StopTrigger();

        try
        {
            PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            player.m_RoleAttribute.OnKickRoleEvent -= OnCharacterKickRole;
        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }
    }

    void OnCharacterKickRole(RoleAttributeBase role)
    {
        // An empty score leaves the fight score as it is, but the step still completes.
        if (!string.IsNullOrEmpty(score))
        {
            GuideFightScore.Instance.SetScore(score);
        }

        OnGuideStepOk();
    }
}
