/*
 * Skill that, on each accepted hit, has a coin-flip chance to lock the target with Buff_LockTime
 * for a fixed 5 s. On success it also gives the caster Buff_ChangeAS for buffcdTime + buffTimeAdd.
 * Its hurt step applies damage to the target's HP.
 */
#pragma warning disable 114
using UnityEngine;
using System;

/// <summary>
/// RS_LockTime
/// </summary>
public class RS_LockTime : RS_SkillBase
{   
	public RS_LockTime()
	{
	}

	// Use this for initialization
	void Awake()
    {
        
    }
    
    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;
        float hurt = target.MPCur;
        if (m_IsUseStuff)
        {
            hurt *= m_StuffUp;
        }
        
        // Integer Random.Range excludes its maximum, so num is 0 or 1. The >= 0.5 test passes only
        // for 1, which is about half of accepted hits.
        int num = UnityEngine.Random.Range(0, 2);
        if (num >= 0.5)
        {
            target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_LockTime, 5.0f, m_RoleAttribute, buffHurtHP, buffRegain);
            // The second buff goes on the caster, not the target.
            m_RoleAttribute.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeAS, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        }
        return true;
    }
    
    public override void PrintMe()
    {
        print("this is RS_LockTime");
    }
    
    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature, bool isTriggerDead, bool isCrist)
    {
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }
}
