/*
 * Holds one hall room's listing data for the client: its identity, map and mode, occupancy,
 * password and search fields. Occupancy drives the derived full and password flags, and
 * SetSortOrder turns occupancy into sortOrder, which CompareTo reads to put rooms in descending
 * sortOrder. Clear resets fields so an instance can be reused, and Create supplies a fresh one,
 * matching IDataModel. SetSortOrder has to run before sorting, because CompareTo reads only the
 * stored sortOrder.
 */
using System;

public class HallRoomData : IComparable, IDataModel<HallRoomData>
{



    private int room_num;
    /// <summary>
    /// Starts pwd as an empty string so that hasPwd can read its Length, and starts the three flags
    /// as false.
    /// </summary>
    public HallRoomData()
    {
        pwd = string.Empty;
        bool b = false;
        anyTimeJoin = b;
        hasStart = b;
        isSelect = b;
    }
    /// <summary>
    /// 房间类型
    /// </summary>
    public GameValueDefine.PVP_PVE pvpPveFb { get; set; }//PVEFB_PVP
    /// <summary>
    /// 房间id
    /// </summary>
    public string roomId { get; set; }
    /// <summary>
    /// 房间id 用于显示
    /// </summary>
    public string roomIdStr { get; set; }
    /// <summary>
    /// 房间昵称
    /// </summary>
    public string roomName { get; set; }
    /// <summary>
    /// 房间人数
    /// </summary>
    public int roomNum
    {
        get
        {
            return room_num;
        }
        set
        {
            room_num = value;
        }
    }
    /// <summary>
    /// 人数上限
    /// </summary>
    public int roomNumLimit { get; set; }
    /// <summary>
    /// 地图id
    /// </summary>
    public int mapId { get; set; }
    public string mapName { get; set; }
    /// <summary>
    /// 游戏模式
    /// </summary>
    public int gameMode { get; set; }
    /// <summary>
    /// 游戏模式名
    /// </summary>
    public string gameModeName { get; set; }

    /// <summary>
    /// 是否开始游戏
    /// </summary>
    public bool hasStart { get; set; }
    /// <summary>
    /// 是否满员
    /// </summary>
    public bool hasFullNum
    {
        get
        {
            // Full means exact equality with roomNumLimit. With both at zero, as after Clear, the
            // room reads as full.
            return room_num == roomNumLimit;
        }
    }
    /// <summary>
    /// 是否有密码
    /// </summary>
    public string pwd { get; set; }
    public bool hasPwd
    {
        get
        {
            // Relies on pwd being non-null; the constructor and Clear both set it to an empty
            // string.
            return pwd.Length != 0;
        }
    }
    /// <summary>
    /// 搜索房间用 
    /// </summary>
    public int lvl { get; set; }
    /// <summary>
    /// 搜索房间用 
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// 搜索房间用 
    /// </summary>
    public bool anyTimeJoin { get; set; }
    /// <summary>
    /// 排序
    /// </summary>
    public int sortOrder { get; set; }

    public int roomerLvl { get; set; }//房主等级，
    public bool initGet { get; set; }
    public bool isSelect { get; set; }

    #region IDataModel implements
    /// <summary>
    /// Returns this so a reset can be chained. roomIdStr, mapName, gameModeName, lvl, sortOrder,
    /// roomerLvl, initGet and pvpPveFb keep their values.
    /// </summary>
    public HallRoomData Clear()
    {
        roomId = string.Empty;
        roomName = string.Empty;
        pwd = string.Empty;
        gameMode = 0;
        roomNum = 0;
        roomNumLimit = 0;
        mapId = 0;
        type = 0;
        hasStart = false;
        anyTimeJoin = false;
        isSelect = false;
        return this;
    }
    /// <summary>
    /// 人满了 算人数小,。
    /// </summary>
    public void SetSortOrder()
    {
        // Full rooms get 0 so they fall to the end under CompareTo's descending order. For
        // example, rooms at 3/4, 1/4 and 4/4 get 3, 1 and 0 and are listed in that order.
        sortOrder = hasFullNum ? 0 : room_num;
    }
    #endregion
    #region IDataModel implements
    public HallRoomData Create()
    {
        return new HallRoomData();
    }


    #endregion


    #region IComparable 成员

    public int CompareTo(object obj)
    {
        // The sign of the difference is inverted, so a higher sortOrder comes first. obj must be a
        // HallRoomData: any other type throws InvalidCastException, and null throws
        // NullReferenceException.
        int ret = sortOrder - ((HallRoomData)obj).sortOrder;

        return ret > 0 ? -1 : (ret < 0 ? 1 : 0);
    }

    #endregion
}
