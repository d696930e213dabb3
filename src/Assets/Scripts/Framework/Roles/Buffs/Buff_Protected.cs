/*
 * Protection buff that prevents being attacked. It has a fixed 6-second duration and a
 * cannot-be-attacked content. Starting the buff calls DoProtectedEffect on m_RoleAttribute.
 */
using UnityEngine;

public class Buff_Protected : BuffBase
{

    public Buff_Protected()
    {

    }

    // Use this for initialization
    void Awake()
    {
        m_BuffID = StaticData.BuffIDs.Buff_Protected;
        m_BuffEffectKind = StaticData.BuffEffectKind.BK_Powerful;

        m_BuffCDTime = m_BuffCDTimeBase = 6f;

        BuffContent_Base mbc_protected = new BuffContent_CannotBeAttack(this);
        m_BuffContentList.Add(mbc_protected);
    }

    /// <summary>
    /// Base setup runs before DoProtectedEffect is called on m_RoleAttribute.
    /// </summary>
    public override void StartBuff(BuffControl buffControl, RoleAttributeBase roleAttrib, RoleAttributeBase creater, float cdTime, params object[] infos)
    {
        base.StartBuff(buffControl, roleAttrib, creater, cdTime, infos);

        m_RoleAttribute.DoProtectedEffect();
    }

    /// <summary>
    /// DoNormalEffect runs after base removal and pairs with DoProtectedEffect in StartBuff.
    /// </summary>
    public override void DelBuff()
    {
        base.DelBuff();

        m_RoleAttribute.DoNormalEffect();
    }
}
