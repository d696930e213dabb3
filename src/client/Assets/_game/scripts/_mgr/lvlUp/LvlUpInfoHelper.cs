/*
 * Holds, per player level, the text to show on level-up for each category (PVE, PVP, task, trap,
 * hero). InitXmlData fills it from parsed data and GetInfo reads it back.
 */
using System.Collections.Generic;
using UnityEngine;


public class LvlUpInfoHelper : MonoBehaviour
{

    public class lvlInfo
    {
        /// <summary>
        /// Only categories with a non-empty text get a key, so callers must check for the key
        /// before reading it.
        /// </summary>
        public Dictionary<LevInfoType, string> infoLen = new Dictionary<LevInfoType, string>();
        public int lvl = 0;
    }

    public static Dictionary<int, lvlInfo> m_LevInfoDic = new Dictionary<int, lvlInfo>();

    //parse the lvlup Info


    public static void InitXmlData(int lvl, string pvp, string pve, string hero, string trap, string task)
    {
        lvlInfo lvlUpInfo = new lvlInfo();
        if (!string.IsNullOrEmpty(pve))
        {
            lvlUpInfo.infoLen.Add(LevInfoType.PVE, pve);
        }

        if (!string.IsNullOrEmpty(pvp))
        {
            lvlUpInfo.infoLen.Add(LevInfoType.PVP, pvp);
        }

        if (!string.IsNullOrEmpty(task))
        {
            lvlUpInfo.infoLen.Add(LevInfoType.TASK, task);
        }

        if (!string.IsNullOrEmpty(trap))
        {
            lvlUpInfo.infoLen.Add(LevInfoType.TRAP, trap);
        }

        if (!string.IsNullOrEmpty(hero))
        {
            lvlUpInfo.infoLen.Add(LevInfoType.HERO, hero);
        }


        lvlUpInfo.lvl = lvl;

        // When a level arrives twice, the first record stays and the later one is dropped.
        if (!m_LevInfoDic.ContainsKey(lvlUpInfo.lvl))
        {
            m_LevInfoDic.Add(lvlUpInfo.lvl, lvlUpInfo);
        }

    }

    public enum LevInfoType
    {
        PVP,
        PVE,
        TRAP,
        HERO,
        TASK,
        LVL,
        NEW
    }

    public static lvlInfo GetInfo(int lv)
    {
        if (m_LevInfoDic.ContainsKey(lv))
        {
            return m_LevInfoDic[lv];
        }

        // null means no record exists for that level.
        return null;
    }
}
