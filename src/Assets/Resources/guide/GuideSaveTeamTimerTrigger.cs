/*
 * Timed guide step that, when started, plays an optional animation and spawns an optional award
 * effect under this object, then completes itself after m_InvokeTime seconds. On completion it
 * removes the effect and, if the role at index roleId is waiting to die, revives it through the
 * local player's attribute before the base completion runs.
 */
using UnityEngine;

public class GuideSaveTeamTimerTrigger : GuideTrigger
{
    public int roleId;

    /// <summary>
    /// The time to wait before invoke OnGuideStepOk.
    /// </summary>
    public float m_InvokeTime = 1f;

    /// <summary>
    /// The ani object.
    /// </summary>
    public Animation aniObj;

    /// <summary>
    /// The award effect.
    /// </summary>
    public GameObject awardEffect;

    GameObject awardEffectIns = null;

    public override void StartTrigger(GuideModel model = null)
    {
        // Cancelling first means a restart resets the countdown instead of queueing a second
        // completion.
        CancelInvoke("OnGuideStepOk");
        if (aniObj)
            aniObj.animation.Play();
        if (awardEffect)
		{
			awardEffectIns = Instantiate(awardEffect, transform.position, transform.rotation) as GameObject;
			awardEffectIns.transform.parent = transform;
			//脚本绑定的预置bug
			awardEffectIns.transform.localScale = Vector3.one;
		}
        base.StartTrigger(model);
        Invoke("OnGuideStepOk", m_InvokeTime);
    }

    /// <summary>
    /// Call from animation
    /// </summary>
    public void StartGuide()
    {
        StartTrigger(null);
    }

    public override void OnGuideStepOk()
    {
        if (awardEffectIns != null)
            Destroy(awardEffectIns);
        RoleAttribute role = SpawnPlayerInGroup.Instance.m_PlayerInfo[roleId].m_RoleAttribute as RoleAttribute;
        if (role.m_LifeState == LifeState.LS_WaitDead)
            role.GoLive(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute);
        base.OnGuideStepOk();
    }
}
