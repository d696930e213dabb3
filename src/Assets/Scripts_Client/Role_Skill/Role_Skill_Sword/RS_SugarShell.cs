/*
 * Registers its skill id on Awake. For each hit the base class confirms, it adds Buff_SugarShell
 * to the target for buffcdTime plus buffTimeAdd, using the caster's buffHurtHP and buffRegain.
 */
using UnityEngine;

/// <summary>
/// 糖壳术
/// 200%攻击力：Rw_Integrity的破盾物理伤害
/// 
/// 命中目标Buff_SugarShell持续t秒，糖壳受击时反弹一次技能B伤害：B=77.5%*RA.P
/// </summary>
public class RS_SugarShell : RS_SkillBase
{
    public RS_SugarShell()
    {
    }

    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_SugarShell;
    }

    public override bool OnAccontSkillHit(RoleAttributeBase target, float pp, float ppo, float rp, float pieceskillParam, int pieceId)
    {
        if (!base.OnAccontSkillHit(target, pp, ppo, rp, pieceskillParam, pieceId))
        {
            return false;
        }

        target.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_SugarShell, this.buffcdTime + this.buffTimeAdd, m_RoleAttribute, buffHurtHP, buffRegain);
        return true;
    }

    public override void PrintMe()
    {
        print("this is RS_SugarShell");  
    }
}
