/*
 * Holds the trap definitions from the trap configuration, plus the traps owned by the player or by
 * another player being viewed, all in one static instance. InitXmlTrap parses one definition's
 * delimited fields with the PackStr* helpers and registers it through SetXmlTrapInfos; the lookups
 * then read that cache. SetUserTrapData builds the owned lists from a server string by cloning
 * definitions and setting their strong level. The upgrade helpers swap or append entries in the
 * player's list. GetTrapNextEffectStrs fills effect description templates with the values at the
 * current level and the next one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class TrapItemHelper
{
    /// <summary>
    /// Single shared instance; every static method works on its fields.
    /// </summary>
    private static TrapItemHelper inst = new TrapItemHelper();

    /// <summary>
    /// Definitions by trap ID. m_cacheItemList holds the same objects and is resorted with
    /// TrapItem.Sort on every insert.
    /// </summary>
    private Dictionary<int, TrapItem> m_cacheItems = new Dictionary<int, TrapItem>();

    private List<TrapItem> m_cacheItemList = new List<TrapItem>();

    private List<TrapItem> m_TrapList = new List<TrapItem>();//用户拥有的陷阱 current 

    /// <summary>
    /// Rebuilt on every non-empty SetUserTrapData call, whichever player the data belongs to.
    /// </summary>
    private List<TrapItem> m_OtherRoleTrapList = new List<TrapItem>();//查看他人信息使用

    /// <summary>
    /// Returned by GetDefaultTrapId; nothing here changes it.
    /// </summary>
    private int default_trap_id = 1;
    //根据Id获取陷阱信息
    public static TrapItem GetTrapInfoByXml(int trapId)
    {
        if (inst.m_cacheItems.ContainsKey(trapId))
        {
            return inst.m_cacheItems[trapId];
        }
        return null;
    }

    //获取所有陷阱信息 基础信息
    public static List<TrapItem> GetAllTrapInfoByXml()
    {
        return inst.m_cacheItemList;
    }

    public static Dictionary<int, List<TrapItem>> GetAllTrapInfoByType()
    {
        // Groups are built fresh on each call. Each group is sorted with the list's default
        // comparison, which is TrapItem's own comparison, not the TrapItem.Sort delegate used for
        // the cache list.
        Dictionary<int, List<TrapItem>> ret = new Dictionary<int, List<TrapItem>>();
        foreach(TrapItem trapItem in inst.m_cacheItemList)
        {
            if (!ret.ContainsKey(trapItem.trapType))
            {
                ret.Add(trapItem.trapType, new List<TrapItem>());
            }
            ret[trapItem.trapType].Add(trapItem);
        }
        foreach (List<TrapItem> items in ret.Values)
        {
            items.Sort();
        }
        return ret;

    }

    //获取所有陷阱信息 等级优先使用用户的 
    public static List<TrapItem> GetAllTrapInfoByXmlAndOrderByUserTrap()
    {
        List<TrapItem> ret = new List<TrapItem>();
        if (inst.m_TrapList.Count > 0)
        {
            // Owned traps come first, so their levels take priority. A definition is appended only
            // if no owned trap has its ID, and appended definitions keep cache order. The ID
            // search is linear for each definition.
            ret.AddRange(inst.m_TrapList);
        }
        foreach(TrapItem trap in inst.m_cacheItemList)
        {
            if (ret.Find(t => t.trapId == trap.trapId) == null)
                ret.Add(trap);
        }
        return ret;
    }

    public static int[] PackStr2Ints(string strs,char par)
    {
        // Null or empty input gives null rather than an empty array; InitXmlTrap treats null as a
        // missing field.
        if (string.IsNullOrEmpty(strs))
            return null;
        string[] es = strs.Split(par);
        int[] ret = new int[es.Length];
        for(int i =0 ;i<es.Length;++i)
        {
            // A bad entry becomes 0 and is logged, and the rest still parse: "1|x|3" split on '|'
            // gives [1, 0, 3].
            if (!int.TryParse(es[i], out ret[i]))
            {
                ret[i] = 0;
                Debug.LogError("Parse string to int error!PackStrs2Ints!" + strs);
            }
        }
        return ret;
    }

    public static float[] PackStr2Floats(string strs, char par)
    {
        if (string.IsNullOrEmpty(strs))
            return null;
        string[] es = strs.Split(par);
        float[] ret = new float[es.Length];
        for (int i = 0; i < es.Length; ++i)
        {
            // The invariant culture makes '.' the decimal mark whatever the device locale.
            // AllowThousands also accepts ',' group separators, so "1,000" parses as 1000.
            if (!float.TryParse(es[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret[i]))
            {
                ret[i] = 0f;
                Debug.LogError("Parse string to float error!PackStr2Floats!" + strs);
            }
        }
        return ret;
    }

    public static float[] PackStrs2FloatsXCount(string strs,char par,int xCount)
    {
        if (string.IsNullOrEmpty(strs))
            return null;
        string[] es = strs.Split(par);
        // The result always has xCount slots. A missing entry, or one that fails to parse, repeats
        // the last value that did parse, or 0 if none has. For example, "1|2" with xCount 4 gives
        // [1, 2, 2, 2], and "x|2" with xCount 3 gives [0, 2, 2].
        float[] ret = new float[xCount];        
        float last = 0f;
        for (int i = 0; i < xCount; ++i)
        {
            if (es.Length > i)
            {
                if (!float.TryParse(es[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret[i]))
                {
                    ret[i] = last;
                    Debug.LogError("Parse string to float error!!" + strs + ":" + par);
                }
                else
                {
                    last = ret[i];
                }
            }
            else
            {
                ret[i] = last;
            }
        }
        return ret;
    }

    public static long[] PackStrs2LongsXCount(string strs,char par,int xCount)
    {
        if (string.IsNullOrEmpty(strs))
            return null;
        string[] es = strs.Split(par);
        long[] ret = new long[xCount];
        // Uses the same fill rule as PackStrs2FloatsXCount, but parses with long.TryParse's
        // default integer style and the current culture.
        long last = 0;
        for (int i = 0; i < xCount;++i )
        {
            if (es.Length > i)
            {
                if (!long.TryParse(es[i], out ret[i]))
                {
                    ret[i] = last;
                    Debug.LogError("Parse string to float error!!" + strs + ":" + par);

                }
                else
                {
                    last = ret[i];
                }
            }
            else
            {
                ret[i] = last;
            }
        }
        return ret;
    }

    public static int GetDefaultTrapId()
    {
        return inst.default_trap_id;
    }

    public static float GetTrapCDTime(int trapId, int lvl)
    {
        // Cooldowns cycle through three entries by level: level 1 reads index 0, level 4 reads
        // index 0 again, and level 5 reads index 1. Levels 0 and below return 0 before the array
        // is read, and so does an unknown trap ID.
        int idx = (lvl - 1) % 3;
       TrapItem trap = GetTrapInfoByXml(trapId);
        if (trap != null)
        {
            if (lvl <= 0)
                return 0f;
            return trap.trapCDTime[idx];
        }
        return 0f;
    }
    //初始化陷阱
    public static void InitXmlTrap(string id, string name, string iconName, string trapName, string desc,string levs, string cdTimes, string effect1Title,
        string Effect1, string Effect1Rate, string effect2Title,string Effect2, string Effect2Rate, string effect3Title, string Effect3, string Effect3Rate, 
        string CrystalValue, string LevGold, string UseMoJin, string getTrapDesc, string NextLvlId,
        string trapType)
    {
        TrapItem item = new TrapItem();
        item.trapId = int.Parse(id);
        item.name = name;
        item.trapIconName = iconName;
        item.trapName = trapName;
        item.trapDesc = desc;
        item.getTrapDesc = getTrapDesc;
        item.effect1Title = effect1Title;
        item.effect2Title = effect2Title;
        item.effect3Title = effect3Title;
        int xCount = 0;
        // The level list fixes xCount, the length every per-level effect array is padded to. If
        // the level list is empty, the trap is logged and not registered.
        int[] _trapLevs = PackStr2Ints(levs, '|');
        if (_trapLevs != null)
        {
            xCount = _trapLevs.Length;
            item.trapLev = _trapLevs;
            // A new definition starts at its first listed level.
            item.strongLvl = _trapLevs[0];
        }
        if (xCount == 0)
        {
            Debug.LogError("There was no Trap Lev info in the trap.xml please check it!");
            return;
        }
        // Cooldowns are split as given and not padded to xCount; GetTrapCDTime reads them by level
        // modulo 3.
        float[] _cdTimes = PackStr2Floats(cdTimes, '|');
        if (_cdTimes != null)
        {
            item.trapCDTime = _cdTimes;
        }
        //后面相应等级缺少内容以前一级别为准 
        float []_effect1s = PackStrs2FloatsXCount(Effect1, '|', xCount);
        if (_effect1s != null)
            item.trapEffect1 = _effect1s;
        _effect1s = PackStrs2FloatsXCount(Effect1Rate, '|', xCount);
        if (_effect1s != null)
            item.effect1Rate = _effect1s;
        _effect1s = PackStrs2FloatsXCount(Effect2, '|', xCount);
        if (_effect1s != null)
            item.trapEffect2 = _effect1s;
        _effect1s = PackStrs2FloatsXCount(Effect2Rate, '|', xCount);
        if (_effect1s != null)
            item.effect2Rate = _effect1s;
        _effect1s = PackStrs2FloatsXCount(Effect3, '|', xCount);
        if (_effect1s != null)
            item.trapEffect3 = _effect1s;
        _effect1s = PackStrs2FloatsXCount(Effect3Rate, '|',xCount  );
        if (_effect1s != null)
            item.effect3Rate = _effect1s;

        // crystalValue keeps its default when the field is empty or not a number; a non-numeric
        // value is also logged.
        if (!string.IsNullOrEmpty(CrystalValue))
        {
            int _cValue = 0;
            if (int.TryParse(CrystalValue, out _cValue))
            {
                item.crystalValue = _cValue;
            }
            else
            {
                Debug.LogError("Parse string to int error!CrystalValue " + CrystalValue);
            }
        }
        int[] _trapLevCostGold = PackStr2Ints(LevGold, '|');
        if (_trapLevCostGold != null)
        {
            item.gold = _trapLevCostGold;
        }


        int [] _trapLevMoJin = PackStr2Ints(UseMoJin, '|');
        if (_trapLevMoJin != null)
        {
            item.mojin = _trapLevMoJin;
        }
        
        // These two fields use int.Parse, so a missing or non-numeric value throws before
        // SetXmlTrapInfos runs, and the trap is not registered.
        item.nextLvlId = int.Parse(NextLvlId);
        item.trapType = int.Parse(trapType);
        SetXmlTrapInfos(item.trapId, item);

    }

    private static void SetXmlTrapInfos(int trapId, TrapItem item)
    {
        // The first definition for an ID wins; repeats are ignored. itemUUID and icon are copied
        // from the trap ID and icon name.
        if (inst.m_cacheItems.ContainsKey(trapId))
            return;
        item.itemUUID = item.trapId;
        item.icon = item.trapIconName;
        inst.m_cacheItems.Add(trapId, item);
        inst.m_cacheItemList.Add(item);
        // The list is resorted after every insert, so it follows TrapItem.Sort whatever order the
        // definitions arrive in.
        inst.m_cacheItemList.Sort(TrapItem.Sort);
    }

    public static List<string> GetTrapNextEffectStrs(TrapItem trap)
    {
        // Returns one string for each non-empty effect title, effect 1 always first. In each
        // title, %a is the effect value and %c that value times 100 with a percent sign; %b is the
        // rate and %d the rate times 100 with a percent sign. Suffix 1 takes the current level and
        // suffix 2 the next. For example, an effect of 0.5 turns %a1 into "0.5" and %c1 into
        // "50%".
        List<string> ret = new List<string>();

        //当前描述
        string curEffect1 = trap.effect1Title;
        string curEffect2 = trap.effect2Title;
        string curEffect3 = trap.effect3Title;
        

        float effectValue = trap.CurTrapEffect1();
        curEffect1 = curEffect1.Replace("%a1", effectValue.ToString());
        effectValue = effectValue * 100f;
        curEffect1 = curEffect1.Replace("%c1", effectValue.ToString() + "%");
        effectValue = trap.CurTrapEffectRate1();
        curEffect1 = curEffect1.Replace("%b1", effectValue.ToString());
        effectValue = effectValue * 100f;
        curEffect1 = curEffect1.Replace("%d1", effectValue.ToString()+"%");
        if (!string.IsNullOrEmpty(curEffect2))
        {
            effectValue = trap.CurTrapEffect2();
            curEffect2 = curEffect2.Replace("%a1", effectValue.ToString());
            effectValue = effectValue * 100f;
            curEffect2 = curEffect2.Replace("%c1", effectValue.ToString() + "%");
            effectValue = trap.CurTrapEffectRate2();
            curEffect2 = curEffect2.Replace("%b1", effectValue.ToString());
            effectValue = trap.CurTrapEffectRate2() * 100f;
            curEffect2 = curEffect2.Replace("%d1", effectValue.ToString() + "%");
        }
        if (!string.IsNullOrEmpty(curEffect3))
        {
            effectValue = trap.CurTrapEffect3();
            curEffect3 = curEffect3.Replace("%a1", effectValue.ToString());
            effectValue = effectValue * 100f;
            curEffect3 = curEffect3.Replace("%c1", effectValue.ToString() + "%");
            effectValue = trap.CurTrapEffectRate3();
            curEffect3 = curEffect3.Replace("%b1", effectValue.ToString());
            effectValue = trap.CurTrapEffectRate3() * 100f;
            curEffect3 = curEffect3.Replace("%d1", effectValue.ToString() + "%");
        }

        //下一级别描述
        TrapItem nextTrap = trap.Clone() as TrapItem;
        if (trap.IsCurMaxLv() && trap.nextLvlId != -1)
        {
            nextTrap = GetTrapInfoByXml(trap.nextLvlId);
        }
        else
            nextTrap.UpgradeTrapLv(1);
        // Equal strong levels mean there is no higher level to show: %a2 and %b2 become "-", and
        // %c2 and %d2 are removed.
        if (nextTrap.strongLvl == trap.strongLvl)
        {
            curEffect1 = curEffect1.Replace("%a2", "-");
            curEffect1 = curEffect1.Replace("%c2", string.Empty);
            curEffect1 = curEffect1.Replace("%b2", "-");
            curEffect1 = curEffect1.Replace("%d2", string.Empty);
            ret.Add(curEffect1);
            if (!string.IsNullOrEmpty(curEffect2))
            {
                curEffect2 = curEffect2.Replace("%a2", "-");
                curEffect2 = curEffect2.Replace("%c2", string.Empty);
                curEffect2 = curEffect2.Replace("%b2", "-");
                curEffect2 = curEffect2.Replace("%d2", string.Empty);
                ret.Add(curEffect2);
            }
            if (!string.IsNullOrEmpty(curEffect3))
            {
                curEffect3 = curEffect3.Replace("%a2", "-");
                curEffect3 = curEffect3.Replace("%c2", string.Empty);
                curEffect3 = curEffect3.Replace("%b2", "-");
                curEffect3 = curEffect3.Replace("%d2", string.Empty);
                ret.Add(curEffect3);
            }
        }
        else
        {
            effectValue = nextTrap.CurTrapEffect1();
            curEffect1 = curEffect1.Replace("%a2", effectValue.ToString());
            effectValue = effectValue * 100f;
            curEffect1 = curEffect1.Replace("%c2", effectValue.ToString() + "%");
            effectValue = nextTrap.CurTrapEffectRate1();
            curEffect1 = curEffect1.Replace("%b2", effectValue.ToString());
            effectValue = effectValue * 100f;
            curEffect1 = curEffect1.Replace("%d2", effectValue.ToString() + "%");
            ret.Add(curEffect1);
            if (!string.IsNullOrEmpty(curEffect2))
            {
                effectValue = nextTrap.CurTrapEffect2();
                curEffect2 = curEffect2.Replace("%a2", effectValue.ToString());
                effectValue = effectValue * 100f;
                curEffect2 = curEffect2.Replace("%c2", effectValue.ToString() + "%");
                effectValue = nextTrap.CurTrapEffectRate2();
                curEffect2 = curEffect2.Replace("%b2", effectValue.ToString());
                effectValue = effectValue * 100f;
                curEffect2 = curEffect2.Replace("%d2", effectValue.ToString() + "%");
                ret.Add(curEffect2);
            }
            if (!string.IsNullOrEmpty(curEffect3))
            {
                effectValue = nextTrap.CurTrapEffect3();
                curEffect3 = curEffect3.Replace("%a2", effectValue.ToString());
                effectValue = effectValue * 100f;
                curEffect3 = curEffect3.Replace("%c2", effectValue.ToString() + "%");
                effectValue = nextTrap.CurTrapEffectRate3();
                curEffect3 = curEffect3.Replace("%b2", effectValue.ToString());
                effectValue = effectValue * 100f;
                curEffect3 = curEffect3.Replace("%d2", effectValue.ToString() + "%");
                ret.Add(curEffect3);
            }
        }
        return ret;
    }

    public static void SetUserTrapData(string trapStr,bool showTip,bool isSelf)
    {
        // An empty string returns before anything is cleared, so both lists keep their content.
        if (string.IsNullOrEmpty(trapStr))
            return;
        // The other-player list is emptied on every non-empty call, even when the data is the
        // player's own.
        inst.m_OtherRoleTrapList.Clear();
        // Entries are separated by ':' and each is "trapId,strongLvl". For example, "3,2:5,1"
        // gives trap 3 at strong level 2 and trap 5 at level 1. Both numbers go through int.Parse,
        // and each ID must exist in the definition cache.
        string[] es = trapStr.Split(':');
        foreach (string e in es)
        {
            string[] ids = e.Split(',');//trapId strongLvl
            int trapId = int.Parse(ids[0]);
            int strongLvl = int.Parse(ids[1]);
            if (isSelf)
            {
                // In the player's own list, a trap already present is kept as is, so a repeated ID
                // does not change its level.
                if (!inst.m_TrapList.Exists(r => r.trapId == trapId))
                {
                    // The owned entry is a clone of the definition whose strong level is then set
                    // from the string.
                    TrapItem ti = GetTrapInfoByXml(trapId).Clone() as TrapItem;
                    ti.strongLvl = strongLvl;
                    inst.m_TrapList.Add(ti);
                }
            }
            else
            {
                TrapItem ti = GetTrapInfoByXml(trapId).Clone() as TrapItem;
                ti.strongLvl = strongLvl;
                inst.m_OtherRoleTrapList.Add(ti);
            }
        }
        if (isSelf)
        {
            // Only the list that was filled is resorted with TrapItem.Sort.
            inst.m_TrapList.Sort(TrapItem.Sort);
        }
        else
        {
            inst.m_OtherRoleTrapList.Sort(TrapItem.Sort);
        }
    }

    public static void SetUserNextTrap(ref TrapItem currentTrap)
    {
        // A nextLvlId of -1 means there is no follow-up definition, and the reference is left
        // unchanged. Otherwise it is replaced by a clone of the next definition that keeps the
        // current strong level.
        if (currentTrap.nextLvlId != -1)
        {
            int curLv = currentTrap.strongLvl;            
            TrapItem ntrap = GetTrapInfoByXml(currentTrap.nextLvlId);
            currentTrap = ntrap.Clone() as TrapItem;
            currentTrap.strongLvl = curLv;
        }
    }

    public static TrapItem GetUserTrapItem(int trapId)
    {
        return inst.m_TrapList.Find(r => r.trapId == trapId);
    }

    public static bool hasUserTrapItem(int trapId,bool isMy)
    {
        if(isMy)
            return inst.m_TrapList.Find(r => r.trapId == trapId) != null;
        else
            return inst.m_OtherRoleTrapList.Find(r => r.trapId == trapId) != null;
    }

    public static TrapItem GetUserNextLvTrap(TrapItem trap)
    {
        foreach (TrapItem c in inst.m_TrapList)
        {
            // Returns the first owned trap of the same type with a higher ID, in the list's
            // current order.
            if (((int)trap.trapType).Equals((int)c.trapType)
                && trap.trapId < c.trapId)
                return c;
        }
        return null;
    }

    public static TrapItem GetUserTopLvTrap(int type)
    {
        foreach (TrapItem c in inst.m_TrapList)
        {
            // Returns the first owned trap of this type in the list's current order, or null.
            if (((int)type).Equals((int)c.trapType))
                 return c;
        }
        return null;
    }
    
    public static void UpgradeUserTrap(TrapItem cur,TrapItem next)
    {
        if (cur != null)
        {
            // next is appended without resorting, so after an upgrade the list may not follow
            // TrapItem.Sort until SetUserTrapData sorts it again.
            inst.m_TrapList.Remove(cur);
        }
        inst.m_TrapList.Add(next);
    }

    public static List<TrapItem> GetAllUserTraps(bool isMy)
    {
        if (isMy)
            return inst.m_TrapList.Count == 0 ? null : inst.m_TrapList;
        else
            return inst.m_OtherRoleTrapList.Count == 0 ? null : inst.m_OtherRoleTrapList;
    }

    public static List<TrapItem> GetUserTopLvTraps()
    {
        List<TrapItem> ret = new List<TrapItem>();
        foreach (TrapItem trap in inst.m_TrapList)
        {
            // Keeps owned traps whose strong level does not exceed their definition's current
            // maximum. The result is sorted with TrapItem's default comparison.
            if (trap.strongLvl <= trap.GetTrapItemCurMaxLv())
                ret.Add(trap);
        }
        ret.Sort();
        return ret;
    }

    public static void ClearUserTraps()
    {
        // Only the owned lists are emptied; definitions stay cached.
        inst.m_TrapList.Clear();
        inst.m_OtherRoleTrapList.Clear();
    }
}
