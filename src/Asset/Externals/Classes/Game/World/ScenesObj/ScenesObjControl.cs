/*
 * Drives a scene object that players trigger by walking into it. Each instance registers itself by
 * id in a static dictionary. A living role entering the trigger makes it send an RPC to the
 * server. The server's state drives visibility: StandBy shows the renderers and CoolDown hides
 * them. After OnNetWorkLoginGroupOk the object waits 0.1 seconds and then asks the server for its
 * current state.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenesObjControl : MonoBehaviour
{
    /// <summary>
    /// Keyed by id; a later instance with the same id replaces the earlier entry.
    /// </summary>
    public static Dictionary<int, ScenesObjControl> list = new Dictionary<int, ScenesObjControl>();
    public int id;
    public float m_ResumeHP = 100;
    public float m_ResumeMP = 100;
    public float m_CDTime = 50;
    StaticData.ScenesEffectObjState m_State;
    public SoundControl m_SoundControl;
    public string objName;
    public string flashText;

    /// <summary>
    /// Set by OnNetWorkLoginGroupOk once the network group login has completed.
    /// </summary>
    bool m_IsReady;

    Dictionary<int, ScenesObjGroup> m_ScenesObjGroup = new Dictionary<int, ScenesObjGroup>();

    void Start()
    {
        if (null == m_SoundControl)
        {
            // Falls back to a SoundControl on the same GameObject when none was assigned in the
            // inspector.
            m_SoundControl = GetComponent<SoundControl>();
        }

        if (!list.ContainsKey(this.id))
        {
            list.Add(this.id, this);
        }
        else
        {
            list[this.id] = this;
        }
    }

    void OnDestory()
    {
        if (!m_IsReady)
        {
            return;
        }
 
        if (m_State == StaticData.ScenesEffectObjState.SOS_CoolDown)
        {
            return;
        }

        RoleAttribute role = collider.gameObject.GetComponent<RoleAttribute>();
        if (!role)
        {
            return;
        }
        // role oj is not mother player ,  return
        if (null != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() && role != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
        {
            return;
        }

        if (role.GetLifeState() == LifeState.LS_WaitDead)
        {
            return;
        }

        this.RPC("RPC_SOC_DoEffect", RPCMode.Server, role.m_Player.objid);
    }

    void OnTriggerEnter(Collider collider)
    {
        // A cooling-down object ignores entries until OnScenesObjCoolDown or OnGetObjState sets it
        // back to standby.
        if (m_State == StaticData.ScenesEffectObjState.SOS_CoolDown)
        {
            return;
        }

        RoleAttribute role = collider.gameObject.GetComponent<RoleAttribute>();
        // Only roles that are alive and for which IsAccountSkillHit is true count.
        if (!role || !role.IsAlive() || !role.IsAccountSkillHit())
        {
            return;
        }

        // Sends this object's id and the entering player's objid to the server; no local state
        // changes here.
        this.RPC("RPC_SOC_DoEffect", RPCMode.Server, id, role.m_Player.objid);
    }

    public void SOC_DoEffect()
    {
        // The state is set first so that any further trigger entries are ignored while the object
        // is hidden.
        this.m_State = StaticData.ScenesEffectObjState.SOS_CoolDown;

        HideObj();

        // Sound plays only when a SoundControl exists and has at least one name, and the
        // GameObject has an audio component; the first name is always used.
        if (m_SoundControl && m_SoundControl.m_SoundNames.Length > 0 && audio != null)
        {
            m_SoundControl.PlaySound(m_SoundControl.m_SoundNames[0]);
        }
    }

    //显示物体及子物体
    void ShowObj()
    {
        if (gameObject.renderer)
        {
            gameObject.renderer.enabled = true;
        }
        
        Renderer[] rs = this.GetComponentsInChildren<Renderer>();
        foreach(Renderer r in rs)
        {
            r.enabled = true;
        }

        // The hint text is shown on every reappearance, but only when the war GUI exists and
        // flashText is set.
        if (warGUIcentre.Instance && !string.IsNullOrEmpty(flashText))
        {
            warGUIcentre.Instance.WarGUISceneHint(flashText);
        }
    }

    //隐藏物体及子物体
    void HideObj()
    {
        if (gameObject.renderer )
        {
            gameObject.renderer.enabled = false;
        }
        
        Renderer[] rs = this.GetComponentsInChildren<Renderer>();

        foreach (Renderer r in rs)
        {
            r.enabled = false;
        }
    }

    public void OnNetWorkLoginGroupOk()
    {        
        // UpdateState runs 0.1 seconds later, while m_IsReady is set at once.
        Invoke("UpdateState", 0.1f);
        m_IsReady = true;        
    }

    public void UpdateState()
    {
        // Any exception from the RPC call is swallowed and logged, so a missing connection does
        // not stop the caller.
        try
        {
            this.RPC("RPC_GetObjState", RPCMode.Server, this.id);
        }
        catch
        {
            Debug.LogError("there is no SpawnPlayerInGroup.Instance or the connect is closed!");
        }
    }

    public void OnGetObjState( int state)
    {
        // States other than StandBy and CoolDown update m_State but leave the visibility
        // unchanged.
        m_State = (StaticData.ScenesEffectObjState)state;
        switch (m_State)
        {
            case StaticData.ScenesEffectObjState.SOS_StandBy:
                {
                    ShowObj();
                }
                break;
            case StaticData.ScenesEffectObjState.SOS_CoolDown:
                {
                    HideObj();
                }
                break;
        }
    }

    public void OnScenesObjCoolDown()
    {
        this.m_State = StaticData.ScenesEffectObjState.SOS_StandBy;
        ShowObj();
    }

    public void OnDestroyPlayerGroup(int groupID )
    {
        // Removing a group id that is not present is a no-op.
        if (m_ScenesObjGroup.ContainsKey(groupID))
        {
            this.m_ScenesObjGroup.Remove(groupID);
        }
    }

}
