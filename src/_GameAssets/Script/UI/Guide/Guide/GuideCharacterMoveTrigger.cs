/*
 * Completes a guide step once the player steers the local character, and meanwhile decides which
 * direction inputs reach CharacterOperateDriving. InitEvent registers OnCharacterMoved with the
 * player's PlayerInPut 0.5 s after start, retrying once a second for up to ten tries. A qualifying
 * input schedules DelayDone, which ends the step. Completing or stopping unregisters the callback
 * and sends MI_zero to the driver.
 */
using UnityEngine;

/// <summary>
/// 角色移动触发
/// </summary>
public class GuideCharacterMoveTrigger : GuideTrigger
{
    /// <summary>
    /// MI_Any accepts any non-zero input; any other value accepts only that exact input.
    /// </summary>
    public PlayerInPut.DirectionInput direction = PlayerInPut.DirectionInput.MI_Any;
    /// <summary>
    /// Seconds from a qualifying input to completion; a negative value means no input ever
    /// schedules completion.
    /// </summary>
    public float delayDone = 1.5f;
    /// <summary>
    /// Only matters with MI_Any. When true, every input is forwarded to the character and this
    /// handler never completes the step. When false, non-zero inputs complete the step, but only
    /// MI_zero is forwarded.
    /// </summary>
    public bool m_anyDirection = false;
    int count = 0;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        Invoke("InitEvent",0.5f);
    }

    void InitEvent()
    {
        try
        {
            PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            player.m_RoleAttribute.GetComponent<PlayerInPut>().SetDirectionInput(OnCharacterMoved);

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
            player.m_RoleAttribute.GetComponent<PlayerInPut>().DelDirectionInput(OnCharacterMoved);
            // Gives the driver MI_zero, the same value the handler forwards when input returns to
            // zero.
            player.m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnDirectionInputChanged(PlayerInPut.DirectionInput.MI_zero);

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
            player.m_RoleAttribute.GetComponent<PlayerInPut>().DelDirectionInput(OnCharacterMoved);
            player.m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnDirectionInputChanged(PlayerInPut.DirectionInput.MI_zero);

        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }
    }

    void OnCharacterMoved(PlayerInPut.DirectionInput input)
    {
        if (direction == PlayerInPut.DirectionInput.MI_Any)
        {
            if (!m_anyDirection)
            {
                if (input != PlayerInPut.DirectionInput.MI_zero)
                {
                    if (delayDone >= 0f)
                    {
                        Invoke("DelayDone", delayDone);
                    }
                }
            }
            else
            {
                SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnDirectionInputChanged(input);
            }

        }
        else if (input == direction)
        {
            // With a specific direction, only that direction is forwarded; other non-zero inputs
            // are dropped here.
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnDirectionInputChanged(direction);
            if (delayDone >= 0f)
            {
                Invoke("DelayDone", delayDone);
            }
        }

        // A zero input is forwarded in every mode, so releasing the keys reaches the driver even
        // when other inputs were held back.
        if (input == PlayerInPut.DirectionInput.MI_zero)
        {
            SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnDirectionInputChanged(input);
        }
    }

    void DelayDone()
    {
        // Each qualifying input queues its own DelayDone, so cancelling the rest makes the step
        // complete only once. For example, with delayDone 1.5 and inputs at 0, 0.2 and 0.4 s, the
        // call due at 1.5 s runs and those due at 1.7 and 1.9 s are dropped.
        CancelInvoke("DelayDone");
        OnGuideStepOk();
    }
}
