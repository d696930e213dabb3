/*
 * Awake sets m_RSID to RS_Slam; all other behavior comes from RS_SkillBase.
 */
using UnityEngine;

public class RS_Slam : RS_SkillBase
{
    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_Slam;
    }
    #endregion
}
