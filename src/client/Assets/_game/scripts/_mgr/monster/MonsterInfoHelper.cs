/*
 * Builds MonsterItem records from configuration rows and keeps them in a static dictionary keyed
 * by monster prefab id, which GetMonsterItem reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterInfoHelper
{
    public MonsterInfoHelper()
    {
    }

    /// <summary>
    /// Public and static, so any code may read or change it; InitData stores only the first row for
    /// each id.
    /// </summary>
    public static Dictionary<StaticData.MonsterPrefabID, MonsterItem> m_MonsterList = new Dictionary<StaticData.MonsterPrefabID, MonsterItem>();

    public static void InitData(int id, string icon, string name, string nameShow,
           float hpUp, float mpUp, float pdUp, float armorUp, float resUp, float dpUp, float armorPpUp, float resPpUp, string rsUp, float consumeCUp,
          float hpBase, float mpBase, float pdBase, float asBase, float armor, float res, float mdBase, float dpBase, float armorPp, float resPp, float rsBase, float consumeCHp,
          float dropCrystal, float attackRange, string skillIds,
          float idlePro, float idleTick, float viewRange, float helpRange, float fightRange, float maxFollowDis, float mpResumPerBase)
    {

        // Parameters map by position onto fields with different names: name becomes prefabName,
        // nameShow becomes name, and idlePro and idleTick fill injuredRate and injuredTick. rsUp
        // stays a string.
        MonsterItem mItem = new MonsterItem();

        // The integer is cast to MonsterPrefabID without a range check, so any int is accepted as
        // a key.
        mItem.id = (StaticData.MonsterPrefabID)id;
        mItem.icon = icon;
        mItem.prefabName = name;
        mItem.name = nameShow;

        //upgrade value
        mItem.hpUpgrade = hpUp;
        mItem.mpUpgrade = mpUp;
        mItem.pdUpgrade = pdUp;
        mItem.armorUpgrade = armorUp;
        mItem.resUpgrade = resUp;
        mItem.dpUpgrade = dpUp;
        mItem.armorPPUpgrade = armorPpUp;
        mItem.resPPUpgrade = resPpUp;
        mItem.runSpdUpgrade = rsUp;
        mItem.reduceHPUpgrade = consumeCUp;


        mItem.hp = hpBase;
        mItem.mp = mpBase;
        mItem.pd = pdBase;
        mItem.attackSpd = asBase;
        mItem.armor = armor;
        mItem.res = res;
        mItem.md = mdBase;
        mItem.dp = dpBase;
        mItem.armorPP = armorPp;
        mItem.resPP = resPp;
        mItem.runSpd = rsBase;
        mItem.reduceHP = consumeCHp;
        mItem.dropCrystal = dropCrystal;

        mItem.attackRange = attackRange;

        mItem.skills = skillIds;
        mItem.injuredRate = idlePro;
        mItem.injuredTick = idleTick;

        // Attack speed and md have no upgrade column here, so their growth is set to zero.
        mItem.asUpgrade = 0.0f;
        mItem.mdUpgrade = 0.0f;


        mItem.viewRange = viewRange;
        mItem.helpRange = helpRange;
        mItem.fightRange = fightRange;
        mItem.maxFollowDis = maxFollowDis;
        mItem.mpResumeFactor = mpResumPerBase;

        // A repeated id is dropped silently, and the first row is kept.
        if (!(m_MonsterList.ContainsKey(mItem.id)))
        {
            m_MonsterList.Add(mItem.id, mItem);
        }

    }

    public static MonsterItem GetMonsterItem(StaticData.MonsterPrefabID id)
    {
        if (m_MonsterList.ContainsKey(id))
        {
            return m_MonsterList[id];
        }
        else
        {
            // null means no row exists for that id.
            return null;
        }
    }

}
