/*
 * Represents a trap with per-level effect, rate and cost arrays and a current enhancement level,
 * strongLvl, that starts at 1. The Cur* accessors, TrapEffectValue and the cost getters all read
 * array slot (strongLvl - 1) % 3, so the slot repeats every three levels. The last element of
 * trapLev caps strongLvl. TrapEffectValue fills placeholders in trapDesc from the same arrays, and
 * Sort and CompareTo order traps by trapId.
 */
using System;

//陷阱物品类
public class TrapItem : AbsPacketItem, IComparable, ICloneable
{
    public const int trapModeCount = 3; //陷阱等级数 ：1级 和第一次进阶主数据

    public TrapItem()
    {
        // Starting at 1 makes the first slot index (1 - 1) % 3 = 0.
        strongLvl = 1;
    }

    /// <summary>
    /// trap ID
    /// 资源 14XX YY
    /// XX 陷阱 类型
    /// YY 等阶 
    /// </summary>
    public int trapId
    {
        get;
        set;
    }

    /// <summary>
    /// 陷阱名
    /// </summary>
    public string trapName
    {
        get;
        set;
    }
    public string trapIconName
    {
        get;
        set;
    }

    /// <summary>
    /// 陷阱 强化 等级限制，对应 玩家 等级
    /// </summary>
    public int[] trapLev
    {
        get;
        set;
    }
    /// <summary>
    /// 陷阱第1个效果（传送空置）   //did洗入CD , 墨尔为 首次东风倍率 oInt对应HP倍率 CD字段为恢复至百分之？POEL为 护盾最大值倍率
    /// </summary>
    public float[] trapCDTime
    {
        get;
        set;
    }
    /// <summary>
    /// 陷阱描述
    /// " = 战士 =\n朝向角色前方的封印之门  一定时间后，会将角色官风 的最大攻击目标吸引到此陷阱的位置\n = 术士 =\n在角色官风的为置放置一个小型黑洞，黑洞持续伤害一定的目标伤员次数黑洞受到所有伤害\n = 刺客 =\n角色 移动至指定的地  二击后，屏幕作为选色特征自目标移动到仓位"
    /// </summary>
    public string trapDesc
    {
        get;
        set;
    }

    public string getTrapDesc
    {
        get;
        set;
    }

    // 陷阱详细属性数值
    /// <summary>
    /// 不通陷阱 传送／吸引／俯冲     1=伤害 ／护盾是 护盾制定血量百分比
    /// </summary>
    public string effect1Title
    {
        get;
        set;
    }
    public float[] trapEffect1
    {
        get;
        set;
    }
    /// <summary>
    /// 倍率 /buffer加成
    /// </summary>
    public float[] effect1Rate
    {
        get;
        set;
    }

    public string effect2Title
    {
        get;
        set;
    }
    //   表1-2  陷阱详细属性数值        
    public float[] trapEffect2
    {
        get;
        set;
    }
    public float[] effect2Rate
    {
        get;
        set;
    }

    public string effect3Title
    {
        get;
        set;
    }
    //   表1-2  陷阱详细属性数值        
    public float[] trapEffect3
    {
        get;
        set;
    }
    public float[] effect3Rate
    {
        get;
        set;
    }




    /// <summary>
    /// 陷阱结晶获取值
    /// </summary>
    public int crystalValue
    {
        get;
        set;
    }
    //	强化所需  单位  万
    public int[] gold
    {
        get;
        set;
    }
    //	强化所需  墨晶 数
    public int[] mojin
    {
        get;
        set;
    }

    /// <summary>
    /// 当前技能等级
    /// </summary>
    public int strongLvl
    {
        get;
        set;
    }

    /// <summary>
    /// 该级技能对应的下一级 技能id
    /// </summary>
    public int nextLvlId
    {
        get;
        set;
    }
    //物品类型＝［0,1,2］
    public int trapType
    {
        get;
        set;
    }


    /// <summary>
    /// 当前陷阱效果1
    /// </summary>
    /// <returns></returns>
    public float CurTrapEffect1()
    {
        // Returns the slot for the current level only when strongLvl is within the cap and the
        // array is long enough; otherwise it returns 0. For strongLvl 4 the slot is (4 - 1) % 3 =
        // 0, so level 4 reads the same slot as level 1.
        if (strongLvl <= GetTrapItemCurMaxLv() && trapEffect1 != null && trapEffect1.Length >= ((strongLvl - 1) % 3) + 1)
        {
            return trapEffect1[(strongLvl - 1) % 3];
        }
        return 0f;
    }
    /// <summary>
    /// 当前陷阱效果2
    /// </summary>
    /// <returns></returns>
    public float CurTrapEffect2()
    {
        // Same guard and slot rule as CurTrapEffect1, applied to the second effect array.
        if (strongLvl <= GetTrapItemCurMaxLv() && trapEffect2 != null && trapEffect2.Length >= ((strongLvl - 1) % 3) + 1)
        {
            return trapEffect2[(strongLvl - 1) % 3];
        }
        return 0f;
    }

    public float CurTrapEffect3()
    {
        if (strongLvl <= GetTrapItemCurMaxLv() && trapEffect3 != null && trapEffect3.Length >= ((strongLvl - 1) % 3) + 1)
        {
            return trapEffect3[(strongLvl - 1) % 3];
        }
        return 0f;
    }


