/*
 * Caches the lobby's PVP rooms in a static instance: a dictionary by room id for lookup and a list
 * for ordering and filtering, both holding the same HallRoomData objects. Room messages may arrive
 * before the full room list is in, so deletions seen before InitOK are queued and replayed once
 * InitOK runs. Clear returns everything to that pre-init state. Readers and the deletion paths
 * take lockObj.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 大厅 房间信息
/// </summary>
public class HallRoomListHelper
{
    /// <summary>
    /// pvp 房间缓存
    /// </summary>
    Dictionary<string, HallRoomData> pvp = new Dictionary<string, HallRoomData>();

	/// <summary>
	/// pvp 房间缓存
		/// </summary>
	List<HallRoomData>     pvpList = new List<HallRoomData>();

    /// <summary>
    /// 在未初始化前，删除的房间数据ID
    /// </summary>
    List<string>           deleRoomIdInInitTime = new List<string>();

    /// <summary>
    /// 克隆
    /// </summary>
	List<HallRoomData> clone = new List<HallRoomData>();

    /// <summary>
    /// A zero-length array used only as the lock object shared by every lock block in this class.
    /// </summary>
    public byte[] lockObj = new byte[0];

    /// <summary>
    /// 之前是否初始化房间数据了
    /// </summary>
    volatile bool initRoomOk = false;

    public static HallRoomListHelper manager = new HallRoomListHelper();
    /// <summary>
    /// Set when InitOK runs and reset by Clear, so other code can tell whether the room list has
    /// arrived.
    /// </summary>
    public static bool isGetRoom = false;

    /// <summary>
    /// 所有房间数据已经添加
    /// </summary>
    public static void InitOK()
    {
        // Setting initRoomOk and replaying the queued ids happen in one lock block, so DelRoom
        // work that takes the lock afterwards deletes directly instead of queuing.
        ThreadHelper.RunThread(() =>
        {
            isGetRoom = true;
            lock (manager.lockObj)
            {
                manager.initRoomOk = true;
                if (manager.deleRoomIdInInitTime.Count > 0)
                {
                    foreach (var id in manager.deleRoomIdInInitTime)
                    {
                        // Each queued id goes back through DelRoom, which now sees initRoomOk set
                        // and removes the room.
                        DelRoom(id);
                    }
                }
                manager.deleRoomIdInInitTime.Clear();
            }
        });
    }

    public static void SetHallRoomData(int type, string roomId, string roomName, int gameType, int roomNum, int roomLimit, int mapId, bool hasStart, int roomerLvl, bool isInit)
    {
        // A room id of "0" is ignored.
        if (roomId == "0")
        {
            return;
        }

    

        if (!manager.initRoomOk)//在没有初始化前，
        {
            // Before init, a room already in the cache is left as first received, so repeated
            // pre-init updates do not overwrite it.
            if (manager.pvp.ContainsKey(roomId))
            {
                return;
            }
        }



		HallRoomData data = null;
        // After init, or for rows of the initial list, an existing entry is updated in place.
        // Otherwise a new entry is added to both the dictionary and the list.
        if (isInit || manager.initRoomOk)//在收到初始化的时候或在初始化之后，才去进行新增数据
        {
			manager.pvp.TryGetValue(roomId, out data);
        }

		if (data == null)
		{
			data = new HallRoomData();
			manager.pvp.Add(roomId, data);
			manager.pvpList.Add(data);
		}

		data.initGet = isInit;
		data.pvpPveFb = GameValueDefine.PVP_PVE.PVP;
        data.roomId = roomId;
        data.roomName = roomName;
        data.type = type;
        data.roomNumLimit = roomLimit;
        data.roomNum = roomNum;
        data.mapId = mapId;
        // The map must be registered under PVP in MapInfoHelper, because .name is read from the
        // result directly.
        data.mapName = MapInfoHelper.GetMapInfo(data.pvpPveFb, mapId).name;
        data.gameMode = gameType;
        // pvpPveFb is set to PVP just above, so here the mode text always comes from
        // MapInfoHelper's PVP mode names.
        data.gameModeName = data.pvpPveFb == GameValueDefine.PVP_PVE.PVP ? MapInfoHelper.GetPvpModeDefineCn((GameValueDefine.PVP_MODE)gameType) : StringWord.MAP_PVE_WORD[gameType];
        data.hasStart = hasStart;
        data.roomerLvl = roomerLvl;
        data.SetSortOrder();
    }

    public static void ModifyHallRoomData(int type, string roomId, string roomName, int gameType, int roomNum, int mapId, bool hasStart, int roomerLvl)
    {
		HallRoomData data = null;
        // Unknown room ids are ignored. roomNumLimit, initGet and roomId keep their old values.
        manager.pvp.TryGetValue(roomId, out data);
        if (data != null)
        {
            data.type = type;
            data.roomName = roomName;
            data.roomNum = roomNum;
            data.mapId = mapId;
            data.gameMode = gameType;
            data.hasStart = hasStart;
            data.roomerLvl = roomerLvl;
            data.mapName = MapInfoHelper.GetMapInfo(data.pvpPveFb, mapId).name;
            data.gameModeName = data.pvpPveFb == GameValueDefine.PVP_PVE.PVP ? MapInfoHelper.GetPvpModeDefineCn((GameValueDefine.PVP_MODE)gameType) : StringWord.MAP_PVE_WORD[gameType];
            data.SetSortOrder();
        }
    }

    public static List<HallRoomData> GetHallRoomList(GameValueDefine.PVP_PVE type, GameValueDefine.PVP_MODE gameMode = GameValueDefine.PVP_MODE.NULL)
    {
        switch (gameMode)
        {
            case GameValueDefine.PVP_MODE.NULL:
                lock (manager.lockObj)
                {
                    // Every call clears and refills the same clone list and returns it, so a list
                    // from an earlier call changes on the next call and callers must not hold on
                    // to it.
                    manager.clone.Clear();
                    if (manager.pvpList.Count > 0)
                    {
                        manager.clone.AddRange(manager.pvpList);
                    }
                    return manager.clone;
                }

            default:
                lock (manager.lockObj)
                {
                    manager.clone.Clear();
                    foreach (HallRoomData r in manager.pvpList)
                    {
                        if (r.gameMode == (int) gameMode)
                        {
                            manager.clone.Add(r);
                        }
                    }
                    return manager.clone;
                }
        }
    }

    public static void Sort()
    {
        lock (manager.lockObj)
        {
            manager.pvpList.Sort();
        }
    }

    public static HallRoomData GetHallRoomData(string roomId)
    {
        lock (manager.lockObj)
        {
            return manager.pvp.ContainsKey(roomId) ? manager.pvp[roomId] : null;
        }
    }

    public static int GetPvpListCnt(GameValueDefine.PVP_MODE gameMode = GameValueDefine.PVP_MODE.NULL)
    {
        switch (gameMode)
        {
            case GameValueDefine.PVP_MODE.NULL:
                return manager.pvpList.Count;
            default:
                int cnt = 0;
                lock (manager.lockObj)
                {
                    foreach (HallRoomData r in manager.pvpList)
                    {
                        if (r.gameMode == (int)gameMode)
                        {
                            cnt++;
                        }
                    }
                }
                return cnt;
        }
    }

    public static void DelRoom(string roomId)
    {
        ThreadHelper.RunThread(() =>
        {
            lock (manager.lockObj)
            {
                // Before init the id is only queued for InitOK to replay, and the room stays
                // cached until then.
                if (!manager.initRoomOk)//还没初始化好。需要保存缓存地出来。
                {
                    manager.deleRoomIdInInitTime.Add(roomId);
                    return;
                }
            
            
                manager.pvp.Remove(roomId);
                // Removes the room from both collections so lookup and list stay in step.
                manager.pvpList.RemoveAll(r => r.roomId == roomId);
            }
        });
    }

    public static void Clear()
    {
        lock (manager.lockObj)
        {
            // Resets to the pre-init state, so later DelRoom calls queue again until InitOK runs.
            manager.initRoomOk = isGetRoom = false;
            manager.pvp.Clear();
            manager.pvpList.Clear();
            manager.deleRoomIdInInitTime.Clear();
        }
    }
}
