/*
 * Keeps the current room's state in one private instance that every static method reads and
 * writes: the room settings, the room's players keyed by UID, and a separate list of
 * matchmaking-room players. State is shared by all callers and lasts until CleanData clears it.
 * Room and AI player adds update an existing entry with the same UID in place, so one object per
 * UID is reused and anyone holding it sees later changes. Matchmaking players are only appended,
 * with no UID check, and live apart from the UID cache.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProtocol;

/// <summary>
/// 房间玩家管理类
/// </summary>
public class RoomTeamHelper
{
    /// <summary>
    /// 玩家缓存
    /// </summary>
    private Dictionary<string, RoomPlayerData> cache = new Dictionary<string, RoomPlayerData>();
    /// <summary>
    /// 已匹配用户缓存
    /// </summary>
    private List<RoomPlayerData> matchRoomUser = new List<RoomPlayerData>();
    /// <summary>
    /// 房间信息
    /// </summary>
    private RoomInfoData roomInfo = new RoomInfoData();

    /// <summary>
    /// The one instance behind all static methods; GetRoomUserCnt also reads this one.
    /// </summary>
    private static RoomTeamHelper manager = new RoomTeamHelper();

    /// <summary>
    /// 添加房间信息
    /// </summary>
    public static void AddRoomInfoData(bool isSingleAI,
        GameValueDefine.PVP_PVE pvpPveFb, string roomName, int mapId,
        int gameMode, int pvpWinMode, int pvpWinCondition, long roomerUID,
        bool anyTimeJoin, int joinLimit, bool isNew)
    {
        // With isNew the players, matchmaking list and room info are all cleared first; with false
        // the existing players stay and only the fields below are overwritten.
        if (isNew)
        {
            CleanData();
        }
        // roomId is not assigned here, so after a clearing call it stays 0.
        manager.roomInfo.isInit = true;
        manager.roomInfo.pvpPveFb = pvpPveFb;
        manager.roomInfo.mapId = mapId;
        manager.roomInfo.roomName = roomName;
        manager.roomInfo.gameMode = gameMode;
        manager.roomInfo.pvpWinMode = pvpWinMode;
        manager.roomInfo.pvpWinCondition = pvpWinCondition;
        manager.roomInfo.roomerUID = roomerUID;
        manager.roomInfo.anyTimeJoin = anyTimeJoin;
        manager.roomInfo.isSingleAI = isSingleAI;
        // Each call resets isFight to false, even when updating an existing room.
        manager.roomInfo.isFight = false;
        manager.roomInfo.joinLimit = joinLimit;
    }

    /// <summary>
    /// 获取房间信息
    /// </summary>
    public static RoomInfoData GetRoomInfoData()
    {
        return manager.roomInfo;
    }

    /// <summary>
    /// 添加房间玩家数据
    /// </summary>
    public static RoomPlayerData AddRoomTeamData(int order, string playerImg, int teamType,
        string UID, string userLvl, string playerName, string winRate, string fleeRate,
        bool isRoomer, int userStatus, bool isAI, int aiMode, string selectHero)
    {
        RoomPlayerData data = null;
        // TryGetValue leaves data null when the UID is missing, which the next check relies on.
        manager.cache.TryGetValue(UID, out data);
        if (data == null)
        {
            data = new RoomPlayerData();
            // A null UID makes Dictionary.Add throw ArgumentNullException.
            manager.cache.Add(UID, data);
        }
        data.playerImg = playerImg;
        data.teamType = teamType;
        data.playerLvl = userLvl;
        data.userUID = UID;
        data.playerName = playerName;
        data.winRate = winRate;
        data.fleeRate = fleeRate;
        data.isRoomer = isRoomer;
        // The int is cast without a range check, so any value is stored in the enum field.
        data.readyStatus = (LobbyEnum.LOBBY_ROOM_STATUS)userStatus;
        data.pos = order;
        data.isAI = isAI;
        data.aiMode = (GameValueDefine.PVE_DIFFICULTY_MODE)aiMode;
        data.selectHero = selectHero;
        // Returns the cached object itself, so later updates through other methods show through
        // it.
        return data;
    }

    /// <summary>
    /// 添加AI信息数据
    /// </summary>
    public static void AddRoomAITeamData(int order, int teamType,
        string UID, int mode, string hero)
    {
        RoomPlayerData data;
        // A new AI entry gets only UID and isAI here; playerName stays empty from the constructor.
        // An existing entry keeps its isAI value, even if it was a human.
        if (!manager.cache.TryGetValue(UID, out data))
        {
            data = new RoomPlayerData();
            data.userUID = UID;
            data.isAI = true;
            manager.cache.Add(UID, data);
        }
        data.teamType = teamType;
        data.pos = order;
        data.selectHero = hero;
        data.aiMode = (GameValueDefine.PVE_DIFFICULTY_MODE)mode;
    }

    /// <summary>
    /// 更新房间用户信息
    /// </summary>
    public static void UpdateRoomUserInfo(string UID, string userLvl, string winRate, string fleeRate)
    {
        RoomPlayerData data;
        // An unknown UID is ignored.
        if (manager.cache.TryGetValue(UID, out data))
        {
            data.playerLvl = userLvl;
            data.winRate = winRate;
            data.fleeRate = fleeRate;
        }
    }

    /// <summary>
    /// 改变阵营
    /// </summary>
    public static RoomPlayerData ChangeCamp(int pos, string UID)
    {
        RoomPlayerData data;
        if (!manager.cache.TryGetValue(UID, out data))
        {
            // Unknown UID returns null and changes nothing.
            return null;
        }
        data.pos = pos;
        // Toggles 1 and 2; any other value, such as 0, becomes 1. Example: teamType 2 becomes 1.
        data.teamType = data.teamType == 1 ? 2 : 1;
        return data;
    }

    /// <summary>
    /// 设置房间用户数据
    /// </summary>
    public static void SetRoomUserData(string UID, int userStatus)
    {
        RoomPlayerData data = GetRoomPlayerDataFromCache(UID);
        if (data != null)
        {
            data.readyStatus = (LobbyEnum.LOBBY_ROOM_STATUS)userStatus;
        }
    }

    /// <summary>
    /// 获取全部玩家
    /// </summary>
    public static RoomPlayerData[] GetRoomPlayers()
    {
        // A snapshot array; later adds or removes do not change it, though its elements are the
        // same objects as in the cache.
        RoomPlayerData[] infos = new RoomPlayerData[manager.cache.Values.Count];
        manager.cache.Values.CopyTo(infos, 0);
        return infos;
    }

    /// <summary>
    ///  从缓存中获取数据
    /// </summary>
    public static RoomPlayerData GetRoomPlayerDataFromCache(string UID)
    {
        // Returns null when the UID is absent.
        return manager.cache.ContainsKey(UID) ? manager.cache[UID] : null;
    }

    /// <summary>
    /// 删除玩家
    /// </summary>
    public static void DelTeam(string UID)
    {
        // Removing a missing UID does nothing; the matchmaking list is not touched.
        manager.cache.Remove(UID);
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public static void CleanData(bool cleanRoomInfo = true)
    {
        // With cleanRoomInfo false the players go but the room settings stay.
        manager.cache.Clear();
        manager.matchRoomUser.Clear();
        if (cleanRoomInfo)
        {
            manager.roomInfo.Clear();
        }
    }

    /// <summary>
    /// 设置匹配房间信息
    /// </summary>
    public static void SetMatchRoomInfo(int mapId, int mode, int winValue)
    {
        // Only these three fields change; all other room fields keep their previous values.
        manager.roomInfo.mapId = mapId;
        manager.roomInfo.gameMode = mode;
        manager.roomInfo.pvpWinCondition = winValue;
    }

    /// <summary>
    /// 添加匹配房间玩家
    /// </summary>
    public static void AddMatchRoomTeamData(int pos, string playerImg, string UID,
        string userLvl, string playerName, string winRate, string fleeRate, bool isRoomer)
    {
        // Always a new object, never put in the UID cache; teamType and readyStatus keep their
        // defaults.
        RoomPlayerData info = new RoomPlayerData();
        info.playerImg = playerImg;
        info.playerLvl = userLvl;
        info.userUID = UID;
        info.playerName = playerName;
        info.winRate = winRate;
        info.fleeRate = fleeRate;
        info.isRoomer = isRoomer;
        info.pos = pos;
        manager.matchRoomUser.Add(info);
    }

    /// <summary>
    /// 获取匹配房间玩家
    /// </summary>
    public static List<RoomPlayerData> GetMatchRoomPlayers()
    {
        // Returns the stored list itself, so changes made by the caller alter the shared state.
        return manager.matchRoomUser;
    }

    /// <summary>
    /// 获取玩家数量
    /// </summary>
    public int GetRoomUserCnt()
    {
        // Counts entries in the shared instance whatever instance it is called on, and includes AI
        // entries.
        return manager.cache.Count;
    }
}

/// <summary>
/// 房间数据
/// </summary>
public class RoomInfoData
{
    /// <summary>
    /// PVP/PVE
    /// </summary>
    public GameValueDefine.PVP_PVE pvpPveFb { get; set; }

    /// <summary>
    /// 房间ID
    /// </summary>
    public int roomId { get; set; }

    /// <summary>
    /// 房间名称
    /// </summary>
    public string roomName { get; set; }

    /// <summary>
    /// 地图ID
    /// </summary>
    public int mapId { get; set; }

    /// <summary>
    /// 游戏模式
    /// </summary>
    public int gameMode { get; set; }

    /// <summary>
    /// PVP模式
    /// </summary>
    public int pvpWinMode { get; set; }

    /// <summary>
    /// 游戏胜利条件
    /// </summary>
    public int pvpWinCondition { get; set; }

    /// <summary>
    /// 房主UID
    /// </summary>
    public long roomerUID { get; set; }

    /// <summary>
    /// 任意时间可进入
    /// </summary>
    public bool anyTimeJoin { get; set; }

    /// <summary>
    /// 是单独AI
    /// </summary>
    public bool isSingleAI { get; set; }

    /// <summary>
    /// 是否战斗中
    /// </summary>
    public bool isFight { get; set; }

    /// <summary>
    /// 玩家个数限制
    /// </summary>
    public int joinLimit { get; set; }

    /// <summary>
    /// 是否已经初始化过
    /// </summary>
    public bool isInit { get; set; }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        // joinLimit and isSingleAI are not reset here, and anyTimeJoin goes back to true.
        isFight = isInit = false;
        pvpPveFb = GameValueDefine.PVP_PVE.NONE;
        pvpWinCondition = pvpWinMode = gameMode = mapId = roomId = 0;
        roomerUID = 0;
        anyTimeJoin = true;
        roomName = string.Empty;
    }
}

/// <summary>
/// 房间玩家数据
/// </summary>
public class RoomPlayerData : System.IComparable, IDataModel<RoomPlayerData>
{
    /// <summary>
    /// 实例化
    /// </summary>
    public RoomPlayerData()
    {
        // playerName starts empty rather than null; the other strings start null.
        this.playerName = string.Empty;
        this.isAI = this.isRoomer = false;
    }

    /// <summary>
    /// 头像
    /// </summary>
    public string playerImg { get; set; }

    /// <summary>
    /// 等级
    /// </summary>
    public string playerLvl { get; set; }

    /// <summary>
    /// 胜率
    /// </summary>
    public string winRate { get; set; }

    /// <summary>
    /// 逃跑率
    /// </summary>
    public string fleeRate { get; set; }

    /// <summary>
    /// 排名
    /// </summary>
    public long rank { get; set; }

    /// <summary>
    /// 玩家名
    /// </summary>
    public string playerName { get; set; }

    /// <summary>
    /// 玩家ID
    /// </summary>
    public string userUID { get; set; }

    /// <summary>
    /// 是房主？
    /// </summary>
    public bool isRoomer { get; set; }

    /// <summary>
    /// 1.红队
    /// </summary>
    public int teamType { get; set; }

    /// <summary>
    /// 位置
    /// </summary>
    public int pos { get; set; }

    /// <summary>
    /// 玩家状态
    /// </summary>
    public LobbyEnum.LOBBY_ROOM_STATUS readyStatus { get; set; }

    /// <summary>
    /// AI
    /// </summary>
    public bool isAI { get; set; }

    /// <summary>
    /// AI难度
    /// </summary>
    public GameValueDefine.PVE_DIFFICULTY_MODE aiMode { get; set; }

    /// <summary>
    /// 选择的英雄
    /// </summary>
    public string selectHero { get; set; }

    /// <summary>
    /// 玩家是红队
    /// </summary>
    public bool isRedTeam
    {
        get
        {
            // Only teamType 1 counts as red; 0 and 2 are both not red.
            return teamType == 1;
        }
    }

    /// <summary>
    /// Resets only these fields and returns this for chaining; pos, readyStatus, isAI, aiMode and
    /// selectHero keep their values.
    /// </summary>
    public RoomPlayerData Clear()
    {
        this.winRate = this.fleeRate = "0%";
        this.playerName = this.userUID = string.Empty;
        this.rank = this.teamType = 0;
        this.isRoomer = false;
        return this;
    }

    #region IDataModel<RoomPlayerData> members

    /// <summary>
    /// Returns a fresh instance, not this one.
    /// </summary>
    public RoomPlayerData Create()
    {
        return new RoomPlayerData();
    }

    #endregion IDataModel<RoomPlayerData> members

    /// <summary>
    /// Orders by pos ascending; pos 3 against pos 5 gives a negative result. A non-RoomPlayerData
    /// argument throws InvalidCastException and null throws NullReferenceException.
    /// </summary>
    public int CompareTo(object obj)
    {
        return pos.CompareTo(((RoomPlayerData)obj).pos);
    }
}
