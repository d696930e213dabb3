/*
 * Awake sets m_RSID to RS_FB_BossNormalCut, and PrintMe is overridden to do nothing.
 */
using UnityEngine;

public class RS_BossNormalCut : RS_SkillBase
{

    #region 技能Piece
    void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_FB_BossNormalCut;
    }
    #endregion

    #region PrintMe
    public override void PrintMe()
    {
    }
    #endregion
}
