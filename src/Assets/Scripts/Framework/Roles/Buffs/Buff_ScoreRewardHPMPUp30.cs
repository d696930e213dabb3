/*
 * Score-reward buff. It registers itself with warGUIBuffControl under the player's camp when
 * started and removes that registration when deleted.
 */
using UnityEngine;

// 战场积分奖励
public class Buff_ScoreRewardHPMPUp30 : BuffBase
{

    public Buff_ScoreRewardHPMPUp30()
    {
    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_ScoreRewardHPMPUp30;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Null;
    }


    public override void StartBuff(BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
    {
        base.StartBuff(buffControl, roleAttrib, creater, cdTime, infos);
        warGUIBuffControl.Instance.SetCampBuff(roleAttrib.m_Player.m_Camp, this);
    }

    public override void DelBuff()
    {
        base.DelBuff();
        // DeleteCampBuff receives only the buff ID cast to int, not the camp used when
        // registering.
        warGUIBuffControl.Instance.DeleteCampBuff((int)m_BuffID);
    }
}
