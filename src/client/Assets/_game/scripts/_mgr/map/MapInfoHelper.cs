/*
 * Stores map definitions grouped by game kind (PVP or PVE), along with the text names of PVP modes
 * and the PVP match rules, all in one static instance that the Init methods fill from
 * configuration strings. Each group list is re-sorted with MapInfo.SortMapId on every insert, so
 * index-based readers such as the first, last, default and next-map methods see maps in that
 * order. Most readers use the dictionary indexer, which throws KeyNotFoundException when no map of
 * the requested kind was registered. GetMapInfo by kind and id, and GetMapInfoIdx, return null or
 * -1 instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapInfoHelper 
{

	public MapInfoHelper() {}
	
	private static readonly MapInfoHelper inst = new MapInfoHelper();
	
	/// <summary>
	/// Keyed by kind; a map given both a PVP and a PVE kind is added to both lists.
	/// </summary>
	private Dictionary<GameValueDefine.PVP_PVE, List<MapInfo>> mapInfos = new Dictionary<GameValueDefine.PVP_PVE, List<MapInfo>>();

    /// <summary>
    /// PVP 游戏模式中文描述 
    /// </summary>
    private Dictionary<GameValueDefine.PVP_MODE, string> pvpModeCn = new Dictionary<GameValueDefine.PVP_MODE, string>();

    /// <summary>
    /// Holds one entry per '*'-separated record given to InitMatchPvpMode, in input order.
    /// </summary>
    private List<MatchMap> matchMap = new List<MatchMap>();
	
	public static void InitData(int id,
		                        string mapName,
		                        GameValueDefine.PVP_PVE pvp, 
		                        GameValueDefine.PVP_PVE pve, 
		                        string[] gamePvpModeType, 
                                string[] modeDesc, 
                                string[] pvpWinDesc, 
                                string gamePveModeType, 
		                        string desc, 
		                        string miniMap, 
		                        string mapPreviewIcon, 
		                        int overtime, 
		                        int power, 
		                        string openLvl,
		                        string openAI,
		                        string prop,
		                        string boss,
		                        string prizeMoney,
		                        string prizeExp, 
		                        string goods,
		                        string passSkillLvl,
		                        string passHeroId)
	{
		MapInfo mInfo = new MapInfo();
		
		mInfo.id = id;
		mInfo.name = mapName;
		mInfo.pvpModes = gamePvpModeType;
		if (!string.IsNullOrEmpty(gamePveModeType))
		{
			// Only the text after the first '.' is used, read as a comma list of ints: "x.1,2"
			// gives {1, 2}. A non-empty string without a '.' throws.
			mInfo.gamePveMode = Array.ConvertAll(gamePveModeType.Split('.')[1].Split(','), s=>{return int.Parse(s);});
		}
		mInfo.desc = desc;
		mInfo.miniMap = miniMap;
		mInfo.previewIcon = mapPreviewIcon;

        // prizeExp and prizeMoney are required; a null string throws here.
        mInfo.prizeExp = StringUtil.toInt(prizeExp.Split(','));
        mInfo.prizeMoney = StringUtil.toInt(prizeMoney.Split(','));
        // goods is a ';'-separated list of groups, each a comma list, giving one int array per
        // group. An empty group becomes a null slot so the indexes still line up; for example,
        // "1,2;;3" gives {1,2}, null, {3}.
        string[] vsss = goods.Split(';');
        mInfo.prizeGoods = new int[vsss.Length][];
        for (int i = 0; i < vsss.Length; i++)
        {
            mInfo.prizeGoods[i] = vsss[i].Length > 0 ? StringUtil.toInt(vsss[i].Split(',')) : null;
        }

        // passSkillLvl and passHeroId may be null, in which case the fields are left unset.
        if (passSkillLvl != null)
        {
            mInfo.passSkillLvl = passSkillLvl.Split(',');
        }

        if (passHeroId != null)
        {
            mInfo.passHeroId = StringUtil.toInt(passHeroId.Split(','));
        }

        mInfo.overtime = overtime;
		mInfo.power = power;
		mInfo.openLvl = openLvl;

        mInfo.ModeDesc = modeDesc;
        mInfo._pvpWinDesc = pvpWinDesc;


        // bool.Parse accepts only "true" or "false", in any case, and throws on any other text.
        mInfo.openAI = bool.Parse(openAI);
		
		mInfo.prop = prop;
		// boss must be a comma list of ints; an empty string throws FormatException.
		mInfo.bossList = Array.ConvertAll(boss.Split(','), s=>{return int.Parse(s);});
		
		if (pvp != GameValueDefine.PVP_PVE.NONE)
		{
			mInfo.type = pvp;
			if (!inst.mapInfos.ContainsKey(pvp))
			{
				List<MapInfo> mis = new List<MapInfo>();
				mis.Add(mInfo);
				inst.mapInfos.Add(pvp, mis);
			}
			else
			{
				inst.mapInfos[pvp].Add(mInfo);
			}

            // Re-sorting after each add keeps the order correct whatever order the rows arrive in.
            inst.mapInfos[pvp].Sort(MapInfo.SortMapId);
		}
		
		if (pve != GameValueDefine.PVP_PVE.NONE)
		{
			MapInfo copyInfo = mInfo;
			
			// The type is set to the PVE kind before the map is stored in the PVE list.
			copyInfo.type = pve;
			if (!inst.mapInfos.ContainsKey(pve))
			{
				List<MapInfo> mis1 = new List<MapInfo>();
				mis1.Add(copyInfo);
				inst.mapInfos.Add(pve, mis1);
			}
			else
			{
				inst.mapInfos[pve].Add(copyInfo);
			}

            inst.mapInfos[pve].Sort(MapInfo.SortMapId);
        }
    }

	/// <summary>
	/// Adds a ready-built MapInfo under its own type and keeps that list sorted.
	/// </summary>
	public static void InitData(MapInfo mInfo)
	{
		if (!inst.mapInfos.ContainsKey(mInfo.type))
		{
			inst.mapInfos.Add(mInfo.type, new List<MapInfo>());
		}
		inst.mapInfos[mInfo.type].Add(mInfo);
        inst.mapInfos[mInfo.type].Sort(MapInfo.SortMapId);
	}


    /// <summary>
    /// 初始化 pvp mode的中文模式
    /// </summary>
    /// <param name="pvpModeStrs"></param>
    public static void InitPvpModeCnStr(string pvpModeStrs)
    {
        // Each ';' entry is "number,text". The number before the first comma becomes the PVP_MODE
        // key and the rest, commas included, becomes its text; for example, "2,Team,5v5" gives
        // mode 2 -> "Team,5v5". A repeated mode throws in Dictionary.Add.
        string[] modeSpilt = StringUtil.Split(pvpModeStrs, ';', true);
        foreach (String mode in modeSpilt)
        {
            inst.pvpModeCn.Add((GameValueDefine.PVP_MODE)(int.Parse(mode.Substring(0, mode.IndexOf(',')))), mode.Substring(mode.IndexOf(',') + 1));
        }
    }

	public static MapInfo GetFirstPveMap()
	{
		return inst.mapInfos[GameValueDefine.PVP_PVE.PVE][0];
	}
	
	public static MapInfo GetLastPveMap()
	{
		var mInfos = inst.mapInfos[GameValueDefine.PVP_PVE.PVE];
		return mInfos[mInfos.Count - 1];
	}

	public static MapInfo GetRandomMap(GameValueDefine.PVP_PVE pvpOrPve)
	{
		var mInfos = inst.mapInfos[pvpOrPve];
		if (mInfos.Count == 0) return null;
		// Picks an index from StringUtil.randomInt with the list size. Returns null only when the
		// list exists but is empty.
		return mInfos[StringUtil.randomInt(mInfos.Count)];
	}

	public static MapInfo GetDefaultMap(GameValueDefine.PVP_PVE pvpOrPve)
	{
		var mInfos = inst.mapInfos[pvpOrPve];
        if (mInfos.Count == 0) return null;
		return mInfos[0];
	}

	public static MapInfo GetMapInfo(GameValueDefine.PVP_PVE pvpOrPve, int mapId)
	{
        if (!inst.mapInfos.ContainsKey(pvpOrPve))
        {
            return null;
        }
		var mInfos = inst.mapInfos[pvpOrPve];
		foreach(MapInfo mapInfo in mInfos)
		{
			if (mapInfo.id == mapId)
			{
				return mapInfo;
			}
		}
		return null;		
	}

    /// <summary>
    /// 获取对应地图Info的索引位置
    /// </summary>
    /// <param name="pvpOrPve"></param>
    /// <param name="mi"></param>
    public static int GetMapInfoIdx(GameValueDefine.PVP_PVE pvpOrPve, MapInfo mi)
    {
        List<MapInfo> mInfos = null;
        if (inst.mapInfos.TryGetValue(pvpOrPve, out mInfos))
        {
            // IndexOf also returns -1 when mi is not in the list, so callers get -1 in both cases.
            return mInfos.IndexOf(mi);
        }
        else
        {
            return -1;
        }
    }

    public static List<MapInfo> GetMapInfoList(GameValueDefine.PVP_PVE pvpOrPve)
    {
        return inst.mapInfos[pvpOrPve];
    }

	public static MapInfo GetLastMapInfo(GameValueDefine.PVP_PVE pvpOrPve)
	{
		var mInfos = inst.mapInfos[pvpOrPve];
		return mInfos[mInfos.Count-1];
	}
	
	public static MapInfo GetMapInfo(GameValueDefine.PVP_PVE pvpOrPve, string mapName)
	{
		var mInfos = inst.mapInfos[pvpOrPve];
		foreach(MapInfo mapInfo in mInfos)
		{
			if (mapInfo.name  == mapName)
			{
				return mapInfo;
			}
		}
		return null;	
	}
    
    public static MapInfo[] GetAllMapInfo()
    {
        List<MapInfo> mInfoList = new List<MapInfo>();
        // Concatenates every kind's list, so a map stored under two kinds appears twice.
        foreach (List<MapInfo> mInfoS in inst.mapInfos.Values)
        {
            mInfoList.AddRange(mInfoS);
        }
        return mInfoList.ToArray();
    }

	#region extends method



	/// <summary>
	/// 通过mapId 获得当前地图
	/// </summary>
	/// <param name="mapId"></param>
	/// <returns></returns>
	public static MapInfo GetMapInfo(int mapId)
	{
		// Builds the combined array anew on every call and returns the first map with the id.
		foreach (MapInfo mf in GetAllMapInfo())
		{
			if (mapId == mf.id)
			{
				return mf;
			}
		}

		return null;
	}

    /// <summary>
    /// 通过mapId 获取 对应的PVE地图
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static MapInfo GetNextPVEMap(GameValueDefine.PVP_PVE type,int mapId)
    {
        List<MapInfo> mInfoList = GetMapInfoList(type);
        if(mInfoList != null)
        {
            for (int i = 0; i < mInfoList.Count; i++)
            {
                // Returns the map after mapId in sorted order, or null when mapId is the last one
                // or is not in the list.
                if (mInfoList[i].id == mapId && i + 1 < mInfoList.Count)
                {
                    return mInfoList[i + 1];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 初始化地图--->地图模式--->胜利条件
    /// </summary>
    /// <param name="matchMapStr"></param>
    public static void InitMatchPvpMode(string matchMapStr)
    {
        // Records are '*'-separated, each with three '!' fields: map ids, mode numbers and win
        // rules, where "-1" leaves that part empty. For example, "3!1,2!3,10" gives map ids {3},
        // modes {1,2} and map 3 -> {10}.
        string[] spliArr = StringUtil.Split(matchMapStr, '*', true);
        foreach (string spliArrNew in spliArr)
        {
            string[] spliArrNewNew = StringUtil.Split(spliArrNew, '!', true);
            MatchMap mm = new MatchMap();
            if (spliArrNewNew[0] != "-1")
            {
                mm.mapId.AddRange(StringUtil.toInt(StringUtil.Split(spliArrNewNew[0], ',', true)));
            }

            if (spliArrNewNew[1] != "-1")
            {
                int[] mapMode = StringUtil.toInt(StringUtil.Split(spliArrNewNew[1], ',', true));
                foreach (int mode in mapMode)
                {
                    mm.mapMode.Add((GameValueDefine.PVP_MODE)mode);
                }
            }

            if (spliArrNewNew[2] != "-1")
            {
                string[] winRule = StringUtil.Split(spliArrNewNew[2], ';', true);
                foreach (string rule in winRule)
                {
                    // Each rule is "mapId,v1,v2..."; the values are appended to that map's list,
                    // so "5,1;5,2" gives 5 -> {1,2}.
                    string[] rule1 = StringUtil.Split(rule, ',', true);
                    int mapId = int.Parse(rule1[0]);

                    List<int> cRules = null;
                    if (!mm.mapWinValue.TryGetValue(mapId, out cRules))
                    {
                        cRules = new List<int>();
                        mm.mapWinValue.Add(mapId, cRules);
                    }

                    for (int i = 1; i < rule1.Length; i++)
                    {
                        cRules.Add(int.Parse(rule1[i]));
                    }
                }
            }

            inst.matchMap.Add(mm);
        }
    }


    /// <summary>
    /// 获取PVP模式描述
    /// </summary>
    /// <param name="pvp"></param>
    /// <returns></returns>
    public static string GetPvpModeDefineCn(GameValueDefine.PVP_MODE pvp)
    {
        // Returns null when the mode has no text.
        return inst.pvpModeCn.ContainsKey(pvp) ? inst.pvpModeCn[pvp] : null;
    }

    /// <summary>
    /// 获取中文描述使用的索引 
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    public static GameValueDefine.PVP_MODE GetPvpModeDefine(string mode)
    {
        // Reverse lookup by exact text. Returns the first matching key in dictionary enumeration
        // order, or PVP_MODE.NULL when nothing matches.
        foreach (var kv in inst.pvpModeCn)
        {
            if (kv.Value == mode)
            {
                return kv.Key;
            }
        }
        return GameValueDefine.PVP_MODE.NULL;
    }

    /// <summary>
    /// 获取匹配地图模式
    /// </summary>
    /// <returns></returns>
    public static List<MatchMap> GetMatchPvpMode()
    {
        // Returns the live list, not a copy.
        return inst.matchMap;
    }

    #endregion
}
