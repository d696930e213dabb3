/*
 * Completes the guide step when the local player's role enters this trigger. While enabled it
 * shows the player's arrow tip pointing at this transform, and hides it when disabled.
 */
using UnityEngine;

public class GuideColliderRoleTrigger : GuideTrigger
{
    void OnTriggerEnter(Collider other)
    {
        RoleAttribute role = other.gameObject.GetComponent<RoleAttribute>();
        // IsMine limits completion to the local player, so other roles passing through do nothing.
        if (role != null && role.IsMine())
        {
            OnGuideStepOk();
        }
    }

    void OnEnable()
    {
        if (SpawnPlayerInGroup.Instance && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute != null)
        {
            // The local role is cast to RoleAttribute to reach m_ArrowTip, so it must be of that
            // type; missing player info only logs a warning.
            if (((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip != null)
            {
                ((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip.ShowArrow(true, transform);
            }
        }
        else
        {
            Debug.LogWarning("GetLocalPlayerInfo Error!");
        }
    }

    void OnDisable()
    {

        if (SpawnPlayerInGroup.Instance && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null && SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute != null)
        {
            if (((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip != null)
            {
                ((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip.ShowArrow(false, transform);
            }
        }
        else
        {
            Debug.LogWarning("GetLocalPlayerInfo Error!");
        }
    }
}
