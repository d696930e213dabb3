/*
 * Stores a map's spawn entries in one list per difficulty: five named lists plus a catch-all used
 * for any mode value that matches none of them. AddInfo fills the lists by parsing a mode name to
 * choose one. Every query then picks a list the same way, by casting an int mode to the difficulty
 * enum or by parsing a string. Counts, wave IDs, entry lookups and the monster level are each read
 * from that one list, while GetAllSpawnMonsterInfos joins all six.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapSpawnMonsterInfo
{
    /// <summary>
    /// Catch-all list, used when the mode is none of EASY, NORMAL, HARD, HELL or INCUBUS.
    /// </summary>
    public List<SpawnMonsterInfo> m_SpawnMonsterInfo = new List<SpawnMonsterInfo>();
    public List<SpawnMonsterInfo> m_SpawnMonsterInfoEasy = new List<SpawnMonsterInfo>();
    public List<SpawnMonsterInfo> m_SpawnMonsterInfoNormal = new List<SpawnMonsterInfo>();
    public List<SpawnMonsterInfo> m_SpawnMonsterInfoHard = new List<SpawnMonsterInfo>();
    public List<SpawnMonsterInfo> m_SpawnMonsterInfoHell = new List<SpawnMonsterInfo>();
    public List<SpawnMonsterInfo> m_SpawnMonsterInfoIncubus = new List<SpawnMonsterInfo>();

    /// <summary>
    /// Scratch list that GetAllWave clears and refills on each call.
    /// </summary>
    private ArrayList waveList = new ArrayList();

    /// <summary>
    /// spawnKey is not kept; every list starts empty and is filled only through AddInfo.
    /// </summary>
    public MapSpawnMonsterInfo(string spawnKey)
    {
    }

    public void AddInfo(SpawnMonsterInfo info, string mode)
    {
        // ToUpper makes the name case-insensitive, so "easy" maps to EASY. Enum.Parse throws on an
        // unknown name before any list changes, while a numeric string such as "7" parses to an
        // undefined value and lands in the catch-all list.
        GameValueDefine.PVE_DIFFICULTY_MODE modeEnum = (GameValueDefine.PVE_DIFFICULTY_MODE)Enum.Parse(typeof(GameValueDefine.PVE_DIFFICULTY_MODE), mode.ToUpper() );
        {
            switch (modeEnum)
            {
                // Entries are appended, so list order is insertion order, and GetWaveIDWithCount
                // and GetSpawnMonsterLv depend on that order.
                case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                    m_SpawnMonsterInfoEasy.Add(info);
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                    m_SpawnMonsterInfoNormal.Add(info);
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                    m_SpawnMonsterInfoHard.Add(info);
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                    m_SpawnMonsterInfoHell.Add(info);
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                    m_SpawnMonsterInfoIncubus.Add(info);
                    break;
                default:
                    m_SpawnMonsterInfo.Add(info);
                    break;
            }
        }
    }
	
	/// <summary>
	/// The result equals the number of entries in the chosen list, duplicates included: WavIds 1,
	/// 1, 2 give 3. An int that matches no difficulty casts without error and reads the catch-all
	/// list.
	/// </summary>
	public int GetAllWave(int mode)
	{
        // Cleared first so counts from earlier calls do not add up.
        waveList.Clear();

        try
        {
            switch ((GameValueDefine.PVE_DIFFICULTY_MODE)mode)
            {
                case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                    foreach (SpawnMonsterInfo sm in m_SpawnMonsterInfoEasy)
                    {
                        waveList.Add(sm.WavId);
                    }
                    return waveList.Count;
                case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                    foreach (SpawnMonsterInfo sm in m_SpawnMonsterInfoNormal)
                    {
                        waveList.Add(sm.WavId);
                    }
                    return waveList.Count;
                case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                    foreach (SpawnMonsterInfo sm in m_SpawnMonsterInfoHard)
                    {
                        waveList.Add(sm.WavId);
                    }
                    return waveList.Count;
                case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                    foreach (SpawnMonsterInfo sm in m_SpawnMonsterInfoHell)
                    {
                        waveList.Add(sm.WavId);
                    }
                    return waveList.Count;
                case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                    foreach (SpawnMonsterInfo sm in m_SpawnMonsterInfoIncubus)
                    {
                        waveList.Add(sm.WavId);
                    }
                    return waveList.Count;
                default:
                     foreach (SpawnMonsterInfo sm in m_SpawnMonsterInfo)
                    {
                        waveList.Add(sm.WavId);
                    }
                    return waveList.Count;
            }
        }
        catch
        {
            // Any exception while gathering, such as a null entry, is logged with the mode and
            // reported as 0 waves.
            Debug.LogWarning("GetWaveCount Error!" + mode);
            return 0;
        }
	}

    /// <summary>
    /// waveCount is a zero-based position, not a wave ID: with WavIds 10 and 20 in the list, 1
    /// gives 20 and 2 gives 0. A negative position makes the list indexer throw, and a returned 0
    /// cannot be told apart from a real WavId of 0.
    /// </summary>
    public int GetWaveIDWithCount(int waveCount, int mode)
    {
        // Each case checks only the upper bound before indexing.
        switch ((GameValueDefine.PVE_DIFFICULTY_MODE)mode)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                if (waveCount < m_SpawnMonsterInfoEasy.Count)
                    return m_SpawnMonsterInfoEasy[waveCount].WavId;
                else
                    return 0;
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                if (waveCount < m_SpawnMonsterInfoNormal.Count)
                    return m_SpawnMonsterInfoNormal[waveCount].WavId;
                else
                    return 0;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                if (waveCount < m_SpawnMonsterInfoHard.Count)
                    return m_SpawnMonsterInfoHard[waveCount].WavId;
                else
                    return 0;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                if (waveCount < m_SpawnMonsterInfoHell.Count)
                    return m_SpawnMonsterInfoHell[waveCount].WavId;
                else
                    return 0;
            case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                if (waveCount < m_SpawnMonsterInfoIncubus.Count)
                    return m_SpawnMonsterInfoIncubus[waveCount].WavId;
                else
                    return 0;
            default:
                if (waveCount < m_SpawnMonsterInfo.Count)
                    return m_SpawnMonsterInfo[waveCount].WavId;
                else
                    return 0;
        }
    }

    /// <summary>
    /// Unlike AddInfo, this does not upper-case the name, so the name must match the enum member's
    /// case exactly, and an unknown name throws out of this method. For the same difficulty the
    /// count matches GetAllWave.
    /// </summary>
    public int GetSpawnWavCount(string mode)
    {
        List<SpawnMonsterInfo> info;

        GameValueDefine.PVE_DIFFICULTY_MODE modeEnum = (GameValueDefine.PVE_DIFFICULTY_MODE)Enum.Parse(typeof(GameValueDefine.PVE_DIFFICULTY_MODE), mode );
        {
            switch (modeEnum)
            {
                case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                    info = m_SpawnMonsterInfoEasy;
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                    info = m_SpawnMonsterInfoNormal;
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                    info = m_SpawnMonsterInfoHard;
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                    info = m_SpawnMonsterInfoHell;
                    break;
                case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                    info = m_SpawnMonsterInfoIncubus;
                    break;
                default:
                    info = m_SpawnMonsterInfo;
                    break;
            }
        }

        // The lists are public fields, so this guard covers a list set to null from outside.
        if (info != null)
            return info.Count;

        return 0;
    }

    /// <summary>
    /// Adds up GetSpawnMonsterCount over every entry of the chosen difficulty: entries of 3 and 5
    /// give 8, and an empty list gives 0.
    /// </summary>
    public int GetSpawnMonsterAllCount(int mode)
    {
        int spawnAllCount = 0;

        switch ((GameValueDefine.PVE_DIFFICULTY_MODE)mode)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                foreach (SpawnMonsterInfo smi in m_SpawnMonsterInfoEasy)
                {
                    spawnAllCount += smi.GetSpawnMonsterCount();
                }
                break;
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                foreach (SpawnMonsterInfo smi in m_SpawnMonsterInfoNormal)
                {
                    spawnAllCount += smi.GetSpawnMonsterCount();
                }
                break;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                foreach (SpawnMonsterInfo smi in m_SpawnMonsterInfoHard)
                {
                    spawnAllCount += smi.GetSpawnMonsterCount();
                }
                break;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                foreach (SpawnMonsterInfo smi in m_SpawnMonsterInfoHell)
                {
                    spawnAllCount += smi.GetSpawnMonsterCount();
                }
                break;
            case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                foreach (SpawnMonsterInfo smi in m_SpawnMonsterInfoIncubus)
                {
                    spawnAllCount += smi.GetSpawnMonsterCount();
                }
                break;
            default:
                foreach (SpawnMonsterInfo smi in m_SpawnMonsterInfo)
                {
                    spawnAllCount += smi.GetSpawnMonsterCount();
                }
                break;
        }
        return spawnAllCount;
    }

    /// <summary>
    /// Returns the stored list itself, so changes the caller makes alter this object's data.
    /// </summary>
    public List<SpawnMonsterInfo> GetSpawnMonsterInfos(int mode)
    {
        switch ((GameValueDefine.PVE_DIFFICULTY_MODE)mode)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                
                return m_SpawnMonsterInfoEasy;
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                
                return m_SpawnMonsterInfoNormal;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                
                return m_SpawnMonsterInfoHard;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:

                return m_SpawnMonsterInfoHell;
            case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                
                return m_SpawnMonsterInfoIncubus;
            default:
                return m_SpawnMonsterInfo;
        }
    }

    /// <summary>
    /// FindAll builds a new list of every entry with the given WavId, which is empty when none
    /// match.
    /// </summary>
    public List<SpawnMonsterInfo> GetSpawnMonsterInfos(int mode, int wavId)
    {
        switch ((GameValueDefine.PVE_DIFFICULTY_MODE)mode)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                
                return m_SpawnMonsterInfoEasy.FindAll(smi => smi.WavId == wavId);
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:

                return m_SpawnMonsterInfoNormal.FindAll(smi => smi.WavId == wavId);
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:

                return m_SpawnMonsterInfoHard.FindAll(smi => smi.WavId == wavId);
            case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                
                return m_SpawnMonsterInfoHell.FindAll(smi => smi.WavId == wavId);
            case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                
                return m_SpawnMonsterInfoIncubus.FindAll(smi => smi.WavId == wavId);
            default:
                return m_SpawnMonsterInfo.FindAll(smi => smi.WavId == wavId);
        }
    }

    /// <summary>
    /// team is compared with WavId. Find returns the first matching entry in list order, or the
    /// type's default when none match.
    /// </summary>
    public SpawnMonsterInfo GetSpawnMonsterInfo(int mode, int team)
    {
        switch ((GameValueDefine.PVE_DIFFICULTY_MODE)mode)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:

                return m_SpawnMonsterInfoEasy.Find(smi => smi.WavId == team);
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:

                return m_SpawnMonsterInfoNormal.Find(smi => smi.WavId == team);
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:

                return m_SpawnMonsterInfoHard.Find(smi => smi.WavId == team);
            case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:

                return m_SpawnMonsterInfoHell.Find(smi => smi.WavId == team);
            case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:

                return m_SpawnMonsterInfoIncubus.Find(smi => smi.WavId == team);
            default:
                return m_SpawnMonsterInfo.Find(smi => smi.WavId == team);
        }
    }

    /// <summary>
    /// An entry must match the WavId and pass IsContainsName; the first such entry in list order is
    /// returned, or the default when none does.
    /// </summary>
    public SpawnMonsterInfo GetSpawnMonsterInfo(int mode, int wavId, string monsterNames)
    {
        switch ((GameValueDefine.PVE_DIFFICULTY_MODE)mode)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                return m_SpawnMonsterInfoEasy.Find(smi => smi.WavId == wavId && smi.IsContainsName(monsterNames));
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                return m_SpawnMonsterInfoNormal.Find(smi => smi.WavId == wavId && smi.IsContainsName(monsterNames));
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                return m_SpawnMonsterInfoHard.Find(smi => smi.WavId == wavId && smi.IsContainsName(monsterNames));
            case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                return m_SpawnMonsterInfoHell.Find(smi => smi.WavId == wavId && smi.IsContainsName(monsterNames));
            case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                return m_SpawnMonsterInfoIncubus.Find(smi => smi.WavId == wavId && smi.IsContainsName(monsterNames));
            default:
                return m_SpawnMonsterInfo.Find(smi => smi.WavId == wavId && smi.IsContainsName(monsterNames));
        }
    }

    /// <summary>
    /// Only the first entry's MonsterLv is read. An empty list or an unknown or case-mismatched
    /// name throws inside the try, so both cases log the same error and return 0.
    /// </summary>
    public int GetSpawnMonsterLv(string mode)
    {
        try
        {
            GameValueDefine.PVE_DIFFICULTY_MODE modeEnum = (GameValueDefine.PVE_DIFFICULTY_MODE)Enum.Parse(typeof(GameValueDefine.PVE_DIFFICULTY_MODE), mode );
            {
                switch (modeEnum)
                {
                    case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                        return m_SpawnMonsterInfoEasy[0].MonsterLv;
                    case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                        return m_SpawnMonsterInfoNormal[0].MonsterLv;
                    case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                        return m_SpawnMonsterInfoHard[0].MonsterLv;
                    case GameValueDefine.PVE_DIFFICULTY_MODE.HELL:
                        return m_SpawnMonsterInfoHell[0].MonsterLv;
                    case GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS:
                        return m_SpawnMonsterInfoIncubus[0].MonsterLv;
                    default:
                        return m_SpawnMonsterInfo[0].MonsterLv;
                }
            }
        }
        catch
        {
            Debug.LogError("There was no Monster Info!");
        }
        return 0;
    }

    /// <summary>
    /// Builds a new list in the order catch-all, Easy, Normal, Hard, Hell, Incubus; adding to it or
    /// removing from it leaves the stored lists unchanged.
    /// </summary>
    public List<SpawnMonsterInfo> GetAllSpawnMonsterInfos()
    {
        List<SpawnMonsterInfo> spawnInfos = new List<SpawnMonsterInfo>();

        spawnInfos.AddRange(m_SpawnMonsterInfo);
        spawnInfos.AddRange(m_SpawnMonsterInfoEasy);
        spawnInfos.AddRange(m_SpawnMonsterInfoNormal);
        spawnInfos.AddRange(m_SpawnMonsterInfoHard);
        spawnInfos.AddRange(m_SpawnMonsterInfoHell);
        spawnInfos.AddRange(m_SpawnMonsterInfoIncubus);

        return spawnInfos;
    }
}
