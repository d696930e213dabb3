/*
 * Holds a skill's extended attribute bonuses, one float field per kind, each starting at 0, plus a
 * sorted map of display texts. Each ExtAttType code carries a Description that names its matching
 * field, so JUW pairs with Range and HUT with HurtAdd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
///装备技能扩展属性实体类
/// </summary>
public class SkillExtAttribute
{
    public enum ExtAttType
    {
        [Description("Range")]
        JUW,
        [Description("RangeOtherSide")]
        JUD,
        [Description("Area")]
        FAW,
        [Description("AreaOtherSide")]
        FAD,
        [Description("TimeAdd")]
        TMW,
        [Description("TimeAddOtherSide")]
        TMD,
        [Description("Regain")]
        RCW,
        [Description("BulletAdd")]
        BAW,
        [Description("EffectAdd")]
        BEW,
        [Description("HurtAdd")]
        HUT
    }

    public float Range = 0;//距离增加
    public float RangeOtherSide = 0;//距离增加(对方)
    public float Area = 0;//范围增加
    public float AreaOtherSide = 0;//范围增加(对方)
    public float TimeAdd = 0;//时间增加
    public float TimeAddOtherSide = 0;//时间增加(对方)
    public float Regain = 0;//扰乱增加
    public float BulletAdd = 0;//子弹数量
    public float EffectAdd = 0;//效果增加
    public float HurtAdd = 0;//伤害增加

    /// <summary>
    /// Keys stay ordered by the default string comparer.
    /// </summary>
    public SortedDictionary<string, string> showDescKeyValue = new SortedDictionary<string, string>();
}
