/*
 * Role skill that only sets its skill ID on Awake; all other behavior comes from RS_SkillBase.
 */
using UnityEngine;

public class RS_BurningRays : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_BurningRays;
    }
    public override void PrintMe()
    {
    }
}
