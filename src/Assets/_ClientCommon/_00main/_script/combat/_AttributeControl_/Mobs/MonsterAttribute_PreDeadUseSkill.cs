/*
 * Fires m_SkillDeadToUse, when set, as HP runs out, before the normal death handling.
 */
using UnityEngine;

public class MonsterAttribute_PreDeadUseSkill : MonsterAttribute
{
    public RS_SkillBase m_SkillDeadToUse;

    public override void OnHPEmpty(RoleAttributeBase role)
    {
        if ((bool)m_SkillDeadToUse)
        {
            m_SkillDeadToUse.FireDown();
        }
        base.OnHPEmpty(role);
    }
}
