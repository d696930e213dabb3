/*
 * Scene monster whose pose and controlling player come from the server. The client requests them
 * after Init, and the reply moves the object and enables its MonsterBrain only on the client whose
 * local player is the controller.
 */
using UnityEngine;
using GameProtocol;
using LitJson;
using static StaticData;
using Behave.Runtime;

public class ScenesNetObj_Monster : ScenesNetObj_Base
{
    public PlayerInfo m_RoleAIControl;

    protected override void GetObjInfoInServer()
    {
        try
        {
            Debug.Log("RPC_OnGetSNOMonsterInfo!!!!!!!!");
            ObjectExtend.RPC(this, "RPC_GetSNOMonsterInfo", RPCMode.Server, SpawnPlayerInGroup.Instance.GetLocalPlayer());
        }
        catch
        {
            Debug.LogError("there is no SpawnPlayerInGroup.Instance or the connect is closed!");
        }
    }
    
    [RPC]
    private void RPC_OnGetSNOMonsterInfo(Vector3 pos, Quaternion rot, int player)
    {
        Debug.Log("RPC_OnGetSNOMonsterInfoRPC_OnGetSNOMonsterInfoRPC_OnGetSNOMonsterInfoRPC_OnGetSNOMonsterInfo" + pos + ":" + rot + ":" + player);
        transform.position = pos;
        transform.rotation = rot;
        m_RoleAIControl = SpawnPlayerInGroup.Instance.GetPlayerInfo(player);
        // Other clients leave MonsterBrain in whatever state it already had.
        if (m_RoleAIControl == SpawnPlayerInGroup.Instance.GetLocalPlayerInfo())
        {
            gameObject.GetComponent<MonsterBrain>().enabled = true;
        }
    }
}