    /// <summary>
    /// 当前陷阱效果比率１
    /// </summary>
    /// <returns></returns>
    public float CurTrapEffectRate1()
    {
        // Rates use the same guard and slot rule as the effects.
        if (strongLvl <= GetTrapItemCurMaxLv() && effect1Rate != null && effect1Rate.Length >= ((strongLvl - 1) % 3) + 1)
        {
            return effect1Rate[(strongLvl - 1) % 3];
        }
        return 0f;
    }
    /// <summary>
    /// 当前陷阱效果比率2
    /// </summary>
    /// <returns></returns>
    public float CurTrapEffectRate2()
    {
        if (strongLvl <= GetTrapItemCurMaxLv() && effect2Rate != null && effect2Rate.Length >= ((strongLvl - 1) % 3) + 1)
        {
            return effect2Rate[(strongLvl - 1) % 3];
        }
        return 0f;
    }

    public float CurTrapEffectRate3()
    {
        if (strongLvl <= GetTrapItemCurMaxLv() && effect3Rate != null && effect3Rate.Length >= ((strongLvl - 1) % 3) + 1)
        {
            return effect3Rate[(strongLvl - 1) % 3];
        }
        return 0f;
    }



    /// <summary>
    /// 是否当前字附加陷阱的 强化满等级
    /// </summary>
    /// <returns></returns>
    public bool IsCurMaxLv()
    {
        // True once strongLvl has reached or passed the last value in trapLev.
        return strongLvl >= GetTrapItemCurMaxLv();
    }

    /// <summary>
    /// 陷阱强化 满等级时不进行 等级提升
    /// </summary>
    public void UpgradeTrapLv(int addlv = 1)
    {
        // The level is raised by addlv and then clamped to the cap, so strongLvl 2 with a cap of 3
        // and addlv 5 ends at 3; a negative addlv lowers it with no lower bound.
        strongLvl = strongLvl + addlv;
        if (strongLvl > GetTrapItemCurMaxLv())
        {
            strongLvl = GetTrapItemCurMaxLv();
        }
    }


    public static int Sort(TrapItem trap1, TrapItem trap2)
    {
        // The sign of the trapId difference gives ascending trapId order when this is used as a
        // Comparison.
        return (trap1.trapId - trap2.trapId);
    }

    #region 显示陷阱描述
    /// <summary>
    /// 显示陷阱描述
    /// </summary>
    /// <param name="maxLv">陷阱当前属性 是该陷阱的 1级效果（false)，还是 满级效果（true)</param>
    /// <returns></returns>
    public string TrapEffectValue(bool maxLv = false)
    {
        string str = trapDesc;
        float value = 0f;
        if (trapEffect1 != null)
        {
            // With maxLv the last element is used, otherwise the current slot; there is no length
            // guard here, so each non-null array needs enough entries for that index.
            value = trapEffect1[maxLv ? (trapEffect1.Length - 1) : (strongLvl - 1) % 3];
            // "%aN" gets the raw value and "%cN" gets the value times 100 with a percent sign, so
            // 0.25 shows as "25%"; the rate arrays fill "%bN" and "%dN" the same way.
            str = str.Replace("%a1", value.ToString());
            str = str.Replace("%c1", (value * 100f).ToString() + "%");
        }

        if (trapEffect2 != null)
        {
            value = trapEffect2[maxLv ? (trapEffect2.Length - 1) : (strongLvl - 1) % 3];
            str = str.Replace("%a2", value.ToString());
            str = str.Replace("%c2", (value * 100f).ToString() + "%");
        }

        if (trapEffect3 != null)
        {
            value = trapEffect3[maxLv ? (trapEffect3.Length - 1) : (strongLvl - 1) % 3];
            str = str.Replace("%a3", value.ToString());
            str = str.Replace("%c3", (value * 100f).ToString() + "%");
        }

        if (effect1Rate != null)
        {
            value = effect1Rate[maxLv ? (effect1Rate.Length - 1) : (strongLvl - 1) % 3];
            str = str.Replace("%b1", value.ToString());
            str = str.Replace("%d1", (value * 100f).ToString() + "%");
        }

        if (effect2Rate != null)
        {
            value = effect2Rate[maxLv ? (effect2Rate.Length - 1) : (strongLvl - 1) % 3];
            str = str.Replace("%b2", value.ToString());
            str = str.Replace("%d2", (value * 100f).ToString() + "%");
        }

        if (effect3Rate != null)
        {
            value = effect3Rate[maxLv ? (effect3Rate.Length - 1) : (strongLvl - 1) % 3];
            str = str.Replace("%b3", value.ToString());
            str = str.Replace("%d3", (value * 100f).ToString() + "%");
        }
        return str;
    }
    #endregion

    #region 基础陷阱强化信息 staticData
    /// <summary>
    /// 消耗墨晶
    /// </summary>
    /// <returns></returns>
    public int GetUseMojin(bool isMaxlv = false)
    {
        if (isMaxlv)
        {
            // Costs use the same slot rule as the effects; with isMaxlv, the last entry is
            // returned instead.
            return mojin[mojin.Length - 1];
        }

        return mojin[(strongLvl - 1) % 3];
    }

    /// <summary>
    /// 消耗金币
    /// </summary>
    /// <param name="isMaxlv"></param>
    /// <returns></returns>
    public int GetUseGold(bool isMaxlv = false)
    {
        if (isMaxlv)
        {
            return gold[gold.Length - 1];
        }

        return gold[(strongLvl - 1) % 3];
    }

    /// <summary>
    /// 当前陷阱可强化到的最高大等级
    /// </summary>
    /// <returns></returns>
    public int GetTrapItemCurMaxLv()
    {
        // The cap is the last entry of trapLev, which must be non-null and non-empty because every
        // guarded accessor calls this.
        return trapLev[trapLev.Length - 1];
    }

    public object Clone()
    {
        // MemberwiseClone is shallow, so the clone shares the same array instances as the
        // original.
        return this.MemberwiseClone();
    }

    public int CompareTo(object obj)
    {
        // obj must be a TrapItem; any other type throws InvalidCastException.
        return (this.trapId - ((TrapItem)obj).trapId);
    }
    #endregion
}
