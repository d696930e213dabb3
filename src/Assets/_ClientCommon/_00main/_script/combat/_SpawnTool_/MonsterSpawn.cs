/*
 * Registers each spawn point in a static table by m_SpawnID. All spawn points share a cache of
 * monster prefabs by name and a table of MonsterGroup by group id. On Awake an instance requests
 * its spawn data by m_SpawnKeyID; the callback stores that data and loads each listed prefab from
 * Resources into the cache. Static helpers fan calls out to every registered instance or combine
 * their spawn data, and the id queries return null until every cached prefab has loaded. Many
 * virtual methods here have empty bodies, so the base type spawns nothing by itself.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawn : MonoBehaviour
{
    public delegate void SpawnNextWave(int round, int wave);

    public Transform[] m_StartPos;

    public int m_SpawnID;

    protected bool m_Spawning;

    /// <summary>
    /// One spawn point per id; the latest Awake for an id replaces the earlier entry.
    /// </summary>
    protected static Dictionary<int, MonsterSpawn> instances = new Dictionary<int, MonsterSpawn>();

    /// <summary>
    /// Prefab by monster name; a null value marks a failed load.
    /// </summary>
    protected static Dictionary<string, GameObject> m_LoadedNames = new Dictionary<string, GameObject>();

    /// <summary>
    /// Shared by all instances; getMonsterGroup reads it, including on behalf of
    /// MonsterAttribute.DestroyTheMonster.
    /// </summary>
    protected static Dictionary<int, MonsterGroup> m_MonsterGroups = new Dictionary<int, MonsterGroup>();

    public MapSpawnMonsterInfo m_MapSpawnMonsterInfo;

    public string m_SpawnKeyID = "mapID_SpawnID";

    private bool m_CanSpawn = true;

    public event SpawnNextWave OnSpawnNextWave;

    /// <summary>
    /// Skips registration if this object is already stored under any id; otherwise it adds or
    /// replaces the entry for m_SpawnID. The spawn-data request runs either way.
    /// </summary>
    private void Awake()
    {
        if (!instances.ContainsValue(this))
        {
            if (!instances.ContainsKey(m_SpawnID))
            {
                instances.Add(m_SpawnID, this);
            }
            else
            {
                instances[m_SpawnID] = this;
            }
        }
        SpawnMonsterHelper.LoadSpawnMonsterInfo(m_SpawnKeyID, OnLoadSpawnMonsterInfo);
    }

    /// <summary>
    /// True while any registered instance has m_Spawning set.
    /// </summary>
    public static bool isSpawning()
    {
        if (Instances == null)
        {
            return false;
        }
        foreach (MonsterSpawn value in Instances.Values)
        {
            if (value.m_Spawning)
            {
                return true;
            }
        }
        return false;
    }

    public static Dictionary<int, MonsterSpawn> Instances
    {
        get
        {
            return instances;
        }
    }

    /// <summary>
    /// Looks up spawn id 0 as a key, not whichever entry comes first.
    /// </summary>
    public static MonsterSpawn GetDefaultInstance()
    {
        if (instances != null && instances.Count > 0)
        {
            return instances[0];
        }
        return null;
    }

    public static MonsterSpawn GetInstance(int id)
    {
        if (instances.ContainsKey(id))
        {
            return instances[id];
        }
        return null;
    }

    public static MonsterGroup getMonsterGroup(int groupId)
    {
        if (m_MonsterGroups.ContainsKey(groupId))
        {
            return m_MonsterGroups[groupId];
        }
        return null;
    }

    /// <summary>
    /// The local player's group, or null when there is no local player info or no such group.
    /// </summary>
    public static MonsterGroup getMonsterGroup()
    {
        if (SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null && m_MonsterGroups.ContainsKey(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_GroupID))
        {
            return m_MonsterGroups[SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_GroupID];
        }
        return null;
    }

    public void OnLoadSpawnMonsterInfo(string spawnKey, MapSpawnMonsterInfo monsterInfo)
    {
        m_MapSpawnMonsterInfo = monsterInfo;
        List<SpawnMonsterInfo> allSpawnMonsterInfos = monsterInfo.GetAllSpawnMonsterInfos();
        foreach (SpawnMonsterInfo item in allSpawnMonsterInfos)
        {
            LoadMonsterPrefabInfo(item);
        }
    }

    /// <summary>
    /// Each asset bundle name maps to a monster name, which is loaded from the MonPrefabs folder
    /// under Resources. Only the first result for a name is kept, so a null from a failed load
    /// stays until LoadMonsterPrefabFirst replaces it.
    /// </summary>
    public void LoadMonsterPrefabInfo(SpawnMonsterInfo info)
    {
        string[] assetBundleNames = info.GetAssetBundleNames();
        string[] array = assetBundleNames;
        foreach (string text in array)
        {
            string monsterName = info.GetMonsterName(text);
            GameObject gameObject = Resources.Load("assetbundles/MonPrefabs/" + monsterName) as GameObject;
            if (!m_LoadedNames.ContainsKey(monsterName))
            {
                m_LoadedNames.Add(monsterName, gameObject);
            }
        }
    }

    /// <summary>
    /// False when nothing is cached yet or any cached prefab is null.
    /// </summary>
    public static bool IsAllMonsterLoadOk()
    {
        if (m_LoadedNames == null || m_LoadedNames.Count <= 0)
        {
            return false;
        }
        foreach (GameObject value in m_LoadedNames.Values)
        {
            if (value == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Concatenates each instance's spawn entries for the difficulty, duplicates included.
    /// </summary>
    public static List<SpawnMonsterInfo> GetAllSpawnMonsterInfoList(int difficultyMode)
    {
        List<SpawnMonsterInfo> list = new List<SpawnMonsterInfo>();
        foreach (MonsterSpawn value in Instances.Values)
        {
            list.AddRange(value.m_MapSpawnMonsterInfo.GetSpawnMonsterInfos(difficultyMode));
        }
        return list;
    }

    /// <summary>
    /// Lowercases first so the removals match any casing: "Archer_Svr(Clone)" becomes "archer".
    /// </summary>
    public static string GetRealMonsterName(string name)
    {
        name = name.ToLower();
        name = name.Replace("(clone)", string.Empty);
        name = name.Replace("_svr", string.Empty);
        return name;
    }

    /// <summary>
    /// Coroutine that loads name synchronously and yields once. It then caches the prefab under
    /// monsterName, replacing any older entry, and unloads assets that nothing references.
    /// </summary>
    public IEnumerator LoadMonsterPrefabFirst(string name, string monsterName)
    {
        GameObject monsters = Resources.Load("assetbundles/MonPrefabs/" + name) as GameObject;
        yield return monsters;
        if (m_LoadedNames.ContainsKey(monsterName))
        {
            m_LoadedNames.Remove(monsterName);
        }
        m_LoadedNames.Add(monsterName, monsters);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Removes whatever entry holds this id, even if a later instance replaced it.
    /// </summary>
    private void OnDestroy()
    {
        if (instances.ContainsKey(m_SpawnID))
        {
            instances.Remove(m_SpawnID);
        }
    }

    public void EnableSpawn()
    {
        m_CanSpawn = true;
    }

    public void DisableSpawn()
    {
        m_CanSpawn = false;
    }

    public virtual void StartSpawnMonster()
    {
    }

    public virtual void CheckGameOver()
    {
    }

    /// <summary>
    /// Every distinct monster id across all spawn entries for the difficulty, in first-seen order;
    /// null until IsAllMonsterLoadOk passes.
    /// </summary>
    public static StaticData.MonsterPrefabID[] GetMonsterIDs(int difficultyMode)
    {
        if (!IsAllMonsterLoadOk())
        {
            return null;
        }
        List<StaticData.MonsterPrefabID> list = new List<StaticData.MonsterPrefabID>();
        List<SpawnMonsterInfo> list2 = GetAllSpawnMonsterInfoList(difficultyMode);
        foreach (SpawnMonsterInfo item in list2)
        {
            StaticData.MonsterPrefabID[] spawnMonsterInfoIDs = item.GetSpawnMonsterInfoIDs().ToArray();
            StaticData.MonsterPrefabID[] array = spawnMonsterInfoIDs;
            foreach (StaticData.MonsterPrefabID item2 in array)
            {
                if (!list.Contains(item2))
                {
                    list.Add(item2);
                }
            }
        }
        return list.ToArray();
    }

    public int GetWaveIDWithCount(int waveCount, int difficultyMode)
    {
        return m_MapSpawnMonsterInfo.GetWaveIDWithCount(waveCount, difficultyMode);
    }

    /// <summary>
    /// Same as GetMonsterIDs, limited to entries whose WavId equals waveNumber.
    /// </summary>
    public static StaticData.MonsterPrefabID[] GetWaveMonsterIDs(int waveNumber, int difficultyMode)
    {
        if (!IsAllMonsterLoadOk())
        {
            return null;
        }
        List<StaticData.MonsterPrefabID> list = new List<StaticData.MonsterPrefabID>();
        List<SpawnMonsterInfo> list2 = GetAllSpawnMonsterInfoList(difficultyMode);
        foreach (SpawnMonsterInfo item in list2)
        {
            if (item.WavId != waveNumber)
            {
                continue;
            }
            StaticData.MonsterPrefabID[] spawnMonsterInfoIDs = item.GetSpawnMonsterInfoIDs().ToArray();
            StaticData.MonsterPrefabID[] array = spawnMonsterInfoIDs;
            foreach (StaticData.MonsterPrefabID item2 in array)
            {
                if (!list.Contains(item2))
                {
                    list.Add(item2);
                }
            }
        }
        return list.ToArray();
    }

    public static void NoticeSpawnNextWave(float nextWaveTime, int round, int waveNum, int difficultyMode)
    {
        foreach (MonsterSpawn value in Instances.Values)
        {
            value.NoticeSpawnNextWave0(nextWaveTime, round, waveNum, difficultyMode);
        }
    }

    /// <summary>
    /// The base raises OnSpawnNextWave with round and wave only.
    /// </summary>
    public virtual void NoticeSpawnNextWave0(float nextWaveTime, int round, int waveNum, int difficultyMode)
    {
        if (this.OnSpawnNextWave != null)
        {
            this.OnSpawnNextWave(round, waveNum);
        }
    }

    public virtual void PlayerDisconnected(PlayerInfo roleInfo)
    {
    }

    /// <summary>
    /// Null for an unknown group; otherwise the attributes whose objects still exist, which may be
    /// an empty list.
    /// </summary>
    public ArrayList GetMonsterAttributeListWithMonsterGroup(int groupID)
    {
        ArrayList arrayList = new ArrayList();
        if (m_MonsterGroups.ContainsKey(groupID))
        {
            MonsterGroup monsterGroup = m_MonsterGroups[groupID];
            foreach (MonsterInfo value in monsterGroup.m_MonsterList.Values)
            {
                if ((bool)value.m_RoleAttribute)
                {
                    arrayList.Add(value.m_RoleAttribute);
                }
            }
            return arrayList;
        }
        return null;
    }

    public PlayerInfo[] GetPlayerListWithMonsterGroup(int groupID)
    {
        if (m_MonsterGroups.ContainsKey(groupID))
        {
            MonsterGroup monsterGroup = m_MonsterGroups[groupID];
            return monsterGroup.m_PlayerList.ToArray();
        }
        return null;
    }

    public GameObject GetMonsterPrefabWithName(string monsterName)
    {
        if (m_LoadedNames.ContainsKey(monsterName))
        {
            return m_LoadedNames[monsterName];
        }
        return null;
    }

    /// <summary>
    /// The base answer is false, so isCanSpawn stays false while a base instance is registered.
    /// </summary>
    public virtual bool IsCanSpawn(int groupId)
    {
        return false;
    }

    /// <summary>
    /// True only when every instance agrees; with no instances registered it returns true.
    /// </summary>
    public static bool isCanSpawn(int groupId)
    {
        foreach (MonsterSpawn value in instances.Values)
        {
            if (!value.IsCanSpawn(groupId))
            {
                return false;
            }
        }
        return true;
    }

    public static void cltStartSpawnMonster()
    {
        foreach (MonsterSpawn value in instances.Values)
        {
            value.CltStartSpawnMonster();
        }
    }

    public virtual void CltStartSpawnMonster()
    {
    }

    public virtual void SyncMonster(int player, long roleID, int objid, int team, int camp, string monsterPrefabName, int difficultyMode, Vector3 pos, int ai, int pathId)
    {
    }

    public virtual void StartSpawn()
    {
    }

    public virtual void SyncReplayGameClt(int guardHP, int allHP)
    {
    }

    public static void syncFightState(int readyroleid, int ready, int total)
    {
        foreach (MonsterSpawn value in instances.Values)
        {
            value.SyncFightState(readyroleid, ready, total);
        }
    }

    public virtual void SyncFightState(int readyroleid, int ready, int total)
    {
    }

    /// <summary>
    /// Returns the first MT_Boss in the local player's group, by dictionary order, or null; nothing
    /// is modified.
    /// </summary>
    public MonsterAttribute SetTheBossInfo()
    {
        PlayerInfo localPlayerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (localPlayerInfo != null)
        {
            MonsterGroup monsterGroup = getMonsterGroup(localPlayerInfo.m_GroupID);
            if (monsterGroup != null && monsterGroup.m_MonsterList != null && monsterGroup.m_MonsterList.Count > 0)
            {
                foreach (MonsterInfo value in monsterGroup.m_MonsterList.Values)
                {
                    MonsterAttribute monsterAttribute = value.m_RoleAttribute as MonsterAttribute;
                    if ((bool)monsterAttribute && monsterAttribute.m_MonsterType == MonsterAttribute.MonsterType.MT_Boss)
                    {
                        return monsterAttribute;
                    }
                }
            }
        }
        return null;
    }

    public virtual void OnMonsterDead(MonsterAttribute monster)
    {
    }

    public virtual void OnRoleDead(RoleAttributeBase role)
    {
    }
}
