/*
 * Describes one spawn wave built from comma-separated config strings. Monster ids, names, brain
 * ids and path ids become parallel string arrays, and position groups become a Vector3 list.
 * Lookups find a monster name's index in MonsterNames, then read the brain or path at that index,
 * wrapping with modulo when the arrays differ in length. Other members derive spawn totals, "_Svr"
 * prefab names and MonsterPrefabID values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpawnMonsterInfo {
    public string[] MonsterIds { get; set; }
    public string MonsterName { get; set; }
    public string[] MonsterNames { get; set; }
    public int MonsterType { get; set; }
    public int WavId { get; set; }
    public int SpawnCount { get; set; }
    public int DropId { get; set; }
    public int MonsterLv { get; set; }
    public float SpawnTime { get; set; }
    public float NextTime { get; set; }
    public int PathType { get; set; }
    public String[] PathIds { get; set; }
    public String[] Brains { get; set; }
    public float size { get; set; }
    public String Desc { get; set; }

    public List<Vector3> PositionList { get; set; }

    private int m_DownloadCount;

    /// <summary>
    /// A null string argument throws on Split. The pos argument holds ':'-separated groups of
    /// "x,y,z" parsed with the invariant culture, so "1,0,2:3,0,4" yields two points. A group with
    /// fewer than three parts, or a non-number, throws.
    /// </summary>
    public SpawnMonsterInfo(int wavId, string monsterIds, string monsterNames, int type, int lv, int dropId,
                            string brainIds, int pathType, string pathIds, int count, string pos, float time, float nextTime, float size, string spawnDesc) {
        WavId = wavId;
        MonsterIds = monsterIds.Split(',');
        // Keeps the unsplit name string, while MonsterNames holds its parts.
        MonsterName = monsterNames;
        MonsterNames = monsterNames.Split(',');
        MonsterType = type;
        MonsterLv = lv;
        DropId = dropId;
        Brains = brainIds.Split(',');
        PathType = pathType;
        PathIds = pathIds.Split(',');
        SpawnCount = count;
        SpawnTime = time;
        NextTime = nextTime;
        this.size = size;
        this.Desc = spawnDesc;

        PositionList = new List<Vector3>();

        string[] posGroup = pos.Split(':');
        foreach (string p in posGroup) {
            string[] ps = p.Split(',');
            Vector3 v = new Vector3(float.Parse(ps[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(ps[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(ps[2], System.Globalization.CultureInfo.InvariantCulture));
            PositionList.Add(v);
        }
    }

    private string m_SubPath = "monster/";

    /// <summary>
    /// Unity's int Range excludes the maximum, so every entry can be picked. The constructor always
    /// adds at least one entry, because Split returns at least one group.
    /// </summary>
    public Vector3 GetPosition() {
        int seed = UnityEngine.Random.Range(0, PositionList.Count);
        return PositionList[seed];
    }

    public bool IsContainsName(string name) {
        foreach (string n in MonsterNames) {
            if (n == name) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Parses each brain id on every call, so a non-numeric entry throws FormatException.
    /// </summary>
    public bool IsContansBrainId(int id) {
        foreach (string bid in Brains) {
            if (int.Parse(bid) == id)
                return true;
        }
        return false;
    }

    private int GetMonsterNamePosition(string monsterName) {
        for (int i = 0; i < MonsterNames.Length; i++) {
            if (monsterName.Equals(MonsterNames[i]))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// For example, names "a,b,c" and brains "7,9": "c" has index 2, and 2 % 2 = 0 gives 7. An
    /// unknown name returns -1.
    /// </summary>
    public int GetSpawnMonsterBrainId(string monsterName) {
        int position = GetMonsterNamePosition(monsterName);

        if (position >= 0) {
            if (MonsterNames.Length == Brains.Length)
                return int.Parse(Brains[position]);
            return int.Parse(Brains[position % Brains.Length]);
        }
        return -1;
    }

    /// <summary>
    /// Same index and modulo rule as the brain lookup, applied to PathIds.
    /// </summary>
    public int GetSpawnMonsterPathId(string monsterName) {
        int position = GetMonsterNamePosition(monsterName);

        if (position >= 0) {
            if (MonsterNames.Length == PathIds.Length)
                return int.Parse(PathIds[position]);
            return int.Parse(PathIds[position % PathIds.Length]);
        }
        return -1;
    }

    /// <summary>
    /// Each name spawns SpawnCount times, so 3 names and a count of 5 give 15.
    /// </summary>
    public int GetSpawnMonsterCount() {
        return MonsterNames.Length * SpawnCount;
    }

    /// <summary>
    /// Substring match. Returns the first name, in list order, that the bundle name contains, or
    /// string.Empty if there is none.
    /// </summary>
    public string GetMonsterName(string assetBundleName) {
        foreach (string name in MonsterNames) {
            if (assetBundleName.Contains(name)) {
                return name;
            }
        }

        return string.Empty;
    }

    public string[] GetAssetBundleNames() {
        return MonsterNames;
    }

    public List<string> GetSvrMonsterPrefabNames() {
        List<string> monsterPrefabs = new List<string>();
        foreach (var item in MonsterNames) {
            // Empty entries, such as those from a trailing comma, are skipped.
            if (!String.IsNullOrEmpty(item)) {
                monsterPrefabs.Add(item + "_Svr");
            }
        }
        return monsterPrefabs;
    }

    /// <summary>
    /// 找到对应怪物预制的ID
    /// </summary>
    public StaticData.MonsterPrefabID GetSpawnMonsterInfoIDWithPrefabName(string prefabName) {
        // Any exception, such as MonsterIds being shorter than MonsterNames or a non-numeric id,
        // is swallowed and gives MA_Null, the same as no match.
        try {
            for (int i = 0; i < MonsterNames.Length; i++) {
                if (MonsterNames[i].Equals(prefabName)) {
                    return (StaticData.MonsterPrefabID)int.Parse(MonsterIds[i]);
                }
            }
        } catch (Exception) {

        }

        return StaticData.MonsterPrefabID.MA_Null;
    }

    /// <summary>
    /// Unlike the lookup by prefab name, a parse error here propagates.
    /// </summary>
    public List<StaticData.MonsterPrefabID> GetSpawnMonsterInfoIDs() {
        List<StaticData.MonsterPrefabID> spawnMonsterInfoIDs = new List<StaticData.MonsterPrefabID>();
        foreach (var item in MonsterIds) {
            spawnMonsterInfoIDs.Add((StaticData.MonsterPrefabID)int.Parse(item));

        }
        return spawnMonsterInfoIDs;
    }

}
