/*
 * After each use, resets the monster's m_StepNow to 2 before the base end handling runs.
 */
using UnityEngine;

public class RS_FB_BossShieldToss : RS_SkillBase
{
    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FB_BossShieldToss;
    }

    public override void OnUseSkillEnd()
    {
        ((MonsterAttribute)m_RoleAttribute).m_StepNow = 2;
        base.OnUseSkillEnd();
    }
    #endregion
}
