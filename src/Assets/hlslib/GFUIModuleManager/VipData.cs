/*
 * Holds one VIP privilege row: its per-level values, level thresholds and the first level where it
 * opens. Rows compare by that opening level, so lists of them can be sorted.
 */
using System;
public class VipData:IComparable<VipData>
{
    public string purviewName;
    public string groupName;
    public string desc;
    public float[] vipData;
    public int[] order;
    public int openLvl;
    public int vipDataType;
    public VIP_PURVIEW purviewType;
    public VIP_GROUP_TYPE groupType;
    public enum VIP_PURVIEW
    {
        VP_1, //内丹兑换比
        VP_2, //免费洗髓次数
        VP_3, //每日可重置日常任务次数
        VP_4, //可购买技能购买天数
        VP_5, //体力购买恢复
        VP_6, //扫荡购买次数
        VP_7  //精英副本上限
    }
    public enum VIP_GROUP_TYPE
    {
        BASE,//基础类
        HUM,//人物类
        FIE,//战场类
        MAP//地图类
    }

    public int CompareTo(VipData other)
    {
        return this.openLvl.CompareTo(other.openLvl);
    }
}
