/*
 * Loads monster spawn definitions per spawn key from XML text resources and caches them by key.
 * LoadSpawnMonsterInfo answers from the cache or loads "Config/monster/spawnmonster_" plus the
 * key. Load then parses each child element into one row, and InitSpawnMonsterInfo appends that row
 * to the key's container under its mode. The callback is invoked synchronously once data exists.
 * SpawnMonsterLoader wraps a callback so it can be passed where that delegate is expected.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Xml;
using System.Globalization;

/// <summary>
/// 生怪
/// </summary>
public class SpawnMonsterHelper
{
    private static readonly SpawnMonsterHelper inst = new SpawnMonsterHelper();

    /// <summary>
    /// One container per spawn key, holding every row loaded for it.
    /// </summary>
    private Dictionary<string, MapSpawnMonsterInfo> m_SpawnMonster = new Dictionary<string, MapSpawnMonsterInfo>();

    /// <summary>
    /// 初始化生怪信息
    /// </summary>
    public static void InitSpawnMonsterInfo(string spawnKey, string mode, int wavId, string monsterIds,
        string monsterNames, int monsterType, int lv, int dropId, string brainIds, int pathType, string pathId,
        int count, string pos, float time, float nextTime, float size, string spawnDesc)
    {
        if (!inst.m_SpawnMonster.ContainsKey(spawnKey))
        {
            // The container is created on the first row for a key; later rows append to it.
            inst.m_SpawnMonster.Add(spawnKey, new MapSpawnMonsterInfo(spawnKey));
        }
        SpawnMonsterInfo smInfo = new SpawnMonsterInfo(wavId, monsterIds, monsterNames,
            monsterType, lv, dropId, brainIds, pathType, pathId, count, pos, time, nextTime, size, spawnDesc);
        inst.m_SpawnMonster[spawnKey].AddInfo(smInfo, mode);
    }

    private static void Load(string spawnKey, string txt)
    {
        // A key already present is not parsed again, even if its rows came only from direct
        // InitSpawnMonsterInfo calls.
        if (inst.m_SpawnMonster.ContainsKey(spawnKey))
        {
            return;
        }
        SecurityParser sp = new SecurityParser();
        sp.LoadXml(txt);
        foreach (System.Security.SecurityElement el in sp.ToXml().Children)
        {
            float size = 1.0f;
            // size is optional and defaults to 1.0.
            if (!string.IsNullOrEmpty(el.SearchForTextOfTag("size")))
            {
                size = float.Parse(el.SearchForTextOfTag("size"), CultureInfo.InvariantCulture);
            }
            // Integers parse with the current culture and floats with the invariant culture; a
            // missing or non-numeric numeric tag makes the parse throw.
            InitSpawnMonsterInfo(spawnKey, el.SearchForTextOfTag("Mode"), int.Parse(el.SearchForTextOfTag("WavId")),
                el.SearchForTextOfTag("MonsterId"),
                el.SearchForTextOfTag("MonsterPrefabName"), int.Parse(el.SearchForTextOfTag("MonsterType")),
                int.Parse(el.SearchForTextOfTag("Lv")), int.Parse(el.SearchForTextOfTag("DropID")), el.SearchForTextOfTag("BrainID"),
                int.Parse(el.SearchForTextOfTag("PathType")), el.SearchForTextOfTag("PathId"), int.Parse(el.SearchForTextOfTag("Count")),
                el.SearchForTextOfTag("Position"), float.Parse(el.SearchForTextOfTag("Time"), CultureInfo.InvariantCulture),
                float.Parse(el.SearchForTextOfTag("NextTime"), CultureInfo.InvariantCulture), size, el.SearchForTextOfTag("Desc"));
        }
    }

    public static void LoadSpawnMonsterInfo(string spawnKey, OnLoadSpawnMonsterInfo onLoadSpawnMonsterInfo)
    {
        if (inst.m_SpawnMonster.ContainsKey(spawnKey))
        {
            if (onLoadSpawnMonsterInfo != null)
            {
                // Cached data goes to the callback immediately, without reloading.
                onLoadSpawnMonsterInfo(spawnKey, inst.m_SpawnMonster[spawnKey]);
            }
            return;
        }
        //  加载生怪
        TextAsset txt = Resources.Load("Config/monster/spawnmonster_" + spawnKey) as TextAsset;
        // Key "1001" loads "Config/monster/spawnmonster_1001"; a missing or empty asset only logs
        // an error and the callback is not called.
        if (txt != null && txt.text.Length > 0)
        {
            SpawnMonsterHelper.Load(spawnKey, txt.text);
            // XML with no child elements creates no entry, so the callback is skipped.
            if (inst.m_SpawnMonster.ContainsKey(spawnKey) && onLoadSpawnMonsterInfo != null)
            {
                onLoadSpawnMonsterInfo(spawnKey, inst.m_SpawnMonster[spawnKey]);
            }
        }
        else
        {
            Debug.LogError("Please check the monsterInfo xml");
        }
    }

    /// <summary>
    /// 加载怪物信息
    /// </summary>
    public class SpawnMonsterLoader
    {
        /// <summary>
        /// The callback is kept as the event's only handler.
        /// </summary>
        public SpawnMonsterLoader(OnLoadSpawnMonsterInfo onLoaded)
        {
            this.OnLoaded = onLoaded;
        }

        private event OnLoadSpawnMonsterInfo OnLoaded;

        /// <summary>
        /// Matches the load-callback signature, so it can be handed to LoadSpawnMonsterInfo; it
        /// forwards only when a handler is set.
        /// </summary>
        public void RetOnLoaded(string spawnKey, MapSpawnMonsterInfo spawnMonsterInfo)
        {
            if (this.OnLoaded != null)
            {
                OnLoaded(spawnKey, spawnMonsterInfo);
            }
        }
    }
}
