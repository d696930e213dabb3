/*
 * Completes a guide step the first time the local player's character saves another role. InitEvent
 * hooks OnRoleSaveEvent 0.1 s after StartTrigger and, while the local player can't be reached,
 * retries once a second for up to ten attempts in total. Completing or stopping the step removes
 * the handler again. Unlike the kick and kill triggers, no score is applied.
 */
using UnityEngine;

/// <summary>
/// 角色救人触发
/// </summary>
public class GuideCharacterSaveTrigger : GuideDelayOkTrigger
{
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
            player.m_RoleAttribute.OnRoleSaveEvent += OnCharacterSaveRole;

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
            player.m_RoleAttribute.OnRoleSaveEvent -= OnCharacterSaveRole;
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
            player.m_RoleAttribute.OnRoleSaveEvent -= OnCharacterSaveRole;
        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }
    }

    void OnCharacterSaveRole(RoleAttributeBase role)
    {
        // Which role was saved doesn't matter; any save event ends the step.
        OnGuideStepOk();
    }
}
