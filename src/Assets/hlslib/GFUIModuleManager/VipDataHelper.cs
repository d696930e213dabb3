/*
 * Builds and queries a static registry of VIP privilege rows. InitXml parses one row's string
 * fields and files the row three ways: by privilege type, in a flat list, and in a per-group list
 * kept sorted by opening level. The getters only read those collections. GetVipLvlData and
 * GetVipLvl index into stored rows, so they need InitXml to have run first.
 */
using System.Collections.Generic;
using System.Globalization;

public class VipDataHelper
{

    Dictionary<VipData.VIP_PURVIEW, VipData> vipPurview = new Dictionary<VipData.VIP_PURVIEW, VipData>();
    Dictionary<VipData.VIP_GROUP_TYPE, List<VipData>> groupType = new Dictionary<VipData.VIP_GROUP_TYPE, List<VipData>>();
    List<VipData> allData = new List<VipData>();
    static VipDataHelper inst = new VipDataHelper();

    public static void InitXml(string purviewName,string purivewType,string vipLvlData,string vipDataType ,string groupName, string groupType, string desc, string orders)
    {
        VipData vip = new VipData();
        vip.purviewName = purviewName;
        vip.groupName = groupName;
        vip.desc = desc;
        vip.vipDataType = int.Parse(vipDataType);
        vip.purviewType = (VipData.VIP_PURVIEW)(int.Parse(purivewType));
        vip.groupType = (VipData.VIP_GROUP_TYPE)(int.Parse(groupType));
        // Values are parsed with the invariant culture, so '.' is the decimal separator whatever
        // the device locale.
        vip.vipData = System.Array.ConvertAll(vipLvlData.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
        vip.order = System.Array.ConvertAll(orders.Split(','), s => int.Parse(s));
        // openLvl is one plus the number of leading zero values. For data 0,0,5,8 the loop counts
        // two zeros, so openLvl is 3. If every value is zero, openLvl is the array length plus
        // one.
        int count = 1;

        foreach(float f in vip.vipData){
            if (f == 0)
            {
                count++;
            }
            else
            {
                break;
            }
        }
        vip.openLvl = count;
        // Dictionary.Add throws on a second row with the same privilege type, before that row
        // reaches allData or its group.
        inst.vipPurview.Add(vip.purviewType,vip);
        inst.allData.Add(vip);
        List<VipData> groups;
        if (!inst.groupType.TryGetValue(vip.groupType, out groups))
        {
            groups = new List<VipData>();
            inst.groupType.Add(vip.groupType, groups);
        }
        groups.Add(vip);
        //根据等级进行排序
        groups.Sort();
    }

    public static float GetVipLvlData(int vipLvl, VipData.VIP_PURVIEW purivewType)
    {
        if (vipLvl > 0)
        {
            // Level n reads vipData[n-1]. Levels at or below zero return 0 without any lookup. An
            // unloaded type or a level past the array throws.
            VipData vip = inst.vipPurview[purivewType];
            return vip.vipData[vipLvl - 1];
        }
        return 0;
    }

    public static List<VipData> GetVipData(VipData.VIP_GROUP_TYPE groupType)
    {
        if (inst.groupType.ContainsKey(groupType))
        {
            return inst.groupType[groupType];
        }
        return null;
    }
    public static List<VipData> GetAllVipData()
    {
        return inst.allData;
    }

    public static int GetVipLvl(int vipLvlValue)
    {
        // Thresholds come only from the first loaded row, so this throws if no row has been
        // loaded.
        int[] levs = inst.allData[0].order;
        if (levs == null) return 0;

        int lvl = 0;//默认为0级
        // The last index whose threshold is met wins. After index 0, a threshold counts only if it
        // is strictly above the one before it. For example, with thresholds 10,50,50 and a value
        // of 60: index 0 gives 1, index 1 gives 2, and index 2 is skipped because 50 is not above
        // 50, so the result is 2.
        for (int i = 0; i < levs.Length; i++)
        {
            //一定要等于
            if (i > 0 ? vipLvlValue >= levs[i] && levs[i] > levs[i - 1] : 
                        vipLvlValue >= levs[i])
            {
                lvl = i + 1;
            }
        }
        return lvl;
    }
}
