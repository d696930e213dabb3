/*
 * Every frame, calls CannotBeAttack with false in steps 3 and 4 and with true otherwise. It then
 * fires whenever CheckCanUseSkill returns SR_OK.
 */
using UnityEngine;

public class RS_FB_BossShieldCharge : RS_SkillBase
{


    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FB_BossShieldCharge;
    }

    /// <summary>
    /// 根据第3、第4阶段切换是否可被攻击，技能可用时释放。
    /// </summary>
    void Update()
    {
        // The cast requires the owner's attribute to be a MonsterAttribute; any other type throws
        // InvalidCastException.
        if (((MonsterAttribute)m_RoleAttribute).m_StepNow == 3 ||
            ((MonsterAttribute)m_RoleAttribute).m_StepNow == 4)
        {
            m_RoleAttribute.CannotBeAttack(false);
        }
        else
        {
            m_RoleAttribute.CannotBeAttack(true);
        }
        if (CheckCanUseSkill() == GameEnum.SkillReturn.SR_OK)
        {
            FireDown();
        }
    }
    #endregion
}
