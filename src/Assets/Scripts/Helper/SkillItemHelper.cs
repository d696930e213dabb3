/*
 * Registers skill definitions by id in a sorted dictionary, so every list query returns skills in
 * ascending id order. Skills arrive either pre-built or as raw fields, and only the first
 * definition per id is kept. Queries filter by role with default skills left out, by a list of
 * ids, or by a list of ids plus a key.
 */
using System.Collections.Generic;
using UnityEngine;
using static StaticData;

public class SkillItemHelper
{
    private static SkillItemHelper inst = new SkillItemHelper();
    private SortedDictionary<int, SkillItem> m_SkillItem = new SortedDictionary<int, SkillItem>();

    /// <summary>
    /// 初始化技能数据
    /// </summary>
    /// <param name="sItem"></param>
    public static void InitData(SkillItem sItem)
    {
        SkillItemHelper.AddSkillItem(sItem);
    }

    /// <summary>
    /// 初始化技能数据
    /// </summary>
    public static void InitData(int skillId, string name, string key, string iconName, string desc, bool defaultSkill,
            int useLvl, float cdTime, int mp, float hurtP, float hurtM, int hitKind, float penetrationForce, float incantTime,
            float dischargeTime, float dischargePerTime, string operation, float stuffUp, int suite, string upNeedMny,
            string upNeedRmb, string upDesc, string upMp, string upCD, string upHurt, string upEffect,
            float pieceCount, float distance, int role)
    {
        SkillItem sItem = new SkillItem();
        sItem.id = skillId;
        sItem.name = name;
        sItem.role = (RoleAct)role;
        sItem.key = key;
        sItem.desc = desc;
        sItem.icon = iconName;
        sItem.defaultSkill = defaultSkill;

        sItem.useLvl = useLvl;
        sItem.cdTime = cdTime;
        sItem.skillMP = mp;
        sItem.hurtP = hurtP;
        sItem.hurtM = hurtM;
        sItem.hitKind = (SkillHitKind)hitKind;
        sItem.penetrationForce = penetrationForce;

        sItem.incantTime = incantTime;
        sItem.dischargeTime = dischargeTime;
        sItem.dischargePerTime = dischargePerTime;

        sItem.pieceCount = pieceCount;
        sItem.distance = distance;

        // operation needs at least three digit characters; subtracting 48 turns '1' into 1, so
        // "101" gives canBreakOut true, incantCanMove false and dischargeCanMove true. Fewer
        // characters throw IndexOutOfRangeException.
        char[] str = operation.ToCharArray();
        sItem.canBreakOut = (str[0] - 48) == 1;
        sItem.incantCanMove = (str[1] - 48) == 1;
        sItem.dischargeCanMove = (str[2] - 48) == 1;

        sItem.suite = suite;

        sItem.InitUpSkill(upNeedMny, upNeedRmb, upHurt, upMp, upCD, upEffect, upDesc);

        SkillItemHelper.AddSkillItem(sItem);
    }

    private static void AddSkillItem(SkillItem item)
    {
        // A repeated id is dropped silently, so the earlier definition stays.
        if (!inst.m_SkillItem.ContainsKey(item.id))
        {
            inst.m_SkillItem.Add(item.id, item);
        }
    }

    /// <summary>
    /// 通过RoleID获得技能列表
    /// </summary>
    /// <param name="role">角色ID</param>
    /// <returns></returns>
    public static List<SkillItem> GetGameSkillList(RoleAct role)
    {
        List<SkillItem> _skillItems = new List<SkillItem>();
        foreach (KeyValuePair<int, SkillItem> item in inst.m_SkillItem)
        {
            if (item.Value.role == role)
            {
                // Default skills of the role are left out of this list.
                if (!item.Value.defaultSkill)
                {
                    _skillItems.Add(item.Value);
                }
            }
        }
        return _skillItems;
    }

    public static List<SkillItem> GetGameSkillList(int[] skillIds)
    {
        List<SkillItem> skillItems = new List<SkillItem>();
        for (int i = 0; i < skillIds.Length; i++)
        {
            // Unknown ids are skipped; the order follows skillIds and repeated ids appear
            // repeatedly.
            if (inst.m_SkillItem.ContainsKey(skillIds[i]))
            {
                skillItems.Add(inst.m_SkillItem[skillIds[i]]);
            }
        }
        return skillItems;
    }

    public static List<SkillItem> GetKeySkillList(int[] skillIds, string key)
    {
        List<SkillItem> skillItems = new List<SkillItem>();
        List<SkillItem> skills = SkillItemHelper.GetGameSkillList(skillIds);
        for (int i = 0; i < skills.Count; i++)
        {
            // Exact, case-sensitive match on key.
            if (skills[i].key == key)
            {
                skillItems.Add(skills[i]);
            }
        }
        return skillItems;
    }

    public static SkillItem GetGameSkill(int skillId)
    {
        return inst.m_SkillItem.ContainsKey(skillId) ? inst.m_SkillItem[skillId] : null;
    }

    public static SkillItem[] GetAllSkills()
    {
        if (inst.m_SkillItem.Count == 0)
        {
            // Returns null, not an empty array, when no skills are loaded.
            return null;
        }
        SkillItem[] items = new SkillItem[inst.m_SkillItem.Count];
        inst.m_SkillItem.Values.CopyTo(items, 0);
        return items;
    }

    public static RoleAct GetGameSkillRole(int skillId)
    {
        SkillItem item;
        inst.m_SkillItem.TryGetValue(skillId, out item);
        if (item != null)
        {
            return item.role;
        }
        // An unknown id yields AnyOne.
        return RoleAct.AnyOne;
    }
}
