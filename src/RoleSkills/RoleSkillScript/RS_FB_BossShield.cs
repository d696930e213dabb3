/*
 * Awake sets m_RSID to RS_FB_BossShield; all other behavior comes from RS_SkillBase.
 */
using UnityEngine;

public class RS_FB_BossShield : RS_SkillBase
{


    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FB_BossShield;
    } 
    #endregion

}
