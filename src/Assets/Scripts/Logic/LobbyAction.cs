/*
 * Lobby room-list handling and room-join requests. The full list and later incremental updates are
 * parsed on a worker thread while holding HallRoomListHelper.manager.lockObj, so both writers to
 * the shared room data share that lock. Join and quick-join failures send UI events that close the
 * wait tip.
 */
using System;

namespace JALMENO.RPC
{
    public class LobbyAction
    {
        public LobbyAction()
        {
        }

        /// <summary>
        /// Parses a ';' list of rooms, each with nine comma-separated fields, and passes each one
        /// to SetHallRoomData with the last flag set to true.
        /// </summary>
        [RPCClient]
        static void RpcGetRoomListBack(string roomList)
        {
            ThreadHelper.RunThread(() =>
            {
                lock (HallRoomListHelper.manager.lockObj)
                {
                    try
                    {
                        string[] strs = StringUtil.Split(roomList, ';', true);
                        foreach (string roomInfo in strs)
                        {
                            string[] infos = StringUtil.Split(roomInfo, ',');
                            
                            // Each room has its own try/catch, so a malformed room is logged and
                            // skipped while the rest still load.
                            try
                            {
                                HallRoomListHelper.SetHallRoomData(int.Parse(infos[0]),
                                    infos[1],
                                    infos[2],
                                    int.Parse(infos[3]),
                                    int.Parse(infos[4]),
                                    int.Parse(infos[5]),
                                    int.Parse(infos[6]),
                                    bool.Parse(infos[7]),
                                    int.Parse(infos[8]), true);
                            }
                            catch
                            {
                                UnityEngine.Debug.LogError("RpcGetRoomListBack room error, data:  " + roomInfo);
                            }
                        }
                    }
                    catch
                    {
                        UnityEngine.Debug.LogError("RpcGetRoomListBack room list error, data:  " + roomList);
                    }
                    finally
                    {
                        // Whether parsing succeeded or not, sorting, InitOK and the
                        // FLUSH_ROOM_LIST event are scheduled on the main thread.
                        CoroutineDelegate.SwitchToMainThread(() =>
                        {
                            HallRoomListHelper.Sort();
                            HallRoomListHelper.InitOK();
                            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.FLUSH_ROOM_LIST, 0);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Applies incremental changes: updateRooms holds ';'-separated room records and delRooms
        /// holds ','-separated ids to remove.
        /// </summary>
        [RPCClient]
        static void RpcRoomUpdatePushBack(string updateRooms, string delRooms)
        {
            ThreadHelper.RunThread(() =>
            {
                lock (HallRoomListHelper.manager.lockObj)
                {
                    if (!string.IsNullOrEmpty(updateRooms))
                    {
                        string[] strs = StringUtil.Split(updateRooms, ';', true);
                        foreach (string roomInfo in strs)
                        {
                            string[] infos = StringUtil.Split(roomInfo, ',');

                            // 第一个参数表示添加(1)或者修改(2)
                            int flag = int.Parse(infos[0]);
                            // Flag 1 adds a room with the last flag set to false. Flag 2 modifies
                            // one and does not pass infos[5]. Any other flag is ignored.
                            if (flag == 1)
                            {
                                // 添加
                                HallRoomListHelper.SetHallRoomData(flag,
                                    infos[1],
                                    infos[2],
                                    int.Parse(infos[3]),
                                    int.Parse(infos[4]),
                                    int.Parse(infos[5]),
                                    int.Parse(infos[6]),
                                    bool.Parse(infos[7]),
                                    int.Parse(infos[8]), false);
                            }
                            else if(flag == 2)
                            {
                                // 修改
                                HallRoomListHelper.ModifyHallRoomData(flag,
                                    infos[1],
                                    infos[2],
                                    int.Parse(infos[3]),
                                    int.Parse(infos[4]),
                                    int.Parse(infos[6]),
                                    bool.Parse(infos[7]),
                                    int.Parse(infos[8]));
                            }
                        }
                        // The list is sorted again only when updates arrived; deletions alone do
                        // not sort it.
                        HallRoomListHelper.Sort();
                    }
                    if (!string.IsNullOrEmpty(delRooms))
                    {
                        // 删除
                        string[] strs = StringUtil.Split(delRooms, ',', true);
                        foreach (string del in strs)
                        {
                            HallRoomListHelper.DelRoom(del);
                        }
                    }
                }
            });
        }

        [RPCClient]
        static void RpcQuickStartReturn(int gameMode)
        {
        }

        // 匹配失败的接口 ：快速开始
        [RPCClient]
        static void QuickJoinErrorReturn()
        {
            // Quick-join failure sends true with QUICK_JOIN_ERROR and closes the wait tip.
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.QUICK_JOIN_ERROR, true);
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, false);
        }

        // 加入房间失败返回
        [RPCClient]
        static void RpcJoinRoomBack(string error)
        {
            // Shows the server's error text, sends QUICK_JOIN_ERROR with false to tell this case
            // apart from a quick-join failure, and closes the wait tip.
            PopupTipInfoMsg.SetMsg(error);
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.QUICK_JOIN_ERROR, false);
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, false);
        }

        public static void SendQuickJoinRoom(GameValueDefine.PVP_PVE pvp, int mapId, int modeType, bool isQuickStartAction)
        {
            RpcNetwork.RPC("RpcQuickJoinRoom", pvp, mapId, modeType, isQuickStartAction);
        }

        /// <summary>
        /// time defaults to "0" and address defaults to an empty string; both are sent as given.
        /// </summary>
        public static void SendJoinRoom(string roomId, string pwd, string time = "0", string address = "")
        {
            RpcNetwork.RPC("RpcJoinRoom", roomId, pwd, time, address);
        }
    }
}
