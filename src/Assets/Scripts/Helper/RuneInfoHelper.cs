/*
 * Stores rune definitions by id in a private instance, ignoring repeated ids with a warning, and
 * returns the runes whose IsCanUseInSkills accepts a given skill set.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneInfoHelper
{
    /// <summary>
    /// 符文信息
    /// </summary>
    private static readonly RuneInfoHelper inst = new RuneInfoHelper();

    private Dictionary<int, RuneItem> runeItems = new Dictionary<int, RuneItem>();
    public static void InitRuneInfo(int id, string name, string icon,
        string desc, int target, float rate, float effect, int buffid,
        int bufftime, float buffeffect, int state, string skillids)
    {
        // The first definition for an id is kept and later ones are only logged.
        if (!inst.runeItems.ContainsKey(id))
        {
            inst.runeItems.Add(id, new RuneItem(id, name, icon, desc, target, rate, effect, buffid, bufftime, buffeffect, state, skillids));
        }
        else
        {
            Debug.LogWarning("init rune info error! repeated id.");
        }
    }

    public static List<RuneItem> GetRuneItems(SkillItem[] skillIds)
    {
        // Builds a new list on each call, in dictionary enumeration order.
        List<RuneItem> rt = new List<RuneItem>();
        foreach (RuneItem item in inst.runeItems.Values)
        {
            if (item.IsCanUseInSkills(skillIds))
            {
                rt.Add(item);
            }
        }
        return rt;
    }
}
