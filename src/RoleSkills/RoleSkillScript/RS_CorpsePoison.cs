/*
 * Awake sets m_RSID to RS_CorpsePoison; all other behavior comes from RS_SkillBase.
 */
using UnityEngine;

public class RS_CorpsePoison : RS_SkillBase
{
    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_CorpsePoison;
    } 
    #endregion
}
