/*
 * Pickup that asks the server for its cooldown state once initialised, hides itself while cooling
 * down and reappears when the server ends the cooldown. A touch by the local player's living role
 * is reported to the server. The server's RPC_HPMP_OnDoEffect reply puts the object into cooldown
 * and plays its first sound.
 */
using UnityEngine;
using GameProtocol;
using LitJson;
using static StaticData;

public class ScenesNetObj_HPMP : ScenesNetObj_Base
{
    public float m_ResumeHP = 100.0f;
    public float m_ResumeMP = 100.0f;
    public float m_CDTime = 50.0f;
    private ScenesEffectObjState m_State = ScenesEffectObjState.SOS_StandBy;    
    public SoundControl m_SoundControl;

    void Start()
    {
        // Falls back to a SoundControl on the same GameObject when none is assigned.
        if (null == m_SoundControl)
        {
            m_SoundControl = this.GetComponent<SoundControl>();
        }
    }

    protected override void GetObjInfoInServer()
    {
        try
        {
            ObjectExtend.RPC(this, "RPC_GetObjCDState", RPCMode.Server, SpawnPlayerInGroup.Instance.GetLocalPlayer());
        }
        catch
        {
            Debug.LogError("there is no SpawnPlayerInGroup.Instance or the connect is closed!");
        }
    }
    
	[RPC]
	private void RPC_OnGetObjCDState(int state)
	{
        m_State = (ScenesEffectObjState)state;
		// State values other than StandBy and CoolDown are stored without changing visibility.
		switch (m_State)
		{
		case ScenesEffectObjState.SOS_StandBy:
			ShowObj();
			break;
		case ScenesEffectObjState.SOS_CoolDown:
			HideObj();
			break;

		}
	}

    void ShowObj()
    {
        if (renderer)
        {
            renderer.enabled = true;
        }
        if (collider)
        {
            // HideObj disables the collider too, which stops further trigger events while cooling
            // down.
            collider.enabled = true;
        }
        // GetComponentsInChildren includes this object's own renderer, so it is set again here
        // along with all children.
        var rs = this.GetComponentsInChildren<Renderer>();
        foreach (var r in rs)
        {
            r.enabled = true;
        }
    }

    void HideObj()
    {
        if (renderer)
        {
            renderer.enabled = false;
        }
        if (collider)
        {
            collider.enabled = false;
        }
        var rs = this.GetComponentsInChildren<Renderer>();
        foreach (var r in rs)
        {
            r.enabled = false;
        }
    }

	[RPC]
	private void RPC_OnScenesObjCoolDown()
	{
		ResetState();
	}

	private void ResetState()
    {
        m_State = ScenesEffectObjState.SOS_StandBy;
        ShowObj();
    }

    private void OnTriggerEnter(Collider collider)
    {
        // isReady is set only by Init, so touches before initialisation are ignored.
        if (!isReady)
        {
            return;
        }

		if (m_State == ScenesEffectObjState.SOS_CoolDown)
		{
			return;
		}

        RoleAttribute role = (RoleAttribute)collider.gameObject.GetComponent(typeof(RoleAttribute));
		if (!role)
		{
			return;
		}

        // Only the local player's role reports a touch; when no local player info exists, any role
        // passes.
        if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null && 
            role != SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute)
        {
            return;
        }
        if (role.GetLifeState() == LifeState.LS_WaitDead)
        {
            return;
        }

        ObjectExtend.RPC(this, "RPC_HPMP_DoEffect", RPCMode.Server, role.m_Player.objid);
    }

    [RPC]
    private void RPC_HPMP_DoEffect(int roleID)
    {
		if (m_State == ScenesEffectObjState.SOS_CoolDown)
		{
			return;
		}
    }

    [RPC]
    private void RPC_HPMP_OnDoEffect()
    {
		m_State = ScenesEffectObjState.SOS_CoolDown;
		HideObj();
		// Sound plays only when a SoundControl with at least one name and an audio component are
		// both present.
		if (m_SoundControl && m_SoundControl.m_SoundNames.Length > 0 && audio != null)
		{
			m_SoundControl.PlaySound(m_SoundControl.m_SoundNames[0]);
		}
	}
}
