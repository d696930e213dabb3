/*
 * Skill that switches Buff_FelArmor on and off through successive accepted hits: the first hit
 * adds the buff, the next removes it, and so on. keyCnt holds that switch. When stuff is in use,
 * each accepted hit also hurts the target's MP.
 */
#pragma warning disable 114
using UnityEngine;

/// <summary>
/// RS_FelArmor
/// </summary>
public class RS_FelArmor : RS_SkillBase
{
    /// <summary>
    /// Switch state: 0 means the next hit adds the buff, 1 means it removes it. It lives on this
    /// skill, not on the target, so a hit on a different target still flips it.
    /// </summary>
    private int keyCnt;
	public RS_FelArmor()
	{
	}
	// Use this for initialization
	void Awake()
	{
        m_RSID = StaticData.RoleSkills.RS_FelArmor;
        buffcdTime = 0f;
    }
    
    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
            return false;
        if (m_IsUseStuff)
        {
            // The MP hurt scales with the target's current MP. For example, MPCur 200 with
            // m_StuffUp 0.5 passes 100 to OnHurtMP.
            float hurt = target.MPCur * m_StuffUp;
            target.OnHurtMP(hurt, m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Nature, false, false);
        }
        
        if (keyCnt == 0)
        {
            target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_FelArmor, buffcdTime + buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
            keyCnt = 1;
        }
        else
        {
            target.m_BuffControl.DelBuff(StaticData.BuffIDs.Buff_FelArmor);
            keyCnt = 0;
        }
        return true;
    }

    public override void PrintMe()
	{
        MonoBehaviour.print("this is RS_FelArmor");
	}
}
