/*
 * Role skill that only sets its skill ID on Awake; all other behavior comes from RS_SkillBase.
 */
using UnityEngine;


//残废击 （原名称击倒射击）

public class RS_CripplingShot : RS_SkillBase
{
    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_CripplingShot;
    }

    public override void PrintMe()
    {
    }
}
