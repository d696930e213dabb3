/*
 * Models one skill: plain properties hold its base numbers, and InitUpSkill parses comma- and
 * pipe-separated table strings into per-level dictionaries of added damage, mana and cooldown
 * changes, costs, description templates and extra attributes. The Get* accessors read those
 * dictionaries either for a single level or summed over levels 1..lvl. GetSkillDesc and
 * GetUpLvlDesc turn the same data into display text by filling placeholders in _desc and in the
 * upgrade templates. InitUpSkill must run with a non-empty money list before any method that reads
 * the per-level collections, since until then they are null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Globalization;

public class SkillItem : AbsPacketItem
{
    public float pieceCount;
    public float distance;

    // 技能扩展属性
    private Dictionary<int, SkillExtAttribute> extAttribute;

    // 每级技能技能升级的附加伤害
    private Dictionary<int, float> upLvlAddHurt;
    private Dictionary<int, string> upLvlAddHurtStr;
    // 每级技能技能升级的冷却消减
    private Dictionary<int, float> upLvlSubCD;
    // 每级技能技能升级的法力消减
    private Dictionary<int, float> upLvlSubMp;
    // 升级属性描述
    private Dictionary<string, string> upLvlDesc;
    // 技能升级金钱消耗
    private List<string> upNeedMny;
    // 技能升级元宝消耗
    private List<string> upNeedRmb;

    /// <summary>
    /// Captures the text between a "(" and the next ")" without the parentheses themselves and
    /// never spans nested parentheses; GetSkillDesc treats each capture as one placeholder.
    /// </summary>
    private static Regex descRegex = new Regex("(?<=[(])[^()]*(?=[)])");
    /// <summary>
    /// Scratch tables for GetSkillDesc, static and therefore shared by every SkillItem;
    /// skillDescRegex maps a whole capture to its key, and skillAddValueRegex maps a key to its
    /// running value.
    /// </summary>
    private static Dictionary<string, string> skillDescRegex = new Dictionary<string, string>();
    private static Dictionary<string, float> skillAddValueRegex = new Dictionary<string, float>();

    // 技能ID
    private int _skillId
    {
        get;
        set;
    }

    public int id
    {
        set
        {
            // Assigning the string form also re-parses it into _skillId, so both forms stay in
            // sync whichever setter is used.
            _skillId = value;
            skillIdStr = value.ToString();
        }
        get
        {
            return _skillId;
        }
    }

    // 技能ID
    private string _skillIdStr
    {
        get;
        set;
    }

    // 技能ID
    public string skillIdStr
    {
        set
        {
            _skillIdStr = value;
            // int.Parse throws on text that is not an integer.
            _skillId = int.Parse(value);
        }
        get 
        {
            return _skillIdStr;
        }
    }

    public string lvlStr
    {
        set
        {
            // An empty string means level 0; any other text must be an integer or int.Parse
            // throws.
            lvl = value.Length == 0 ? 0 : int.Parse(value);
        }
        get
        {
            return lvl.ToString();
        }
    }
    // 技能当前等级
    public int lvl
    {
        set;
        get;
    }

    /// <summary>
    /// 技能ID:等级
    /// </summary>
    public string mergeSkillRune
    {
        get
        {
            // For example, id 1001 at level 3 yields "1001:3".
            return skillIdStr + ':' + lvl;
        }
    }

    private string _desc
    {
        set;
        get;
    }

    public string desc
    {
        // Write-only; the stored template is read back only through GetSkillDesc, which fills in
        // its placeholders.
        set
        {
            _desc = value;
        }
    }
    public int skillMP
    {
        set;
        get;
    }
    public float cdTime
    {
        set;
        get;
    }
    public string key
    {
        set;
        get;
    }
    public bool defaultSkill
    {
        set;
        get;
    }

    // 技能使用等级
    public int useLvl
    {
        set;
        get;
    }
    public float hurtP
    {
        set;
        get;
    }
    public float hurtM
    {
        set;
        get;
    }
    public StaticData.SkillHitKind hitKind
    {
        set;
        get;
    }

    public float penetrationForce
    {
        set;
        get;
    }
    public float incantTime
    {
        set;
        get;
    }
    public float dischargeTime
    {
        set;
        get;
    }
    public float dischargePerTime
    {
        set;
        get;
    }
    // 是否可以被击飞状态打断
    public bool canBreakOut
    {
        set;
        get;
    }
    // 吟唱中是否可移动
    public bool incantCanMove
    {
        set;
        get;
    }
    // 施放中是否可移动
    public bool dischargeCanMove
    {
        set;
        get;
    }

    public float stuffUp
    {
        set;
        get;
    }

    /// <summary>
    /// 套装 用于属性排序
    /// </summary>
    public int suite
    {
        set;
        get;
    }

    /// <summary>
    /// 获取技能升级需要的金钱
    /// </summary>
    /// <returns></returns>
    public string GetUpNeedMny(int nextLvl)
    {
        // The list is zero-based while levels start at 1, so the cost of reaching level 1 is the
        // first entry; a nextLvl of 0, or one beyond the list, throws ArgumentOutOfRangeException.
        return upNeedMny[nextLvl - 1];
    }

    /// <summary>
    /// 获取技能升级需要的元宝
    /// </summary>
    /// <returns></returns>
    public string GetUpNeedRmb(int nextLvl)
    {
        // Same indexing as GetUpNeedMny: entry nextLvl - 1 of the second cost list.
        return upNeedRmb[nextLvl - 1];
    }

    /// <summary>
    /// 是否满级
    /// </summary>
    /// <returns></returns>
    public bool IsMaxLvl(int currentLvl)
    {
        // InitUpSkill keys upLvlAddHurt from 0, so n entries cover levels 0..n-1 and the last
        // level is n-1; for example, six entries make level 5 the maximum.
        return upLvlAddHurt.Count == currentLvl + 1;
    }

    /// <summary>
    /// 获取技能升级附加伤害
    /// </summary>
    /// <returns></returns>
    public float GetUpLvlAddHurt(int lvl, bool addedHurt = false, int defaultValue = 0)
    {
        float value = 0;
        // Cumulative mode sums levels 1..lvl, skipping missing levels and the level-0 entry;
        // otherwise only the entry for lvl is read. With entries {1: 5, 2: 3} and lvl 2, the
        // cumulative result is 8 and the single-level result is 3.
        if (addedHurt)
        {
            for (int i = 1; i <= lvl; i++)
            {
                if (upLvlAddHurt != null && upLvlAddHurt.ContainsKey(i))
                {
                    value += upLvlAddHurt[i];
                }
            }
        }
        else if (upLvlAddHurt != null && upLvlAddHurt.ContainsKey(lvl))
        {
            value = upLvlAddHurt[lvl];
        }
        // A zero result, including the case where the dictionary is null or has no matching level,
        // is replaced by defaultValue.
        return value == 0 ? defaultValue : value;
    }

    /// <summary>
    /// 获取技能升级法力消耗
    /// </summary>
    /// <returns></returns>
    public float GetUpLvlSubMp(int lvl, bool addedmp = false, int defaultValue = 0)
    {
        float value = 0;
        // Same lookup rules as GetUpLvlAddHurt, applied to the mana table.
        if (addedmp)
        {
            for (int i = 1; i <= lvl; i++)
            {
                if (upLvlSubMp != null && upLvlSubMp.ContainsKey(i))
                {
                    value += upLvlSubMp[i];
                }
            }            
        }
        else if (upLvlSubMp != null && upLvlSubMp.ContainsKey(lvl))
        {
            value = upLvlSubMp[lvl];
        }
        return value == 0 ? defaultValue : value;
    }

    /// <summary>
    /// 获取技能升级冷却下降
    /// </summary>
    /// <returns></returns>
    public float GetUpLvlSubCD(int lvl, bool addedLvl = false, int defaultValue = 0)
    {
        float value = 0;
        // Same lookup rules as GetUpLvlAddHurt, applied to the cooldown table.
        if (addedLvl)
        {
            for (int i = 1; i <= lvl; i++)
            {
                if (upLvlSubCD != null && upLvlSubCD.ContainsKey(i))
                {
                    value += upLvlSubCD[i];
                }
            }
        }
        else if (upLvlSubCD != null && upLvlSubCD.ContainsKey(lvl))
        {
            value = upLvlSubCD[lvl];
        }
        return value == 0 ? defaultValue : value;
    }

    /// <summary>
    /// 获取所有等级给技能带来的附加效果
    /// </summary>
    /// <param name="curLvl"></param>
    /// <returns></returns>
    public List<SkillExtAttribute> GetAllLvlExtAttribute(int curLvl)
    {
        List<SkillExtAttribute> ret = new List<SkillExtAttribute>();
        // Collects extra-attribute objects for levels 1..curLvl in ascending order; levels whose
        // table entry was "0" have no key and are skipped.
        for (int i = 1; i <= curLvl; i++)
        {
            if (extAttribute.ContainsKey(i))
            {
                ret.Add(extAttribute[i]);
            }
        }
        // Returns null rather than an empty list when nothing matched, so callers must check for
        // null.
        return ret.Count > 0 ? ret : null;
    }

    /// <summary>
    /// 获取技能描述 将Skill.txt里面desc动态参数从配置表里取出来替换掉
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public string GetSkillDesc(int lvl)
    {
        // Clearing first is required because both tables are static; otherwise keys left by an
        // earlier call would make Add throw on duplicates.
        skillDescRegex.Clear();
        skillAddValueRegex.Clear();
        MatchCollection mc = descRegex.Matches(_desc);
        if (mc.Count == 0)
        {
            return _desc;
        }

        foreach (Match m in mc)
        {
            // The character at index 1 selects the placeholder form. If it is "0", "1" or "2", it
            // is a one-character key and the base number starts at index 2. Anything else is a
            // three-character key at indices 1-3, with the number from index 4. So capture "x015"
            // gives key "0" and base 15, and "xABC20" gives key "ABC" and base 20.
            if (m.Value.Substring(1, 1) == "0" || m.Value.Substring(1, 1) == "1" || m.Value.Substring(1, 1) == "2")
            {
                // Dictionary.Add throws if the same capture or the same key appears twice in the
                // description.
                skillDescRegex.Add(m.Value, m.Value.Substring(1, 1));
                skillAddValueRegex.Add(m.Value.Substring(1, 1), float.Parse(m.Value.Substring(2), CultureInfo.InvariantCulture));
            }
            else
            {
                skillDescRegex.Add(m.Value, m.Value.Substring(1, 3));
                skillAddValueRegex.Add(m.Value.Substring(1, 3), float.Parse(m.Value.Substring(4), CultureInfo.InvariantCulture));
            }
        }

        // Keys "0", "1" and "2" add the damage, mana and cooldown increments of levels 1..lvl to
        // the base value. Every level in that range must exist in the table, or the indexer throws
        // KeyNotFoundException. For example, a base of 15 with damage increments 5 and 3 at levels
        // 1 and 2 shows 23 at lvl 2.
        if (skillAddValueRegex.ContainsKey("0"))
        {
            for (int i = 1; i <= lvl; i++)
            {
                skillAddValueRegex["0"] += upLvlAddHurt[i];
            }
        }

        if (skillAddValueRegex.ContainsKey("1"))
        {
            for (int i = 1; i <= lvl; i++)
            {
                skillAddValueRegex["1"] += upLvlSubMp[i];
            }
        }

        if (skillAddValueRegex.ContainsKey("2"))
        {
            for (int i = 1; i <= lvl; i++)
            {
                skillAddValueRegex["2"] += upLvlSubCD[i];
            }
        }

        // Extra attributes of levels 1..lvl are added only to placeholders whose three-character
        // key matches an attribute name; other attribute names are ignored here.
        List<SkillExtAttribute> allExtAttributeList = GetAllLvlExtAttribute(lvl);
        if (allExtAttributeList != null)
        {
            foreach (SkillExtAttribute extAttribute in allExtAttributeList)
            {
                foreach (var extAttr in extAttribute.showDescKeyValue)
                {
                    if (skillAddValueRegex.ContainsKey(extAttr.Key))
                    {
                        skillAddValueRegex[extAttr.Key] += float.Parse(extAttr.Value, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        string des = _desc;
        foreach (var skillDesc in skillDescRegex)
        {
            // Each whole "(capture)" is replaced by its key's final value, formatted with
            // float.ToString under the current culture, while parsing above used the invariant
            // culture.
            des = des.Replace("(" + skillDesc.Key + ")", skillAddValueRegex[skillDesc.Value].ToString());
        }

        return des;
    }

    /// <summary>
    /// 获取技能单级升级信息
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public string GetUpLvlDesc(int lvl)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(64);

        // Builds one line per non-zero change at exactly this level, using templates "0", "1" and
        // "2" with "%s" replaced; each indexer throws if lvl is missing from its table.
        float value = upLvlAddHurt[lvl];
        if (value != 0)
        {
            // Damage uses the raw table text from upLvlAddHurtStr, so a suffix such as a trailing
            // "%" survives, while mana and cooldown show the parsed float.
            sb.Append(upLvlDesc["0"].Replace("%s", upLvlAddHurtStr[lvl])).Append('\n');
        }

        value = upLvlSubMp[lvl];
        if (value != 0)
        {
            sb.Append(upLvlDesc["1"].Replace("%s", upLvlSubMp[lvl].ToString())).Append('\n');
        }

        value = upLvlSubCD[lvl];
        if (value != 0)
        {
            sb.Append(upLvlDesc["2"].Replace("%s", upLvlSubCD[lvl].ToString())).Append('\n');
        }

        SkillExtAttribute curLvlExtAttribute = null;
        // Attribute lines use the template stored under the attribute's three-character name, so
        // every attribute name in upExtAtt needs a matching entry in upExtAttDesc or the indexer
        // throws.
        if (extAttribute.TryGetValue(lvl, out curLvlExtAttribute) && curLvlExtAttribute.showDescKeyValue.Count > 0)
        {
            foreach (var key in curLvlExtAttribute.showDescKeyValue.Keys)
            {
                sb.Append(upLvlDesc[key].Replace("%s", curLvlExtAttribute.showDescKeyValue[key])).Append('\n');
            }
        }

        // At level 0, every "+" in the built text is removed, not only leading signs.
        return lvl == 0 ? sb.Replace("+", string.Empty).ToString() : sb.ToString();
    }

    /// <summary>
    /// 初始化技能升级相关信息 此时必须赋值id和desc
    /// </summary>
    public void InitUpSkill(string upNeedMny, string upNeedRmb, string upHurt, string upMp, 
        string upCD, string upExtAtt, string upExtAttDesc)
    {
        // A null or empty money list returns before anything is allocated, leaving every per-level
        // collection null.
        if (string.IsNullOrEmpty(upNeedMny))
        {
            return;
        }

        this.extAttribute = new Dictionary<int, SkillExtAttribute>();
        this.upLvlAddHurt = new Dictionary<int, float>();
        this.upLvlAddHurtStr = new Dictionary<int, string>();
        this.upLvlSubCD = new Dictionary<int, float>();
        this.upLvlSubMp = new Dictionary<int, float>();
        this.upLvlDesc = new Dictionary<string, string>();
        this.upNeedMny = new List<string>();
        this.upNeedRmb = new List<string>();

        // Cost lists keep their raw strings; they are read back by GetUpNeedMny and GetUpNeedRmb.
        this.upNeedMny.AddRange(StringUtil.Split(upNeedMny, ',', true));
        this.upNeedRmb.AddRange(StringUtil.Split(upNeedRmb, ',', true)); 

        // Per-level tables are keyed by position starting at 0, so the first comma-separated value
        // belongs to level 0.
        string[] valueArray = StringUtil.Split(upHurt, ',', true);
        for (int i = 0; i < valueArray.Length; i++)
        {
            string upArr = valueArray[i];
            float upValue = 0f;
            // A value that does not parse as a float has its last character dropped and is parsed
            // again, so "12%" is stored as 12 while upLvlAddHurtStr keeps "12%"; anything else
            // that cannot be parsed throws FormatException.
            if (!float.TryParse(upArr, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out upValue))
            {
                upValue = float.Parse(upArr.Substring(0, upArr.Length - 1), CultureInfo.InvariantCulture);
            }

            this.upLvlAddHurt.Add(i, upValue);
            this.upLvlAddHurtStr.Add(i, upArr);
        }

        valueArray = StringUtil.Split(upMp, ',', true);
        for (int i = 0; i < valueArray.Length; i++)
        {
            // Mana and cooldown values must be plain invariant-culture numbers; there is no
            // trailing-character fallback for them.
            this.upLvlSubMp.Add(i, float.Parse(valueArray[i], CultureInfo.InvariantCulture));
        }

        valueArray = StringUtil.Split(upCD, ',', true);
        for (int i = 0; i < valueArray.Length; i++)
        {
            this.upLvlSubCD.Add(i, float.Parse(valueArray[i], CultureInfo.InvariantCulture));
        }

        valueArray = StringUtil.Split(upExtAttDesc, '|', true);
        for (int i = 0; i < valueArray.Length; i++)
        {
            // The first three pipe-separated templates are stored under "0", "1" and "2" for
            // damage, mana and cooldown; later ones begin with a three-character attribute name
            // that becomes their key.
            if(i < 3)
            {
                this.upLvlDesc.Add(i.ToString(), valueArray[i]);
            }
            else
            {
                this.upLvlDesc.Add(valueArray[i].Substring(0, 3), valueArray[i].Substring(3));
            }
        }

        Type t = typeof(SkillExtAttribute.ExtAttType);
        Type dt = typeof(DescriptionAttribute);
        valueArray = StringUtil.Split(upExtAtt, '|', true);
        for (int j = 0; j < valueArray.Length; j++)
        {
            // Each pipe-separated entry belongs to the level equal to its position; "0" means no
            // extra attributes at that level and adds no key.
            if (valueArray[j] != "0")
            {
                SkillExtAttribute curLvlAtt = new SkillExtAttribute();

                string[] extArr = StringUtil.Split(valueArray[j], ',', true);
                foreach (string attKv in extArr)
                {
                    // An entry is a three-character ExtAttType member name followed by its value;
                    // the raw value is kept in showDescKeyValue for display, and Enum.Parse throws
                    // on an unknown name.
                    string attName = attKv.Substring(0, 3);
                    string attVal = attKv.Substring(3);
                    curLvlAtt.showDescKeyValue.Add(attName, attVal);

                    var eo = (SkillExtAttribute.ExtAttType)Enum.Parse(t, attName);
                    DescriptionAttribute obj = (DescriptionAttribute)Attribute.GetCustomAttribute(t.GetField(attName), dt);

                    float upValue = 0f;
                    if (!float.TryParse(attVal, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out upValue))
                    {
                        upValue = float.Parse(attVal.Substring(0, attVal.Length - 1), CultureInfo.InvariantCulture);
                    }

                    // The enum member's Description text names the SkillExtAttribute field that
                    // receives the parsed value, which uses the same trailing-character fallback
                    // as damage; a missing attribute or field makes this line throw.
                    curLvlAtt.GetType().GetField(obj.Description).SetValue(curLvlAtt, upValue);
                }

                this.extAttribute.Add(j, curLvlAtt);
            }
        }
    }
}
