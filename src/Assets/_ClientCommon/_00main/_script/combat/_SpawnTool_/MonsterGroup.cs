/*
 * Tracks one group's monsters, players and kill tally. The constructor adds up, across every
 * registered MonsterSpawn, how many monsters the difficulty will spawn, and takes the guard HP
 * from the matching PlayerGroup. SpawnMonster creates or reuses a MonsterInfo keyed by objid,
 * binds it to the MonsterAttribute on the spawned object and adds it to RoleInfo's global list.
 * DestroyMonster, OnMonsterDead and DestroyGroup undo that registration. IsCanSpawn allows a new
 * wave only when no spawn is in progress and no listed monster is alive.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;

public class MonsterGroup
{
    private int m_GroupID;

    public int guardHPBase = 100;

    public bool isGameOver;

    /// <summary>
    /// Keyed by network objid; a repeated objid reuses its entry.
    /// </summary>
    public Dictionary<int, MonsterInfo> m_MonsterList = new Dictionary<int, MonsterInfo>();

    public List<PlayerInfo> m_PlayerList = new List<PlayerInfo>();

    public Dictionary<int, ArrayList> m_MonsterToWave = new Dictionary<int, ArrayList>();

    public int birthAllMonstersCount;

    /// <summary>
    /// Kills per monster type, counted only in stand-alone play.
    /// </summary>
    public Dictionary<StaticData.MonsterPrefabID, int> mKillMonster = new Dictionary<StaticData.MonsterPrefabID, int>();

    private int m_CurSpawnMonsterInfoIndex;

    private int m_DifficultyMode;

    public string m_Waves;

    public int m_GTimes;

    public float guardFloatEnd;

    private bool m_Spawned;

    private int m_AutoSpawnNextTime;

    private bool m_Spawning;

    private int m_CurTeamMonsterCount;

    public MonsterGroup(int groupID, int difficultyMode)
    {
        m_GroupID = groupID;
        m_DifficultyMode = difficultyMode;
        foreach (MonsterSpawn value in MonsterSpawn.Instances.Values)
        {
            birthAllMonstersCount += value.m_MapSpawnMonsterInfo.GetSpawnMonsterAllCount(m_DifficultyMode);
        }
        PlayerGroup playerGroup = PlayerGroup.GetPlayerGroup(groupID);
        if (playerGroup != null)
        {
            guardHPBase = playerGroup.m_GuardHP;
        }
    }

    /// <summary>
    /// Returns true on the first call only; every later call returns false.
    /// </summary>
    public bool NeedStartSpawn()
    {
        bool result = !m_Spawned;
        m_Spawned = true;
        return result;
    }

    public void OnPlayerDisconnected(PlayerInfo roleInfo)
    {
        m_PlayerList.Remove(roleInfo);
    }

    /// <summary>
    /// Clears each monster's team, removes it from the global role list and destroys its object,
    /// then empties the dictionary.
    /// </summary>
    public void DestroyGroup()
    {
        m_Spawning = false;
        foreach (MonsterInfo value in m_MonsterList.Values)
        {
            if (value != null)
            {
                value.m_Team = 0;
                RoleInfo.DelInRoleList(value);
                GameObject.Destroy(value.m_RoleAttribute.gameObject);
            }
        }
        m_MonsterList.Clear();
    }

    /// <summary>
    /// Removes the monster from this group only; unlike DestroyMonster, it leaves the monster in
    /// RoleInfo's list.
    /// </summary>
    public void OnMonsterCross(MonsterAttribute monster)
    {
        MonsterInfo monsterInfo = (MonsterInfo)monster.m_Player;
        if (m_MonsterList.ContainsKey(monsterInfo.objid))
        {
            m_MonsterList.Remove(monsterInfo.objid);
        }
    }

    /// <summary>
    /// Removal happens in every mode; the kill tally below is kept only when stand-alone.
    /// </summary>
    public void OnMonsterDead(MonsterAttribute monster)
    {
        DestroyMonster(monster);
        if (!ConfigSingle.stand_alone)
        {
            return;
        }
        if (mKillMonster.ContainsKey(monster.m_MonsterPrefabID))
        {
            mKillMonster[monster.m_MonsterPrefabID]++;
        }
        else
        {
            mKillMonster.Add(monster.m_MonsterPrefabID, 1);
        }
    }

    /// <summary>
    /// Writes the tally as id,count pairs, each ending in a semicolon. Kills {3:2, 7:1} give
    /// "3,2;7,1;" in dictionary order, and no kills give an empty string.
    /// </summary>
    public string GetKilledMonsterIDStr()
    {
        string text = string.Empty;
        foreach (StaticData.MonsterPrefabID key in mKillMonster.Keys)
        {
            string text2 = text;
            text = text2 + (int)key + "," + mKillMonster[key] + ";";
        }
        return text;
    }

    private void OnAutoSpawnNext(object source, ElapsedEventArgs e)
    {
    }

    public void DestroyMonster(MonsterAttribute monster)
    {
        MonsterInfo monsterInfo = (MonsterInfo)monster.m_Player;
        RoleInfo.DelInRoleList(monsterInfo);
        if (m_MonsterList.ContainsKey(monsterInfo.objid))
        {
            m_MonsterList.Remove(monsterInfo.objid);
        }
    }

    /// <summary>
    /// Counts listed monsters whose state is LS_Live; dead ones that haven't been removed yet are
    /// not counted.
    /// </summary>
    public int GetAliveMonster()
    {
        int num = 0;
        if (m_MonsterList.Count > 0)
        {
            foreach (MonsterInfo value in m_MonsterList.Values)
            {
                if (value.m_RoleAttribute.GetLifeState() == LifeState.LS_Live)
                {
                    num++;
                }
            }
        }
        return num;
    }

    public bool IsCanSpawn()
    {
        return !m_Spawning && 0 == GetAliveMonster();
    }

    /// <summary>
    /// Adds the whole array only when none of its players is already listed; a single overlap means
    /// none are added.
    /// </summary>
    public void SetPlayerList(PlayerInfo[] ras)
    {
        PlayerInfo[] array = ras;
        foreach (PlayerInfo item in array)
        {
            if (m_PlayerList.Contains(item))
            {
                return;
            }
        }
        m_PlayerList.AddRange(ras);
    }

    /// <summary>
    /// Does nothing while spawning; with no live monsters, it resets m_GTimes to 0.
    /// </summary>
    public void SpawnNextWave()
    {
        if (m_Spawning)
        {
            return;
        }
        if (GetAliveMonster() == 0)
        {
            m_GTimes = 0;
        }
    }

    /// <summary>
    /// Overwrites every field of an existing entry for objid, so a repeat call refreshes the entry
    /// instead of duplicating it. go must carry a MonsterAttribute, which is then bound to this
    /// info.
    /// </summary>
    public void SpawnMonster(int playerRoleID, long roleID, int objid, int groupID, int teamID, int camp, string monsterPrefabName, GameObject go, int spawnId)
    {
        MonsterInfo monsterInfo = null;
        if (m_MonsterList.ContainsKey(objid))
        {
            monsterInfo = m_MonsterList[objid];
        }
        else
        {
            monsterInfo = new MonsterInfo();
            m_MonsterList.Add(objid, monsterInfo);
        }
        monsterInfo.m_RoleID = roleID;
        monsterInfo.objid = objid;
        monsterInfo.m_GroupID = groupID;
        monsterInfo.m_Team = teamID;
        monsterInfo.m_MonsterPrefabName = monsterPrefabName;
        monsterInfo.m_PlayerRoleID = playerRoleID;
        monsterInfo.m_Camp = (PlayerCamp.playerCamp)camp;
        monsterInfo.m_RoleAttribute = go.GetComponent<MonsterAttribute>();
        monsterInfo.m_RoleAttribute.SetNetWorkPlayer(monsterInfo);
        RoleInfo.Add2RoleList(monsterInfo);
    }
}
