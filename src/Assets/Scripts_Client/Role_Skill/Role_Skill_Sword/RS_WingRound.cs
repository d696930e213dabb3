/*
 * Sets the RS_WingRound skill id on Awake and otherwise keeps base skill behaviour.
 */
using UnityEngine;

/// <summary>
/// 侧身主控类
/// </summary>
public class RS_WingRound : RS_SkillBase
{
    public RS_WingRound()
    {
    }

    private void Awake()
    {
        m_RSID = StaticData.RoleSkills.RS_WingRound;
    }

    public override void PrintMe()
    {
        print("this is RS_WingRound");  
    }

}
