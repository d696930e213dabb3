/*
 * Tracks which roles are inside this object's trigger volume and reports enter and exit events to
 * the server. Each physics callback first updates the local m_RoleEnter list by calling the [RPC]
 * method directly. It then sends that same method to the server as an RPC. Every role that is
 * added is watched through its OnRoleDestroyed event, so a destroyed role leaves the list as if it
 * had exited. Subclasses react through the OnDoTriggerEnter and OnDoTriggerExit hooks. Scene
 * object groups are kept by group ID and are torn down when the spawner reports that their player
 * group was destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Behave.Runtime;
using GameProtocol;
using static StaticData;

public class ScenesNetObjBase : MonoBehaviour
{
    /// <summary>
    /// Keyed by player group ID; OnDestroyPlayerGroup calls GroupDestroyed on the entry and then
    /// drops it, ignoring unknown IDs.
    /// </summary>
    protected Dictionary<int, ScenesObjGroupBase> m_ScenesObjGroup = new Dictionary<int, ScenesObjGroupBase>();
    /// <summary>
    /// Roles currently inside the trigger; a role appears at most once because every add path
    /// checks Contains first.
    /// </summary>
    protected List<RoleInfo> m_RoleEnter = new List<RoleInfo>();

    public Dictionary<ScenesNetObj_ResourcePoint, int> m_ResourcePointDic = new Dictionary<ScenesNetObj_ResourcePoint, int>();

    protected virtual void Start()
    {
        // Subscription is deferred to a coroutine because it must wait until the spawner singleton
        // exists.
        StartCoroutine(CheckAddDestroyGroup());
    }

    IEnumerator CheckAddDestroyGroup()
    {
        // Polls once per second with no timeout.
        while (null == SpawnPlayerInGroup.Instance)
        {
            yield return new WaitForSeconds(1.0f);
        }

        try
        {
            SpawnPlayerInGroup.Instance.OnDestroyGroupEvent += OnDestroyPlayerGroup;
        }
        catch
        {
            Debug.LogError("there is no SpawnPlayerInGroup.Instance!");
        }

    }

    protected void OnTriggerEnter(Collider collider)
    {
		if (!this.enabled)
		{
			return;
		}
		RoleAttribute role = (RoleAttribute)collider.gameObject.GetComponent<RoleAttribute>();
		if (!role)
		{
			return;
		}

        // Runs locally for every role that enters, not only the local player, so this peer's list
        // stays complete.
        RPC_OnTriggerEnter( role.m_Player.objid );

        // Only the local player's own role reports to the server; when there is no local player
        // info yet, every role passes this check.
        if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null &&
            role != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
		{
			return;
		}
		if (role.GetLifeState() == LifeState.LS_WaitDead)
		{
			return;
		}

        Debug.Log("RPC_OnTriggerEnter clt!");
		ObjectExtend.RPC(this, "RPC_OnTriggerEnter", RPCMode.Server, role.m_Player.objid);
    }

	[RPC]
	protected void RPC_OnTriggerEnter(int roleID)
	{
        RoleInfo role = RoleInfo.GetRoleInfo(roleID);
        // Unknown IDs and roles without an attribute are ignored, and a second call for the same
        // role is a no-op.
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
		RoleAttribute role = (RoleAttribute)other.gameObject.GetComponent<RoleAttribute>();
		if (!role)
		{
			return;
		}

        // Unlike the enter path, exits are reported to the server for any role, skipping only
        // those waiting to die.
        RPC_OnTriggerExit(role.m_Player.objid);

		if (role.GetLifeState() == LifeState.LS_WaitDead)
		{
			return;
		}

		ObjectExtend.RPC(this, "RPC_OnTriggerExit", RPCMode.Server, role.m_Player.objid);
    }

	public virtual void OnDoTriggerEnter(RoleInfo role)
	{
	}

	public virtual void OnDoTriggerExit(RoleInfo role)
	{
	}
	
	[RPC]
	protected void RPC_OnTriggerExit(int roleID)
	{
        RoleInfo role = RoleInfo.GetRoleInfo(roleID);
        if (role != null && role.m_RoleAttribute != null && m_RoleEnter.Contains(role))
		{
			lock (m_RoleEnter)
            {
                m_RoleEnter.Remove(role);
			}
			OnDoTriggerExit(role);
		}
    }

    public void OnRoleDestroyed(RoleAttributeBase role)
    {
        if (m_RoleEnter.Contains(role.m_Player))
        {
			// The hook runs before removal, so an override still finds the role in m_RoleEnter.
			OnDoTriggerExit(role.m_Player);
            lock (m_RoleEnter)
            {
                m_RoleEnter.Remove(role.m_Player);
            } 
        }
    }

	public void OnDestroyPlayerGroup(int groupID)
	{
		if (m_ScenesObjGroup.ContainsKey(groupID))
		{
			m_ScenesObjGroup[groupID].GroupDestroyed();
			m_ScenesObjGroup.Remove(groupID);
		}
	}
	
	public virtual void UpdateObjInfo(ScenesObjGroupBase scenesObj, float progress, PlayerCamp.playerCamp camp)
	{

	}
}
