public class MonsterItem
{
    private StaticData.MonsterPrefabID _id;
    public string icon;
    public string prefabName;
    public string name;
    //成长属性
    public float hpUpgrade;
    public float mpUpgrade;
    public float pdUpgrade;
    public float mdUpgrade;
    public float asUpgrade;
    public float armorUpgrade;
    public float armorPPUpgrade;
    public float resUpgrade;
    public float resPPUpgrade;
    public float dpUpgrade;
    public string runSpdUpgrade;
    public float reduceHPUpgrade;
    //------------CHARACTER------------------
    public float hp;
    public float mp;
    public float pd;

    public float attackSpd;
    public float armor;
    public float res;
    public float md;
    public float dp;
    public float armorPP;
    public float resPP;
    public float runSpd;
    public float reduceHP;
    public float dropCrystal;
    public float attackRange;
    public string skills;
    public float injuredRate;
    public float injuredTick;
    public float viewRange;
    public float helpRange;
    public float fightRange;
    public float maxFollowDis;

    public float mpResumeFactor;

    public MonsterItem()
    {

    }

    public StaticData.MonsterPrefabID id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
            // Setting id also overwrites prefabName with the enum member's name, so any custom
            // prefabName must be set after id. Values with no named member give null.
            prefabName = System.Enum.GetName(typeof(StaticData.MonsterPrefabID), _id);
        }
    }

    /// <summary>
    /// hp基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetHPBase(int lvl)
    {
        // Example: hp 200, hpUpgrade 20, lvl 3 gives 260.
        return hp + lvl * hpUpgrade;
    }

    /// <summary>
    /// mp基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetMPBase(int lvl)
    {
        // Always returns 100000, whatever lvl, mp and mpUpgrade are.
        return 100000;
    }

    /// <summary>
    /// 物理伤害基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetPDBase(int lvl)
    {
        return pd + lvl * pdUpgrade;
    }

    /// <summary>
    /// 物理减伤 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetPRBase(int lvl)
    {
        return armor + lvl * armorUpgrade;
    }

    /// <summary>
    /// 法术伤害 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetMDBase(int lvl)
    {
        return md + lvl * mdUpgrade;
    }

    /// <summary>
    ///  法术抗性 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetMRBase(int lvl)
    {
        return res + lvl * resUpgrade;
    }

    /// <summary>
    /// 暴击概率 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetCriRateBase(int lvl)
    {
        // Critical rate comes from the dp fields.
        return dp + lvl * dpUpgrade;
    }

    /// <summary>
    /// 物理穿透 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetArmorPpBase(int lvl)
    {
        return armorPP + lvl * armorPPUpgrade;
    }

    /// <summary>
    /// 法术穿透 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetResPpBase(int lvl)
    {
        return resPP + lvl * resPPUpgrade;
    }

    /// <summary>
    /// 每次魔法恢复 基础成长值
    /// </summary>
    /// <param name="lvl"></param>
    /// <returns></returns>
    public float GetMPResumePerBase(int lvl)
    {
        // Example: lvl 50 with mpResumeFactor 2 gives 0.75.
        return (1 + lvl / 100f) / mpResumeFactor;
    }
}
