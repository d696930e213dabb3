/*
 * Describes one hero's static attributes as read from a configuration row: classification codes,
 * per-stat base and per-level growth factors, the default item for each equipment slot, skill ids
 * and display resources. The long constructor parses the comma-separated string fields into int
 * arrays and a slot-to-item dictionary. The Get*Base methods then compute level-scaled values,
 * mostly as base plus level times growth. Equality is decided by id, and ordering uses id plus the
 * gem type code.
 */
using System;
using System.Collections.Generic;

public class HeroAttrDefault : IEquatable<HeroAttrDefault>, IComparable<HeroAttrDefault>
{
    #region base property
    public int id { get; set; }

    public string name { get; set; }

    public string prefabName { get; set; }

    public string desc { get; set; }

    public int[] types { get; set; }
    /// <summary>
    /// These four properties read fixed positions of types: index 0 is gem type, 1 attack range, 2
    /// battle type and 3 battle position. An array shorter than four throws
    /// IndexOutOfRangeException when the missing position is read.
    /// </summary>
    public GameValueDefine.GEM_TYPE type { get { return (GameValueDefine.GEM_TYPE)types[0]; } }
    public GameValueDefine.ATTACK_RANGE_TYPE attackRangeType { get { return (GameValueDefine.ATTACK_RANGE_TYPE)types[1]; } }
    public GameValueDefine.BATTLE_TYPE battleType { get { return (GameValueDefine.BATTLE_TYPE)types[2]; } }
    public GameValueDefine.BATTLE_POSTION battlePosition { get { return (GameValueDefine.BATTLE_POSTION)types[3]; } }

    public float attackSpd { get; set; }

    public float hpFactor { get; set; }
    public float hpUpFactor { get; set; }

    public float mpFactor { get; set; }
    public float mpUpFactor { get; set; }

    public float mpResumeFactor { get; set; }

    public float attackFactor { get; set; }
    public float attackUpFactor { get; set; }

    public float drwnFactor { get; set; }
    public float drwnUpFactor { get; set; }

    public float skillDgFactor { get; set; }
    public float skillDgUpFactor { get; set; }

    public float magicDrFactor { get; set; }
    public float magicDrUpFactor { get; set; }

    public float CRIFactor { get; set; }
    public float CRIUpFactor { get; set; }

    public float criticalFactor { get; set; }
    public float criticalUpFactor { get; set; }

    #endregion
    /// <summary>
    /// Maps each equipment slot to its default item id. Only the long constructor fills it; the
    /// parameterless one leaves it empty.
    /// </summary>
    public Dictionary<GameValueDefine.ROLE_EQUIP, int> equips = new Dictionary<GameValueDefine.ROLE_EQUIP, int>();

    public HeroAttrDefault()
    {
    }

    /// <summary>
    /// aspd，hpfactor，hpUpFactor，mpfactor，mpUpFactor，mpresumefactor，attackfactor，attackUpFactor，drwnfactor，drwnUpFactor，skillDgfactor，skillDgUpFactor，magicDrfactor，magicDrUpFactor，crifactor，criUpFactor，criticalfactor，criticalUpFactor
    /// </summary>
    public HeroAttrDefault(int id, string name, string prefabName, string type, string desc
        , float aspd
        , float hpfactor, float hpUpFactor
        , float mpfactor, float mpUpFactor, float mpresumefactor
        , float attackfactor, float attackUpFactor
        , float drwnfactor, float drwnUpFactor
        , float skillDgfactor, float skillDgUpFactor
        , float magicDrfactor, float magicDrUpFactor
        , float crifactor, float criUpFactor
        , float criticalfactor, float criticalUpFactor
        , string equips, string skills, int defaultSkill, float rsBase, int comboGemEnerge
        , string iconName, string resPath, string star, int openLv)
    {
        this.id = id;

        this.name = name;

        this.prefabName = prefabName;

        // The type string is split on commas into ints, and their order must follow the index
        // layout read by the type, attackRangeType, battleType and battlePosition properties.
        types = StringUtil.toInt(StringUtil.Split(type, ',', true));

        this.desc = desc;

        this.attackSpd = aspd;

        this.hpFactor = hpfactor;
        this.hpUpFactor = hpUpFactor;

        this.mpFactor = mpfactor;
        this.mpUpFactor = mpUpFactor;

        mpResumeFactor = mpresumefactor;

        this.attackFactor = attackfactor;
        this.attackUpFactor = attackUpFactor;

        drwnFactor = drwnfactor;
        this.drwnUpFactor = drwnUpFactor;

        skillDgFactor = skillDgfactor;
        this.skillDgUpFactor = skillDgUpFactor;

        magicDrFactor = magicDrfactor;
        this.magicDrUpFactor = magicDrUpFactor;

        CRIFactor = crifactor;
        CRIUpFactor = criUpFactor;

        criticalFactor = criticalfactor;
        this.criticalUpFactor = criticalUpFactor;

        // equips must be comma-separated integers in slot,item pairs; for example "1,1001,2,2001"
        // yields slot 1 → 1001 and slot 2 → 2001. An odd count reads past the end and throws. A
        // repeated slot throws ArgumentException from Add, and an empty or non-numeric entry makes
        // int.Parse throw FormatException.
        int[] equipIDs = Array.ConvertAll<string, int>(equips.Split(new char[] { ',' }), delegate(string s) { return int.Parse(s); });
        for (int i = 0; i < equipIDs.Length; i += 2)
        {
            this.equips.Add((GameValueDefine.ROLE_EQUIP)equipIDs[i], equipIDs[i + 1]);
        }

        // skills is a comma list of ints, parsed with the same int.Parse rules as equips.
        this.skills = Array.ConvertAll<string, int>(skills.Split(new char[] { ',' }), delegate(string s) { return int.Parse(s); });
        this.defaultSkill = defaultSkill;

        this.rsBase = rsBase;

        this.comboGemEnerge = comboGemEnerge;

        this.iconName = iconName;

        this.resPath = resPath;

        // star is parsed the same way as the type string.
        this.star = StringUtil.toInt(StringUtil.Split(star, ',', true));

        this.openLv = openLv;
    }

