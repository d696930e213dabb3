/*
 * Trigger volume that keeps a local list of the roles inside it and reports the local player's
 * entries and exits to the server together with m_Id. OnEnter and OnExit do the bookkeeping: they
 * subscribe to or unsubscribe from each role's OnRoleDestroyed event and call the OnDoTriggerEnter
 * and OnDoTriggerExit hooks that subclasses override. A destroyed role is handled like an exit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameProtocol;
using LitJson;
using static StaticData;

public class ScenesNetObj_Collider : ScenesNetObj_Base
{
    /// <summary>
    /// Sent with each RPC so the server can tell which object the event concerns.
    /// </summary>
    public int m_Id;

    protected List<RoleInfo> m_RoleEnter = new List<RoleInfo>();

    protected void OnTriggerEnter(Collider collider)
    {
        if (!this.enabled)
        {
            return;
        }

        RoleAttribute role = collider.gameObject.GetComponent<RoleAttribute>();
        if (!role)
        {
            return;
        }

        // Every role is recorded locally; only the reporting below is limited to the local player.
        OnEnter(role.m_Player.objid);
        if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null &&
            role != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
        {
            return;
        }

        // Roles waiting to die are recorded but not reported on entry; the exit path has no such
        // check.
        if (role.GetLifeState() == LifeState.LS_WaitDead)
        {
            return;
        }

        ObjectExtend.RPC(this, "RPC_OnTriggerEnter", RPCMode.Server, m_Id, role.m_Player.objid);
    }

    protected void OnEnter(int roleID)
    {
        RoleInfo role = RoleInfo.GetRoleInfo(roleID);
        // Duplicate entries are ignored, so a role is subscribed to OnRoleDestroyed only once.
        if (role != null && role.m_RoleAttribute != null && !m_RoleEnter.Contains(role))
        {
            lock (m_RoleEnter)
            {
                m_RoleEnter.Add(role);
            }

            role.m_RoleAttribute.OnRoleDestroyed += OnRoleDestroyed;
            OnDoTriggerEnter(role);
        }
    }

    protected void OnTriggerExit(Collider other)
    {
        if (!this.enabled)
        {
            return;
        }
        RoleAttribute role = other.gameObject.GetComponent<RoleAttribute>();
        if (!role)
        {
            return;
        }

        OnExit(role.m_Player.objid);
        if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null &&
            role != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
        {
            return;
        }
        ObjectExtend.RPC(this, "RPC_OnTriggerExit", RPCMode.Server, m_Id, role.m_Player.objid);
    }

    public virtual void OnDoTriggerEnter(RoleInfo role)
    {
    }

    public virtual void OnDoTriggerExit(RoleInfo role)
    {

    }

    protected void OnExit(int roleID)
    {
        RoleInfo role = RoleInfo.GetRoleInfo(roleID);
        if (role != null && role.m_RoleAttribute != null && m_RoleEnter.Contains(role))
        {
            lock (m_RoleEnter)
            {
                m_RoleEnter.Remove(role);
            }

            // Unsubscribing here stops a role that has left and is later destroyed from raising a
            // second exit.
            role.m_RoleAttribute.OnRoleDestroyed -= OnRoleDestroyed;

            OnDoTriggerExit(role);
        }
    }

    public void OnRoleDestroyed(RoleAttributeBase role)
    {
        if (m_RoleEnter.Contains(role.m_Player))
        {
            role.OnRoleDestroyed -= OnRoleDestroyed;
            // The hook runs before removal, so overrides can still see the role in m_RoleEnter.
            OnDoTriggerExit(role.m_Player);
            lock (m_RoleEnter)
            {
                m_RoleEnter.Remove(role.m_Player);
            }
        }
    }
}
