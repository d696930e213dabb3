/*
 * Battle item effects are defined here: a base class holds one item's effect settings, and each
 * subclass overrides DoBattleItemEffect to apply one kind of effect to a RoleAttributeBase.
 * Depending on the subclass, the effect adds a buff through m_BuffControl, restores HP/MP at once
 * through ResumeHPMP, or casts a skill through m_SkillControl. The effects string is parsed again
 * on every call, and each subclass reads its own comma-separated layout. A value ending in "%"
 * means that percentage of the role's maximum. For the restore effects, a positive effectTime
 * spreads the amount over a buff instead of applying it at once.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Callers fill the properties before calling DoBattleItemEffect, which reads effects and
/// effectTime when the effect is applied.
/// </summary>
public class BattleItemEffect
{
    /// <summary>
    /// The values run from 1 to 11 and are kept as a plain int in effectType rather than as this
    /// enum.
    /// </summary>
    public enum EffectType
    {
        BIE_ET_TRAPCD1 = 1,
        BIE_ET_HPMP = 2,
        BIE_ET_NOUSE = 3,
        BIE_ET_PROTECT = 4,
        BIE_ET_ADDDAMAGE = 5,
        BIE_ET_ADDDEFENCE = 6,
        BIE_ET_RELIVE_PROTECT = 7,
        BIE_ET_ADDBUFF= 8,
        BIE_ET_USESKILL = 9,
        BIE_ET_MP = 10,
        BIE_ET_HP = 11,
    }

    /// <summary>
    /// The values are not consecutive and are kept as a plain int in usedType.
    /// </summary>
    public enum UsedType
    {
        DefaultActiveTrigger = 1,
        InitiactiveTrigger = 2,
        UsedActiveTrigger = 6,
        UseSkillActiveTrigger = 10,
        BeAttackActiveTrigger = 18,
    }

    public int itemID { get; set; }
    public int usedType { get; set; }
    public int effectType { get; set; }
    public float cooldown { get; set; }
    public float effectTime { get; set; }
    /// <summary>
    /// This holds raw text in a layout chosen by each subclass; it is split and parsed on each use
    /// and never cached.
    /// </summary>
    public string effects { get; set; }
    public bool disposable { get; set; }

    /// <summary>
    /// The base version applies nothing and returns false; overrides return true once their effect
    /// is applied.
    /// </summary>
    public virtual bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        return false;
    }
}

public class BattleItemEffect_TrapCooldown : BattleItemEffect
{
    /// <summary>
    /// The effects text is not read here; the buff always gets the fixed value 1.0f and lasts
    /// effectTime.
    /// </summary>
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        roleAttributeBase.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeTrapCDTime, effectTime, roleAttributeBase, 1.0f);
        return true;
    }
}
public class BattleItemEffect_HPMP : BattleItemEffect
{
    /// <summary>
    /// The layout is "hp[,mp]", and each part may end in "%". With "20%,50", m_HPMax 1000 and
    /// effectTime 5, changeHP is 1000*20/100/5 = 40 and changeMP is 50/5 = 10, both handed to a
    /// buff lasting 5. The parts go through int.Parse, so decimals such as "12.5%" throw.
    /// </summary>
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        string[] effectValues = effects.Split(',');
        float changeHP = 0;
        float changeMP = 0;
        // A positive duration divides each amount by effectTime for the buff; zero or a negative
        // duration takes the instant branch below.
        if (effectTime > 0)
        {
            
            if (effectValues[0].EndsWith("%"))
            {
                int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                changeHP = (roleAttributeBase.m_HPMax * changeValue / 100.0f) / effectTime;
            }
            else
            {
                changeHP = int.Parse(effectValues[0]) / effectTime;
            }
            if (effectValues.Length > 1)
            {
                if (effectValues[1].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[1]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f) / effectTime;
                }
                else
                {
                    changeMP = int.Parse(effectValues[1]) / effectTime;
                }
            }
            else
            {
                // With only one part given, that same value is used for MP as well, so "30%"
                // restores 30% of both HP and MP.
                if (effectValues[0].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f) / effectTime;
                }
                else
                {
                    changeMP = int.Parse(effectValues[0]) / effectTime;
                }
            }
            roleAttributeBase.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeHPMPResume, effectTime, roleAttributeBase, changeHP, changeMP);
        }
        else
        {
            // In the instant branch the whole amount, without division, goes straight to
            // ResumeHPMP.
            if (effectValues[0].EndsWith("%"))
            {
                int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                changeHP = (roleAttributeBase.m_HPMax * changeValue / 100.0f);
            }
            else
            {
                changeHP = int.Parse(effectValues[0]);
            }
            if (effectValues.Length > 1)
            {
                if (effectValues[1].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[1]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f);
                }
                else
                {
                    changeMP = int.Parse(effectValues[1]);
                }
            }
            else
            {
                if (effectValues[0].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f);
                }
                else
                {
                    changeMP = int.Parse(effectValues[0]);
                }
            }
            roleAttributeBase.ResumeHPMP(changeHP, changeMP);
        }
        return true;
    }
}
public class BattleItemEffect_HP : BattleItemEffect
{
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        // Only the first comma-separated part is read, so a shared "hp,mp" string also works here;
        // changeMP stays 0.
        string[] effectValues = effects.Split(',');
        float changeHP = 0;
        float changeMP = 0;
        if (effectTime > 0)
        {

            if (effectValues[0].EndsWith("%"))
            {
                int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                changeHP = (roleAttributeBase.m_HPMax * changeValue / 100.0f) / effectTime;
            }
            else
            {
                changeHP = int.Parse(effectValues[0]) / effectTime;
            }

            // This adds a different buff ID from the HP/MP effect, but the argument order is the
            // same, and MP is passed as 0.
            roleAttributeBase.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeHPResume, effectTime, roleAttributeBase, changeHP, changeMP);
        }
        else
        {
            if (effectValues[0].EndsWith("%"))
            {
                int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                changeHP = (roleAttributeBase.m_HPMax * changeValue / 100.0f);
            }
            else
            {
                changeHP = int.Parse(effectValues[0]);
            }
            roleAttributeBase.ResumeHPMP(changeHP, changeMP);
        }
        return true;
    }
}
public class BattleItemEffect_MP : BattleItemEffect
{
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        // MP is taken from the second part when there is one and from the first otherwise, so
        // "hp,mp" and single-value strings both work. For example, with "0,30%", m_MPMax 200 and
        // effectTime 0, changeMP is 60.
        string[] effectValues = effects.Split(',');
        float changeHP = 0;
        float changeMP = 0;
        if (effectTime > 0)
        {

   
            if (effectValues.Length > 1)
            {
                if (effectValues[1].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[1]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f) / effectTime;
                }
                else
                {
                    changeMP = int.Parse(effectValues[1]) / effectTime;
                }
            }
            else
            {
                if (effectValues[0].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f) / effectTime;
                }
                else
                {
                    changeMP = int.Parse(effectValues[0]) / effectTime;
                }
            }
            roleAttributeBase.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_ChangeMPResume, effectTime, roleAttributeBase, changeHP, changeMP);
        }
        else
        {
     
            if (effectValues.Length > 1)
            {
                if (effectValues[1].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[1]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f);
                }
                else
                {
                    changeMP = int.Parse(effectValues[1]);
                }
            }
            else
            {
                if (effectValues[0].EndsWith("%"))
                {
                    int changeValue = int.Parse((effectValues[0]).Replace("%", string.Empty));
                    changeMP = (roleAttributeBase.m_MPMax * changeValue / 100.0f);
                }
                else
                {
                    changeMP = int.Parse(effectValues[0]);
                }
            }
            // changeHP is still 0 here, so only MP changes.
            roleAttributeBase.ResumeHPMP(changeHP, changeMP);
        }
        return true;
    }
}
public class BattleItemEffect_Protected : BattleItemEffect
{
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        // The effects text is ignored, and the buff always receives 0.0f with duration effectTime.
        roleAttributeBase.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Protected, effectTime, roleAttributeBase, 0.0f);
        return true;
    }
}

public class BattleItemEffect_AddDamage : BattleItemEffect
{
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        // Any "%" is removed and the number is divided by 100, so "15%" and "15" both become 0.15.
        // Invariant culture makes "." the decimal separator whatever the device locale.
        float effectValues = float.Parse(effects.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100.0f;
        roleAttributeBase.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Item_AddDamage, effectTime, roleAttributeBase, effectValues);
        return true;
    }
}

public class BattleItemEffect_AddDefence : BattleItemEffect
{
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        float effectValues = float.Parse(effects.Replace("%", string.Empty), CultureInfo.InvariantCulture) / 100.0f;
        roleAttributeBase.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Item_AddDefence, effectTime, roleAttributeBase, effectValues);
        return true;
    }
}

public class BattleItemEffect_AddBuff : BattleItemEffect
{
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        // The layout is "buffID,v1,v2,...". The text must contain a comma, because otherwise
        // IndexOf returns -1 and Substring throws.
        int buffID = int.Parse(effects.Substring(0, effects.IndexOf(',')));
        // A buff ID of zero or below adds nothing and returns false, which is the only false
        // result among the overrides.
        if (buffID > 0)
        {
            // Each value after the first comma is parsed as an invariant-culture float and boxed
            // into an object array for AddBuff. An empty part, such as one from a trailing comma,
            // makes float.Parse throw.
            object[] effectValues = Array.ConvertAll(effects.Substring(effects.IndexOf(',') + 1).Split(','), v => (object)float.Parse(v, CultureInfo.InvariantCulture));
            roleAttributeBase.m_BuffControl.AddBuff((StaticData.BuffIDs)buffID, effectTime, roleAttributeBase, effectValues);
            return true;
        }
        return false;
    }
}

public class BattleItemEffect_UseSkill : BattleItemEffect
{
    public override bool DoBattleItemEffect(RoleAttributeBase roleAttributeBase)
    {
        // The skill ID is the integer before the first comma and is cast to RoleSkills. As with
        // AddBuff, a string without a comma throws here.
        int skillID = int.Parse(effects.Substring(0, effects.IndexOf(',')));
        string[] effectValues = effects.Substring(effects.IndexOf(',') + 1).Split(',');
        // The skill is used through m_SkillControl, and the method returns true whatever
        // UseSkill_C does.
        roleAttributeBase.m_SkillControl.UseSkill_C((StaticData.RoleSkills)skillID);
        return true;
    }
}
