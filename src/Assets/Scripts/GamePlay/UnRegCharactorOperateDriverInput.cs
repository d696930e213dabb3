/*
 * Detaches the local player's CharacterOperateDriving input callbacks in UnReg and, in OnDisable,
 * reattaches them only if that detach succeeded. UnReg retries every 0.1 seconds while there is no
 * local player role, giving up with a log on its 50th failed attempt.
 */
using UnityEngine;

public class UnRegCharactorOperateDriverInput : MonoBehaviour {
    private int count = 0;
    private bool unReg;
	void OnEnable () {
	}

    private void UnReg()
    {
        PlayerInfo localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (localPlayer != null && localPlayer.m_RoleAttribute != null)
        {
            CharacterOperateDriving co = localPlayer.m_RoleAttribute.GetComponent<CharacterOperateDriving>();
            if (co)
            {
                co.DelInputCallBack();
                co.m_RegCallBack = true;
                unReg = true;
            }
        }
        else
        {
            count++;
            // count is never reset, so the 50-attempt limit, about five seconds of retries, covers
            // the component's whole lifetime.
            if (count < 50)
            {
                Invoke("UnReg", 0.1f);
            }
            else
            {
                Debug.Log("no local player!");
            }
        }
        
    }

    void OnDisable()
    {
        // Any exception while restoring, such as a missing CharacterOperateDriving, is only
        // logged.
        try
        {
            if (unReg)
            {
                PlayerInfo localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();

                if (localPlayer != null && localPlayer.m_RoleAttribute != null)
                {
                    localPlayer.m_RoleAttribute.GetComponent<CharacterOperateDriving>().m_RegCallBack = true;
                    localPlayer.m_RoleAttribute.GetComponent<CharacterOperateDriving>().SetInputCallBack();
                }
            }
        }
        catch
        {
            Debug.Log("no local player!");
        }
    }
}