    public int[] skills { get; set; }

    public int defaultSkill { get; set; }

    public float rsBase { get; set; }

    public int comboGemEnerge { get; set; }

    public int[] star { get; set; }

    public string iconName { get; set; }

    public String resPath { get; set; }

    public int openLv { get; set; }

    public StaticData.RoleSkills[] GetRoleSkills()
    {
        // Casts each stored skill id straight to the enum, with no check that the value is
        // defined.
        return Array.ConvertAll<int, StaticData.RoleSkills>(skills, delegate(int s) { return (StaticData.RoleSkills)s; });
    }

    /// <summary>
    /// Checks null, then same reference, then exact runtime type, and only then defers to the id
    /// comparison.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if (object.ReferenceEquals(this, obj))
            return true;

        if (this.GetType() != obj.GetType())
            return false;

        return this.Equals(obj as HeroAttrDefault);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public bool Equals(HeroAttrDefault had)
    {

        if (had == null) return false;
        if ((object)this == (object)had) return true;
        return this.id == had.id;
    }

    public int GetDefaultEquipID(GameValueDefine.ROLE_EQUIP equipPos)
    {
        // The dictionary indexer throws KeyNotFoundException when equipPos has no entry in equips.
        return equips[equipPos];
    }

    /// <summary>
    /// Lets a hero be matched directly against a raw id, without building another instance.
    /// </summary>
    public bool Equals(int id)
    {
        return this.id == id;
    }

    public int CompareTo(HeroAttrDefault had)
    {
        if (had == null) return -1;
        // A null argument returns -1, so this instance precedes null. Otherwise the key is id plus
        // gem type code: id 3 with type 2 gives 5 and id 4 with type 0 gives 4, so the second
        // sorts first.
        return (id + (int)type).CompareTo(had.id + (int)had.type);
    }

    /// <summary>
    /// hp基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetHPBase(int lvl)
    {
        // Linear growth: with hpFactor 500, hpUpFactor 40 and lvl 10 the result is 500 + 400 =
        // 900. The MP, PD, PR, MD, MR, CriRate and CriHurt methods follow the same pattern with
        // their own factor pairs.
        return hpFactor + lvl * hpUpFactor;
    }

    /// <summary>
    /// mp基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetMPBase(int lvl)
    {
        return mpFactor + lvl * mpUpFactor;
    }

    /// <summary>
    /// 物理伤害基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetPDBase(int lvl)
    {
        return attackFactor + lvl * attackUpFactor;
    }

    /// <summary>
    /// 物理减伤 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetPRBase(int lvl)
    {
        return drwnFactor + lvl * drwnUpFactor;
    }

    /// <summary>
    /// 法术伤害 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetMDBase(int lvl)
    {
        return skillDgFactor + lvl * skillDgUpFactor;
    }

    /// <summary>
    ///  法术抗性 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetMRBase(int lvl)
    {
        return magicDrFactor + lvl * magicDrUpFactor;
    }

    /// <summary>
    /// 暴击概率 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetCriRateBase(int lvl)
    {
        return CRIFactor + lvl * CRIUpFactor;
    }

    /// <summary>
    /// 暴击伤害 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetCriHurtBase(int lvl)
    {
        return criticalFactor + lvl * criticalUpFactor;
    }

    public float GetMPResumePerBase(int lvl)
    {
        // For example, lvl 50 and mpResumeFactor 2 give (1 + 0.5) / 2 = 0.75. A zero factor gives
        // float infinity, not an exception.
        return (1 + lvl / 100f) / (mpResumeFactor);
    }
}
