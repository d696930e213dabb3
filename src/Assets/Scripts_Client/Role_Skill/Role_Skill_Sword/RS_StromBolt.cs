/*
 * Confirmed hits add Buff_LimitImpact for 1.5 seconds plus buffTimeAdd by default, and skill
 * damage is routed straight to the target's HP.
 */
using UnityEngine;

/// <summary>
/// 瞬力电弧
/// （1 + Q * R * 0.05） * （1 + 0.15 * X）* （RA.P * RP + 120%目标MP）物理伤害，物理爆炸
/// 
/// 命中目标给减移动速度的debuff，可以驱散：伤害170%rA.P，回血10%rA.P，减速95%。
/// 
/// 描述：主要的加伤技能。根据目前技能结构，与（1-q*0.05）（q是惯性）衰减是相同的。
/// </summary>
public class RS_StromBolt : RS_SkillBase
{
    public RS_StromBolt()
    {
    }

    private void Awake()
    {
        buffcdTime = 1.5f;
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float skillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, skillParam, pieceId))
        {
            return false;
        }
   
        float stuffUp = target.MPCur;
        if (this.m_IsUseStuff)
        {
            stuffUp *= this.m_StuffUp;
        }
        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_LimitImpact, this.buffcdTime + this.buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }

    public override void OnSkillHurt(RoleAttributeBase target, float hurtm, RoleAttributeBase role, StaticData.SkillHitAttribute nature = StaticData.SkillHitAttribute.SHA_Physical, bool isTriggerDead = true, bool isCrist = false)
    {
        // Damage goes directly to OnHurtHP with the same nature, death trigger and critical flags,
        // skipping the base class's OnSkillHurt handling.
        target.OnHurtHP(hurtm, role, nature, isTriggerDead, isCrist);
    }


    public override void PrintMe()
    {
        print("this is RS_StromBolt");  
    }
}
