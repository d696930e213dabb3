/*
 * Awake sets m_RSID to RS_NormalCut, and PrintMe is overridden to do nothing.
 */
using UnityEngine;

public class RS_NormalCut : RS_SkillBase
{

    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_NormalCut;
    }
    #endregion

    #region PrintMe
    public override void PrintMe()
    {
    }
    #endregion
}
