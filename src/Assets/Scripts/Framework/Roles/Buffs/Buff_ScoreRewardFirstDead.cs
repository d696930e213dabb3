/*
 * Score-reward buff. It only sets its ID and a null effect kind. It sets no duration or contents,
 * and its StartBuff and DelBuff overrides add nothing beyond the base calls.
 */
using UnityEngine;

// 战场积分奖励
public class Buff_ScoreRewardFirstDead  : BuffBase
{

    public Buff_ScoreRewardFirstDead()
    {
    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_ScoreRewardFirstDead;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;


    }

    public override void StartBuff(BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
    {
        base.StartBuff(buffControl, roleAttrib, creater, cdTime, infos);

    }
    public override void DelBuff()
    {
        base.DelBuff();
    }
}
