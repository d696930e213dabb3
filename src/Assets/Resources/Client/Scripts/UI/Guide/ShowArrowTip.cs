/*
 * Points the local player's arrow tip at this object while it is enabled and hides the tip on
 * disable. The RoleAttribute is fetched from SpawnPlayerInGroup each time. If the instance, the
 * player info or the attribute is missing, a warning is logged; if m_ArrowTip is missing, the call
 * is skipped without a message. With m_IsInvoke set, showing is delayed by 0.2 seconds.
 */
using UnityEngine;

public class ShowArrowTip : MonoBehaviour
{
    public bool m_IsInvoke = false;
    void OnEnable()
    {
        if (SpawnPlayerInGroup.Instance && null != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() && null != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
        {
            if ( null != ((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip)
            {
                if(m_IsInvoke)
                    Invoke("ShowArrow", 0.2f);
                else
                    ((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip.ShowArrow(true, this.transform);
            }
        }
        else
        { Debug.LogWarning("GetLocalPlayerInfo Error!"); }
    }

    void ShowArrow()
    {
        ((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip.ShowArrow(true, this.transform);
    }

    /// <summary>
    /// Hides the tip at once, using the same lookup chain as OnEnable.
    /// </summary>
    void OnDisable()
    {
        if (SpawnPlayerInGroup.Instance && null != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() && null != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
        {
            if (null != ((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip)
            {
                ((RoleAttribute)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute).m_ArrowTip.ShowArrow(false, this.transform);
            }
        }
        else
        { Debug.LogWarning("GetLocalPlayerInfo Error!"); }
    }

}
