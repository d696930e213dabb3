/*
 * Shield skill with a 10 s base buff time. Enabling it broadcasts OnEnableSkill to this object and
 * its children. A hit the base accepts adds the EnergyShield buff, with m_StuffUp as strength when
 * material is used and 0 otherwise.
 */
using UnityEngine;

public class RS_EnergyShield : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_EnergyShield;

        buffcdTime = 10.0f;
    }
	
	public override void EnableSkill()
	{
		// GetComponentInChildren returns null when no TargetPos exists, and reading .transform
		// then throws, so a TargetPos is required.
		Transform ParentAttachPoint = GetComponentInChildren<TargetPos>().transform;
		
		// DontRequireReceiver prevents an error when no component handles the message.
		BroadcastMessage("OnEnableSkill",SendMessageOptions.DontRequireReceiver );
		base.EnableSkill();
	}
	
	
    public override bool OnAccontSkillHit( RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId )
    {
		if( false == base.OnAccontSkillHit( target, pp, ppo, rp, pieceskillParam, pieceId ) )
		{
			return false;
		}
        float buffp = 0;

        if (m_IsUseStuff)
        {
            buffp = m_StuffUp;
        }
		// Requires m_BuffControl on the target.
		target.m_BuffControl.AddBuff( StaticData.BuffIDs.Buff_EnergyShield, ( buffcdTime + buffTimeAdd), m_RoleAttribute, new object[]{ buffHurtHP, buffRegain,buffp}); 

		
		return true;
    }

    public override void PrintMe()
    {
        MonoBehaviour.print("this is RS_EnergyShield");
    }
}  
