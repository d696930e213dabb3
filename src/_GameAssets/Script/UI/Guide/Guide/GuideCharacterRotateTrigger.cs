/*
 * Completes a guide step after the player turns the character far enough with horizontal mouse
 * movement, forwarding every mouse X change to CharacterOperateDriving. InitEvent hooks
 * OnCharacterRotate into PlayerInPut one second after start, retrying once a second for up to ten
 * tries. The handler sums input in rotateTotal and schedules DelayDone once the sum passes the
 * threshold. Completion or stop unhooks it and clears the sum.
 */
using UnityEngine;

/// <summary>
/// 角色旋转触发
/// </summary>
public class GuideCharacterRotateTrigger : GuideTrigger
{
    /// <summary>
    /// When true, input is only forwarded and rotation never completes the step.
    /// </summary>
    public bool m_anyRotation = false;
    /// <summary>
    /// Signed threshold on the summed mouse X: a positive value needs the sum to exceed it, a
    /// negative value needs it to fall below it, and zero never completes.
    /// </summary>
    public float direction = 5.0f;
    public float delayDone = 1f;
    /// <summary>
    /// Running sum of mouse X input since the last completion or stop.
    /// </summary>
    public float rotateTotal;
    int count = 0;

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        Invoke("InitEvent", 1f);
    }

    void InitEvent()
    {
        try
        {
            PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            player.m_RoleAttribute.GetComponent<PlayerInPut>().SetMouseXChange(OnCharacterRotate);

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
            rotateTotal = 0;
            PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            player.m_RoleAttribute.GetComponent<PlayerInPut>().DelMouseXChange(OnCharacterRotate);
            // Passes a zero turn to the driver once the handler is unhooked and no more input will
            // come through it.
            player.m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnCharacterTurnX(0);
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
            rotateTotal = 0;
            PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            player.m_RoleAttribute.GetComponent<PlayerInPut>().DelMouseXChange(OnCharacterRotate);
        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }
    }

    void OnCharacterRotate(float input)
    {
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (!m_anyRotation)
        {
            rotateTotal += input;

            // For example, with direction 5 and inputs 2, 2, 2, the sum reaches 6 on the third
            // input and DelayDone is queued for delayDone seconds. Each later input while the sum
            // stays past 5 queues another call, which DelayDone cancels.
            if (direction > 0 && rotateTotal > direction)
            {
                Invoke("DelayDone", delayDone);
            }
            else if (direction < 0 && rotateTotal < direction)
            {
                Invoke("DelayDone", delayDone);
            }

            player.m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnCharacterTurnX(input); 
            }
        else
        {
            player.m_RoleAttribute.GetComponent<CharacterOperateDriving>().OnCharacterTurnX(input);
        }
    }

    void DelayDone()
    {
        CancelInvoke("DelayDone");
        OnGuideStepOk();
    }
}
