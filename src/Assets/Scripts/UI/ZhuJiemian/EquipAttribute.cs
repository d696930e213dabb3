/*
 * Shows the hero's stats and the player's two currencies. With a null equipment list, FlushInfo
 * writes the stats from the hero's equipped items plus level bases and clears the change labels.
 * With a list, it works out the stats that list would give and shows the signed difference from
 * the values already on screen. Compare mode therefore needs an earlier null call to have filled
 * the stat labels with numbers, and percent stats need their trailing '%'. OnEnableIt also pulls
 * the currencies directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EquipAttribute : UWindowNode
{
    public UILabel hp;
    public UILabel hpChange;
    public UILabel mp;
    public UILabel mpChange;
    public UILabel attack;
    public UILabel attackChange;
    public UILabel defence;
    public UILabel defenceChange;
    public UILabel magicAttack;
    public UILabel magicAttackChange;
    public UILabel magicDefence;
    public UILabel magicDefenceChange;
    public UILabel critRate;
    public UILabel critRateChange;
    public UILabel speed;
    public UILabel speedChange;
    public UILabel rmb;
    public UILabel money;
    /// <summary>
    /// Colour for positive differences; subColor marks negative ones.
    /// </summary>
    Color addColor = new Color(140f / 255, 225f / 255, 47f / 255);
    Color subColor = new Color(1, 0.2f, 0);

    public override void OnAwake()
    {
       
    }

    public override void OnEnableIt()
    {
        // Reads MONEY and COIN_RMB whenever the window is enabled, not only on FLUSH_RESOURCE.
        FlushResource(UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY), UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB));
    }

    public override void OnDisableIt()
    {
    }

    /// <summary>
    /// Takes money first and rmb second, the order OnEnableIt passes MONEY and COIN_RMB.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_RESOURCE)]
    void FlushResource(int money, int rmb)
    {
        this.money.text = money.ToString();
        this.rmb.text = rmb.ToString();
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE)]
    void FlushInfo(StaticData.RoleAct hero, List<AvatarEquipItem> equips)
    {
        // Equipment stats are added to the per-level bases from HeroAttrHelper.
        float totalHp = 0, totalMp = 0, totalAttack = 0, totalDef = 0, totalMDef = 0, totalMAttack = 0, totalCRI = 0;
        int level = UserDataHelper.GetPrivateUserData().roleLevel;
        // The base attributes are looked up by the hero enum's integer value.
        HeroAttrDefault defaultAttr = HeroAttrHelper.GetHeroAttr((int)hero);
        // Speed shows only the base attack speed, with two decimals.
        speed.text = defaultAttr.attackSpd.ToString("f2");
        if (equips == null)
        {
            List<AvatarEquipItem> equipR = AvatorItemHelper.GetAvatorEquip(hero, true);
            bool isNone = equipR.Count == 0;
            // With no equipment the loop runs once with its body skipped, so the totals stay 0 and
            // only the bases show.
            for (int i = 0, j = isNone ? 1 : equipR.Count; i < j; i++)
            {
                if (!isNone)
                {
                    PropItem item = PropItemHelper.GetGamePropItem(equipR[i].propId);
                    totalHp += item.hp;
                    totalMp += item.mp;
                    totalAttack += item.Attack;
                    totalDef += item.Drwm;
                    totalMAttack += item.SkillDg;
                    totalMDef += item.MagicDr;
                    totalCRI += item.CRI;
                }
            }
            hp.text = toRound(totalHp + defaultAttr.GetHPBase(level)).ToString();
            mp.text = toRound(totalMp + defaultAttr.GetMPBase(level)).ToString();
            attack.text = toRound(totalAttack + defaultAttr.GetPDBase(level)).ToString();
            // Defence, magic defence and crit rate are fractions: toRound with is100 scales them
            // by 100, and the label gets a '%'.
            defence.text = toRound(totalDef + defaultAttr.GetPRBase(level),true) + "%";
            magicAttack.text = toRound(totalMAttack + defaultAttr.GetMDBase(level)).ToString();
            magicDefence.text = toRound(totalMDef + defaultAttr.GetMRBase(level),true) + "%";
            critRate.text = toRound(totalCRI + defaultAttr.GetCriRateBase(level),true) + "%";

            hpChange.text = string.Empty;
            mpChange.text = string.Empty;
            attackChange.text = string.Empty;
            defenceChange.text = string.Empty;
            magicAttackChange.text = string.Empty;
            magicDefenceChange.text = string.Empty;
            critRateChange.text = string.Empty;
            speedChange.text = string.Empty;
        }
        else
        {
            // Compare mode sums the given list instead of the equipped items, using the same
            // per-stat fields.
            for (int i = 0, j = equips.Count; i < j; i++)
            {
                PropItem item = PropItemHelper.GetGamePropItem(equips[i].propId);
                totalHp += item.hp;
                totalMp += item.mp;
                totalAttack += item.Attack;
                totalDef += item.Drwm;
                totalMAttack += item.SkillDg;
                totalMDef += item.MagicDr;
                totalCRI += item.CRI;
            }
            // Each total is rounded the same way the null branch rounds what it displays.
            totalHp = toRound(totalHp + defaultAttr.GetHPBase(level));
            totalMp = toRound(totalMp + defaultAttr.GetMPBase(level));
            totalAttack = toRound(totalAttack + defaultAttr.GetPDBase(level));
            totalMAttack = toRound(totalMAttack + defaultAttr.GetMDBase(level));
            totalDef = toRound(totalDef + defaultAttr.GetPRBase(level),true);
            totalMDef = toRound(totalMDef + defaultAttr.GetMRBase(level),true);
            totalCRI = toRound(totalCRI + defaultAttr.GetCriRateBase(level),true);

            // Difference = new value minus the number now on screen; e.g. hp label '1200' and a
            // new total of 1350 give '+150' in addColor.
            totalHp -= float.Parse(hp.text);
            totalMp -= float.Parse(mp.text);
            totalAttack -= float.Parse(attack.text);
            // Percent labels drop their last character, the '%', before parsing.
            totalDef -= float.Parse(defence.text.Substring(0, defence.text.Length - 1));
            totalMAttack -= float.Parse(magicAttack.text);
            totalMDef -= float.Parse(magicDefence.text.Substring(0, magicDefence.text.Length - 1));
            totalCRI -= float.Parse(critRate.text.Substring(0, critRate.text.Length - 1));

            // Rounding again turns tiny float leftovers from the subtraction into 0, so an
            // unchanged stat reads exactly 0 and its label is cleared.
            totalHp = toRound(totalHp);
            totalMp = toRound(totalMp);
            totalAttack = toRound(totalAttack);
            totalMAttack = toRound(totalMAttack);
            totalDef = toRound(totalDef);
            totalMDef = toRound(totalMDef);
            totalCRI = toRound(totalCRI);

            // A zero difference clears the label; a positive one gets '+' and addColor, and a
            // negative one keeps its minus sign and gets subColor.
            if (totalHp != 0)
            {
                hpChange.text = ((totalHp > 0 ? "+" : string.Empty) + totalHp.ToString());
                hpChange.color = totalHp > 0 ? addColor : subColor;
            }
            else
            {
                hpChange.text = string.Empty;
            }
            if (totalMp != 0)
            {
                mpChange.text = ((totalMp > 0 ? "+" : string.Empty) + totalMp.ToString());
                mpChange.color = totalMp > 0 ? addColor : subColor;
            }
            else
            {
                mpChange.text = string.Empty;
            }
            if (totalAttack != 0)
            {
                attackChange.text = ((totalAttack > 0 ? "+" : string.Empty) + totalAttack.ToString());
                attackChange.color = totalAttack > 0 ? addColor : subColor;
            }
            else
            {
                attackChange.text = string.Empty;
            }
            if (totalDef != 0)
            {
                defenceChange.text = ((totalDef > 0 ? "+" : string.Empty) + totalDef.ToString() + "%");
                defenceChange.color = totalDef > 0 ? addColor : subColor;
            }
            else
            {
                defenceChange.text = string.Empty;
            }
            if (totalMAttack != 0)
            {
                magicAttackChange.text = ((totalMAttack > 0 ? "+" : string.Empty) + totalMAttack.ToString());
                magicAttackChange.color = totalMAttack > 0 ? addColor : subColor;
            }
            else
            {
                magicAttackChange.text = string.Empty;
            }
            if (totalMDef != 0)
            {
                magicDefenceChange.text = ((totalMDef > 0 ? "+" : string.Empty) + totalMDef.ToString() + "%");
                magicDefenceChange.color = totalMDef > 0 ? addColor : subColor;
            }
            else
            {
                magicDefenceChange.text = string.Empty;
            }
            if (totalCRI != 0)
            {
                critRateChange.text = ((totalCRI > 0 ? "+" : string.Empty) + totalCRI.ToString() + "%");
                critRateChange.color = totalCRI > 0 ? addColor : subColor;
            }
            else
            {
                critRateChange.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Returns 0 for 0 and whole values unchanged; other values are rounded to one decimal. With
    /// is100 the value is first scaled by 100. E.g. 12.34 → 12.3, 0.125 with is100 → 12.5, and 1
    /// with is100 → 100.
    /// </summary>
    float toRound(float f,bool is100 = false)
    {
        if (f == 0)
        {
            return 0;
        }
        if (is100)
        {
            return f - (int)f != 0 ? (float)Math.Round(f * 100, 1) : f * 100;
        }
        return f - (int)f != 0 ? (float)Math.Round(f, 1) : f;
    }
}
