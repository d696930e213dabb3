/*
 * Defines an agility buff with a default twenty-second CD time that swaps the target's nickname
 * icon while active. StartBuff shows the BK_Agility icon and DelBuff restores the OpRings icon.
 */
using UnityEngine;

/// <summary>
/// 敏捷(技能攻击力转换攻击力)
/// </summary>
public class Buff_ChangeAgility : BuffBase
{
	public float m_Agility;
	public float m_AgilityPer = 0.1f;

    public Buff_ChangeAgility()
    {

    }

    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_ChangeAgility;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Agility;

        if (m_BuffCDTime == 0)
        {
            m_BuffCDTime = m_BuffCDTimeBase = 20;
        }
    }
    public override void StartBuff(BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
    {
        base.StartBuff(buffControl, roleAttrib, creater, cdTime, infos);

        // 技能增加攻速提示标记
        m_RoleAttribute.m_StaticNickName.ChangeEnEmyIcon((int)m_BuffEffectKind);
    }

    public override void DelBuff()
    {
        base.DelBuff();

        // 技能增加攻速提示标记
        m_RoleAttribute.m_StaticNickName.ChangeEnEmyIcon("OpRings");
    }
}
