/*
 * Base for scene objects bound to a player group. Init stores the group, sets isReady, runs the
 * OnInitOk hook, registers for group destruction and then asks the server for state through
 * GetObjInfoInServer.
 */
using UnityEngine;
using GameProtocol;
using LitJson;
using static StaticData;

public class ScenesNetObj_Base : MonoBehaviour
{
    protected bool isReady = false;
    protected PlayerGroup m_PlayerGroup;

    public void Init(PlayerGroup group, NetworkViewID viewID)
    {
        m_PlayerGroup = group;
        isReady = true;
        OnInitOk();
        SpawnPlayerInGroup.Instance.AddDestroyGroupEvent(OnDestroyPlayerGroup);

        GetObjInfoInServer();
    }

    protected virtual void OnInitOk()
    {
    }

    void OnDestroyPlayerGroup(int groupId)
    {
        // Only the destruction of this object's own group unregisters the handler.
        if (groupId == m_PlayerGroup.m_GroupID)
        {
            SpawnPlayerInGroup.Instance.DecDestroyGroupEvent(OnDestroyPlayerGroup);
        }
    }

    protected virtual void GetObjInfoInServer()
    {

    }
}
