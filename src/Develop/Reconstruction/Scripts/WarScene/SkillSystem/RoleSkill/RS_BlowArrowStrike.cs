/*
 * Role skill that only sets its skill ID on Awake; all other behavior comes from RS_SkillBase.
 */
using UnityEngine;

public class RS_BlowArrowStrike : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_BlowArrowStrike;
    }
    public override void PrintMe()
    {
    }
}
