/*
 * Holds one map's configuration for the client: display data, rewards, unlock and trap strings,
 * PVE mode list, PVP mode details, difficulty entries and static map objects. Assigning
 * gamePveMode also rebuilds gamePveModeList, and assigning pvpModes parses each mode string into a
 * PVP_MapModeDetail stored in mapPvpModes while filling gamePvpMode. The getter methods then pick
 * a random, default or specific mode from those stores. Nested classes model map objects (restore
 * and buff points) and the per-mode details.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MapInfo
{

    public MapInfo()
    {
        // activeTraps starts as an empty string, not null.
        activeTraps = string.Empty;
    }
    /// <summary>
    /// 地图id
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    public string desc { get; set; }

    /// <summary>
    /// 小地图名
    /// </summary>
    public string miniMap { get; set; }

    /// <summary>
    /// 预览图标
    /// </summary>
    public string previewIcon { get; set; }

    /// <summary>
    /// 奖励:经验值，金币奖励，物品奖励
    /// </summary>
    public int[] prizeExp { get; set; }
    public int[] prizeMoney { get; set; }
    public int[][] prizeGoods { get; set; }

    /// <summary>
    /// 通过奖励:宝石包，钻石包
    /// </summary>
    public string[] passSkillLvl { get; set; }
    public int[] passHeroId { get; set; }

    /// <summary>
    /// 开启等级
    /// </summary>
    public string openLvl { get; set; }//64格式

    /// <summary>
    /// 激活机关
    /// </summary>
    public string activeTraps { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    public GameValueDefine.PVP_PVE type { get; set; }

    /// <summary>
    /// 限时时间
    /// </summary>
    public int overtime { get; set; }

    /// <summary>
    /// 战力
    /// </summary>
    public int power { get; set; }

    /// <summary>
    /// 是否开启AI
    /// </summary>
    public bool openAI { get; set; }

    /// <summary>
    /// 属性
    /// </summary>
    public string prop { get; set; }

    /// <summary>
    /// 在boss关显示的boss
    /// </summary>
    public int[] bossList { get; set; }

    /// <summary>
    /// 轮回世界关卡 轮回世界
    /// </summary>
    public string pveWorld { get; set; }

    /// <summary>
    /// 格式：PVE_MODE
    /// </summary>
    public int[] gamePveMode { get { return _gamePveMode; } set { _gamePveMode = value; gamePveModeList = new List<int>(value); } }
    /// <summary>
    /// Backing store for gamePveMode. Setting it directly does not refresh gamePveModeList.
    /// </summary>
    public int[] _gamePveMode { get; set; }
    /// <summary>
    /// Rebuilt as a copy each time gamePveMode is set. Setting gamePveMode to null makes the List
    /// constructor throw ArgumentNullException.
    /// </summary>
    public List<int> gamePveModeList { get; set; }//做随机数选择

    /// <summary>
    /// 游戏模式，另外还有Level.0-10
    /// 格式：1.0.Level-10,11,12 领奖条件.领奖分数
    ///（pvp游戏模式.游戏结束条件.典型-结束参数）
    /// </summary>
    public string[] pvpModes
    {
        set
        {
            // pvpModes is write-only. A null assignment leaves every earlier parsed value in
            // place.
            if (value != null)
            {
                int i = 0;
                // gamePvpMode is reallocated on each assignment, but mapPvpModes keeps its
                // entries. A mode code seen a second time, even across assignments, throws
                // ArgumentException at Add.
                gamePvpMode = new int[value.Length];
                foreach (string pm in value)
                {
                    PVP_MapModeDetail mapModeDetail = new PVP_MapModeDetail();

                    // Each entry has this layout: the text before the first dot is the mode code,
                    // the single character after it is the game-over code, and the text after the
                    // last hyphen holds comma-separated values. For example, "1.0.Level-10,11,12"
                    // gives gameMode 1, winMode 0 and winModeValue {10,11,12}. An entry with no
                    // dot throws ArgumentOutOfRangeException from Substring.
                    mapModeDetail.gameMode = int.Parse(pm.Substring(0, pm.IndexOf('.')));
                    mapModeDetail.pvpMode = (GameValueDefine.PVP_MODE)mapModeDetail.gameMode;

                    gamePvpMode[i++] = mapModeDetail.gameMode;

                    // Only one character is read, so the game-over code must be a single digit.
                    mapModeDetail.winMode = int.Parse(pm.Substring(pm.IndexOf('.') + 1, 1));
                    mapModeDetail.gameOverMode = (GameValueDefine.PVP_GameOverMode)mapModeDetail.winMode;
                    // With no hyphen, LastIndexOf returns -1 and the whole entry is split on
                    // commas.
                    mapModeDetail.winModeValue = StringUtil.toInt(pm.Substring(pm.LastIndexOf('-') + 1).Split(','));//010就是1或者0

                    mapPvpModes.Add(mapModeDetail.gameMode, mapModeDetail);
                }
            }
        }
    }
    public string[] ModeDesc { get; set; }
    public string[] _pvpWinDesc { get; set; }//格式：备用

    //匹配获胜条件
    public string[] getPvpWinDesc(int mapMode)
    {
        // Looks up _pvpWinDesc by mapMode as an array index and splits that entry on dots.
        return StringUtil.Split(_pvpWinDesc[mapMode], '.', false);
    }

    //没次匹配时获得
    public int GetRandomPveMode()
    {
        if (gamePveMode != null)
        {
            // Returns -1 as the "no PVE modes" signal when gamePveMode is null.
            return gamePveMode[StringUtil.randomInt(gamePveMode.Length)];
        }
        else
        {
            return -1;
        }
    }
    public int GetDefaultPveMode()
    {
        if (gamePveMode != null)
        {
            // The first entry is the default. An empty, non-null array throws
            // IndexOutOfRangeException.
            return gamePveMode[0];
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// pvp游戏模式
    /// </summary>
    /// <returns></returns>
    public int[] gamePvpMode { get; set; }

    public PVP_MapModeDetail[] GetAllMapPVPMode()
    {
        // Returns null, not an empty array, when no PVP modes have been parsed.
        if (mapPvpModes.Count == 0)
            return null;
        PVP_MapModeDetail[] mapModeDetails = new PVP_MapModeDetail[mapPvpModes.Count];
        mapPvpModes.Values.CopyTo(mapModeDetails, 0);
        return mapModeDetails;
    }
    //创建房间默认选择，随机选
    public PVP_MapModeDetail GetRandomPvpModeDetail()
    {
        // Returns the first entry in the dictionary's enumeration order; no random draw happens
        // here. Returns null when empty.
        foreach (int k in mapPvpModes.Keys)
        {
            return mapPvpModes[k];
        }
        return null;
    }
    //在房间列表显示时默认值
    public PVP_MapModeDetail GetDefalutPvpModeDetail()
    {
        // Caches the first detail once one exists. While there are no modes, each call retries and
        // returns null.
        if (defalutMapDetail == null)
        {
            PVP_MapModeDetail[] mapModeDetails = GetAllMapPVPMode();
            if (mapModeDetails != null)
                defalutMapDetail = mapModeDetails[0];
        }
        return defalutMapDetail;
    }
    private PVP_MapModeDetail defalutMapDetail;
    public PVP_MapModeDetail GetPvpModeDetail(int gameMode)
    {
        // Returns null for a mode code that pvpModes never parsed.
        return mapPvpModes.ContainsKey(gameMode) ? mapPvpModes[gameMode] : null;
    }

    //难度
    public Dictionary<GameValueDefine.PVE_DIFFICULTY_MODE, PVE_MapDifficultyModeDetail> pveDiffModes = new Dictionary<GameValueDefine.PVE_DIFFICULTY_MODE, PVE_MapDifficultyModeDetail>();

    //pvp游戏模式结构
    public Dictionary<int, PVP_MapModeDetail> mapPvpModes = new Dictionary<int, PVP_MapModeDetail>();

    //地图静态物件
    public List<MapObject> mapObjects = new List<MapObject>();

    public Vector3 position = Vector3.zero;

    public static int SortMapId(MapInfo map1, MapInfo map2)
    {
        // Orders maps by ascending id; its signature fits Comparison<MapInfo>, for example for
        // List.Sort.
        return map1.id.CompareTo(map2.id);
    }
    /// <summary>
    /// 地图静态物件
    /// </summary>
    public class MapObject
    {
        public GameValueDefine.MAP_OBJECT_TYPE objType;
        /// <summary>
        /// objId stays -1 until a constructor or caller sets it.
        /// </summary>
        public int objId = -1;
        public Vector3 position = Vector3.zero;
    }
    public class ResumeObj : MapObject
    {
        public int hp;
        public int mp;

        public ResumeObj()
        {
            // Sets the type tag so code holding a MapObject can tell the subclasses apart by
            // objType.
            objType = GameValueDefine.MAP_OBJECT_TYPE.RESUME;
        }
        public ResumeObj(int id, float x, float y, float z, int hp, int mp)
        {
            objType = GameValueDefine.MAP_OBJECT_TYPE.RESUME;
            objId = id;
            position = new Vector3(x, y, z);
            this.hp = hp;
            this.mp = mp;
        }
    }
    public class BuffObj : MapObject
    {
        public int buffId;
        public BuffObj()
        {
            // Sets the BUFF tag, as ResumeObj does for RESUME.
            objType = GameValueDefine.MAP_OBJECT_TYPE.BUFF;
        }
        public BuffObj(int id, float x, float y, float z, int buffId)
        {
            objType = GameValueDefine.MAP_OBJECT_TYPE.BUFF;
            objId = id;
            position = new Vector3(x, y, z);
            this.buffId = buffId;
        }
    }
    /// <summary>
    /// pvp模式，用于生成下游戏房间
    /// </summary>
    public class PVP_MapModeDetail
    {
        /// <summary>
        /// 游戏模式，另外还有Level.0-10
        /// </summary>
        public GameValueDefine.PVP_MODE pvpMode = GameValueDefine.PVP_MODE.NULL;
        public int gameMode { get; set; }

        /// <summary>
        /// 游戏结束条件
        /// </summary>
        public GameValueDefine.PVP_GameOverMode gameOverMode = GameValueDefine.PVP_GameOverMode.NULL;
        public int winMode { get; set; }

        /// <summary>
        /// 领奖条件
        /// </summary>
        public int[] winModeValue { get; set; }

        //随机选择
        public int GetRandomModeValue()
        {
            // Unlike GetRandomPveMode, there is no null check, so a null winModeValue throws.
            return winModeValue[StringUtil.randomInt(winModeValue.Length)];
        }
        public int GetDefaultModeValue()
        {
            return winModeValue[0];
        }
        public int GetMapModeValueIdx(int value)
        {
            // Linear search that returns the first matching index, or -1 when the value is absent.
            for (int i = 0; i < winModeValue.Length; i++)
            {
                if (winModeValue[i] == value)
                {
                    return i;
                }
            }
            return -1;
        }
    }
    public class PVE_MapDifficultyModeDetail
    {
        public GameValueDefine.PVE_DIFFICULTY_MODE diffMode;
        public int crystal;
    }
}
