/*
 * Client-side room logic. Private handlers marked with RPCClientAttribute receive server pushes
 * about a room: its settings, member list, single-member changes, ready states, exits, battle
 * entry and chat. They write these into RoomTeamHelper and the local LobbyUserInfo, then raise
 * LOBBY_ROOM notify events for the UI. Public Send methods issue the matching outgoing RPCs by
 * name. The static lockit orders two pushes: the full member-list notification waits until the
 * panel opened by the room-info push reports it has loaded. Several handlers also hold back their
 * notification while main-UI loading or a window effect is in progress.
 */
using UnityEngine;
using System;
using HLMSG;
using Google.ProtocolBuffers;
using JALMENO.Rpc;
using JALMENO.RPC;
using HLProto;
using JALMENO.Lib;
using JALMENO.Net;
using Ghost.Utilities;

namespace JALMENO.RPC
{
    /// <summary>
    /// 基础行为-房间
    /// </summary>
    public class RoomAction
    {
        //----------------------------------------------------------------room------------------------------------------------------------------------------

        /// <summary>
        /// 房间信息返回
        /// </summary>
        /// <param name="isSingleAI"></param>
        /// <param name="pvpPveFb"></param>
        /// <param name="roomId"></param>
        /// <param name="roomName"></param>
        /// <param name="mapId"></param>
        /// <param name="gameMode"></param>
        /// <param name="pvpWinMode"></param>
        /// <param name="pvpWinCondition"></param>
        /// <param name="roomerUID"></param>
        /// <param name="anyTimeJoin"></param>
        /// <param name="changeRoomInfo"></param>
        /// <param name="isNew"></param>
        /// <param name="vsCount"></param>
        [RPCClientAttribute]
        private static void RpcRoomInfoPushBack(bool isSingleAI, int pvpPveFb, int roomId, string roomName, int mapId, int gameMode, int pvpWinMode, int pvpWinCondition, long roomerUID, bool anyTimeJoin, bool changeRoomInfo, bool isNew, int vsCount)
        {
            // The room settings are stored before any UI work, so the panel opened below reads
            // data that is already current.
            RoomTeamHelper.AddRoomInfoData(isSingleAI, (GameValueDefine.PVP_PVE)pvpPveFb, roomName, mapId, gameMode, pvpWinMode, pvpWinCondition, roomerUID,
            anyTimeJoin, vsCount, isNew);

            // The local user becomes roomer only when their UID matches roomerUID, and
            // canStartGame is set to true on every room-info push, whoever the roomer is.
            LobbyUserInfo uinfo = UserDataHelper.GetPrivateUserData();
            uinfo.isRoomer = uinfo.UID == roomerUID;
            uinfo.canStartGame = true;
            bool needLoadPanel = true;
            // The panel step is wrapped in a lambda so it can run at once or as the load callback
            // of LoadLinkModel. The GameObject argument is not used.
            Action<GameObject> loadPanel = (GameObject GameObject) =>
            {
                Action onLoadComplete = () =>
                {
                    // Clearing lockit releases the member-list notification that
                    // RpcRoomAllUserPushBack may be holding until the room panel has received
                    // ROOM_INFO.
                    lockit = false;
                    return;
                };

                WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.ROOM_INFO, (GameValueDefine.PVP_PVE)pvpPveFb, isSingleAI,
                   (GameValueDefine.PVP_PVE)pvpPveFb, roomName, mapId, gameMode, pvpWinCondition, anyTimeJoin, changeRoomInfo, isNew, vsCount, uinfo.isRoomer
                   , onLoadComplete);
            };

            // Only a newly created room may need to switch the loaded panel. Updates to an
            // existing room go straight to loadPanel(null).
            if (isNew)
            {
                bool goTest = pvpPveFb == (int)GameValueDefine.PVP_PVE.TEST;
                // TEST rooms use the LOAD_CREATE_TEST model and every other mode uses LOAD_CREATE.
                // If that model is already current, nothing is loaded.
                if (!LoadLinkModel.isCurrentPanel(goTest ? LoadLinkModel.LOAD_MODEL.LOAD_CREATE_TEST : LoadLinkModel.LOAD_MODEL.LOAD_CREATE))
                {
                    needLoadPanel = false;
                    // loadPanel is handed over as the completion callback, and needLoadPanel is
                    // cleared so the panel logic is not also run immediately.
                    LoadLinkModel.LoadModel(goTest ? LoadLinkModel.LOAD_MODEL.LOAD_CREATE_TEST : LoadLinkModel.LOAD_MODEL.LOAD_CREATE, loadPanel, true, true);
                }
            }
            if (needLoadPanel)
                loadPanel(null);
        }

        /// <summary>
        /// lockit is a handshake flag shared by these handlers. It starts true, becomes false when
        /// the room panel finishes loading, and is set back to true after the member list has been
        /// announced, on local exit and on RpcInviteExit.
        /// </summary>
        private static bool lockit = true;

        /// <summary>
        /// 刷新房间人员
        /// </summary>
        /// <param name="RpcTotalCnt"></param>
        /// <param name="RpcCurCnt"></param>
        /// <param name="pvpPveFb"></param>
        /// <param name="userLvl"></param>
        /// <param name="userUID"></param>
        /// <param name="isRoomer"></param>
        /// <param name="nickName"></param>
        /// <param name="winRate"></param>
        /// <param name="fleeRate"></param>
        /// <param name="readyStatus"></param>
        /// <param name="teamType"></param>
        /// <param name="isAI"></param>
        /// <param name="aiMode"></param>
        [RPCClientAttribute]
        private static void RpcRoomAllUserPushBack(int RpcTotalCnt, int RpcCurCnt, int No_, int pvpPveFb, string userLvl, string userUID, bool isRoomer, string nickName, string winRate, string fleeRate, int readyStatus, int teamType, bool isAI, int aiMode, string selectHero, string headImg)
        {
            // Each push carries one member, stored under slot No_. The list is built up across
            // several calls.
            RoomTeamHelper.AddRoomTeamData(No_, headImg, teamType, userUID, userLvl, nickName, winRate, fleeRate, isRoomer, readyStatus, isAI, aiMode, selectHero);

            // Only the push whose current count equals the total triggers the UI. For example,
            // with RpcTotalCnt 3, the calls with RpcCurCnt 1 and 2 only store data and the call
            // with 3 notifies.
            if (RpcTotalCnt == RpcCurCnt)
            {
                // The PLAYER_INFO notification is passed to CoroutineDelegate with the condition
                // !lockit, so it waits until the room panel's onLoadComplete has cleared the flag.
                CoroutineDelegate.Coroutine(new BreakIt(delegate()
                {
                    return !lockit;
                }), new Execute(delegate()
                {
                    WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_INFO);
                    // Re-arming lockit makes the next full member list wait for the next
                    // room-panel load.
                    lockit = true;
                    return;
                })
                );
            }
        }

        /// <summary>
        /// 通知单个玩家的刷新
        /// </summary>
        /// <param name="No_"></param>
        /// <param name="pvpPveFb"></param>
        /// <param name="userLvl"></param>
        /// <param name="userUID"></param>
        /// <param name="isRoomer"></param>
        /// <param name="nickName"></param>
        /// <param name="winRate"></param>
        /// <param name="fleeRate"></param>
        /// <param name="readyStatus"></param>
        /// <param name="teamType"></param>
        /// <param name="isAI"></param>
        /// <param name="mode"></param>
        [RPCClientAttribute]
        private static void RpcNotifyRoomUserBack(int No_, int pvpPveFb, string userLvl, string userUID, bool isRoomer, string nickName, string winRate, string fleeRate, int readyStatus, int teamType, bool isAI, int mode, string selectHero, string headImg)
        {
            // A single joining or refreshed member goes through the same AddRoomTeamData store as
            // the full list. The returned record is passed on to the PLAYER_JOIN listeners.
            RoomPlayerData rpd = RoomTeamHelper.AddRoomTeamData(No_, headImg, teamType, userUID, userLvl, nickName, winRate, fleeRate, isRoomer, readyStatus, isAI, mode, selectHero);
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_JOIN, rpd);
        }

        /// <summary>
        /// 更改房间玩家信息
        /// </summary>
        /// <param name="UID"></param>
        /// <param name="userLvl"></param>
        /// <param name="winRate"></param>
        /// <param name="fleeRate"></param>
        [RPCClientAttribute]
        private static void RpcUpRoomUInfo(string UID, string userLvl, string winRate, string fleeRate)
        {
            // Only level, win rate and flee rate of the member with this UID are changed. No UI
            // event is raised here.
            RoomTeamHelper.UpdateRoomUserInfo(UID, userLvl, winRate, fleeRate);
        }

        /// <summary>
        /// 房间里AI变化
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="teamType"></param>
        /// <param name="mode"></param>
        [RPCClientAttribute]
        private static void RpcAIChange(int pos, int teamType, int mode, string hero)
        {
            // AI slots are stored by position. pos is given both as an int and, as the third
            // argument, in string form.
            RoomTeamHelper.AddRoomAITeamData(pos, teamType, pos.ToString(), mode, hero);
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.AI_CHANGE, pos, teamType, mode, hero);
        }

        /// <summary>
        /// 房间切换阵营
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="userUID"></param>
        [RPCClientAttribute]
        private static void RpcChangeCamp(int pos, string userUID)
        {
            // ChangeCamp returns the moved member's record, which goes to the CAMP_CHANGE
            // listeners with the slot and UID.
            RoomPlayerData rpd = RoomTeamHelper.ChangeCamp(pos, userUID);
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.CAMP_CHANGE, pos, userUID, rpd);
        }


        /// <summary>
        /// 房间玩家状态变化
        /// </summary>
        /// <param name="resetAll">重置所有人信息</param>
        /// <param name="isPvp"></param>
        /// <param name="roomerUID"></param>
        /// <param name="userUID"></param>
        /// <param name="readyStatus"></param>
        [RPCClientAttribute]
        private static void RpcRoomStartStatusBack(bool resetAll, bool isPvp, string roomerUID, long userUID, int readyStatus, string selectHero)
        {
            // A reset clears the room's fight flag and sets every cached member back to
            // NOT_READEY. The other arguments are used only by the notification.
            if (resetAll)
            {
                RoomTeamHelper.GetRoomInfoData().isFight = false;
                RoomPlayerData[] listData = RoomTeamHelper.GetRoomPlayers();
                for (int i = 0; i < listData.Length; ++i)
                {
                    listData[i].readyStatus = LobbyEnum.LOBBY_ROOM_STATUS.NOT_READEY;
                }
            }
            else
            {
                // The cache is looked up by the UID in string form. An unknown UID skips the
                // member update but still reaches the local-user check and the notification.
                RoomPlayerData playerData = RoomTeamHelper.GetRoomPlayerDataFromCache(userUID.ToString());
                if (playerData != null)
                {
                    // A readyStatus of 0 or below, or an empty selectHero, leaves that field
                    // unchanged, so one push can update either field alone.
                    if (readyStatus > 0)
                        playerData.readyStatus = (LobbyEnum.LOBBY_ROOM_STATUS)readyStatus;
                    if (!string.IsNullOrEmpty(selectHero))
                        playerData.selectHero = selectHero;
                }
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                if (localData.UID == userUID)
                {
                    if (!string.IsNullOrEmpty(selectHero))
                    {
                        // selectHero must be an integer string here, because int.Parse throws on
                        // anything else.
                        localData.selectAvatar = (StaticData.RoleAct)int.Parse(selectHero);
                    }
                }
            }

            // While the main UI is loading, a window effect is playing or noMainUI is set,
            // PLAYER_STATUS waits until all three are false. Otherwise it is sent at once.
            if (LoadLinkModel.loadMainUI || UWindow.isPlayEffect || LoadLinkModel.noMainUI)
            {
                CoroutineDelegate.Coroutine(new BreakIt(delegate()
                {
                    return !LoadLinkModel.loadMainUI && !UWindow.isPlayEffect && !LoadLinkModel.noMainUI;
                }
                ),
                  new Execute(delegate()
                  {
                      WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_STATUS, resetAll, roomerUID, userUID, readyStatus, selectHero);
                      return;
                  })
                );
            }
            else
                WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_STATUS, resetAll, roomerUID, userUID, readyStatus, selectHero);
        }

        /// <summary>
        /// 玩家退出
        /// </summary>
        /// <param name="userUID"></param>
        /// <param name="roomerUID"></param>
        /// <param name="hasFight"></param>
        [RPCClientAttribute]
        private static void RpcUserExit(string userUID, string roomerUID, bool hasFight)
        {

            // The leaving member is removed from the team data before the local-user checks.
            RoomTeamHelper.DelTeam(userUID);
            LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
            // Both UID strings go through long.Parse, so they must be numeric.
            if (localData.UID == long.Parse(userUID))
            {
                // When the local user is the one who left, their room state is reset, the room
                // cache is wiped with CleanData(true), and lockit is re-armed for the next room.
                localData.roomId = 0;
                localData.isRoomer = false;
                localData.canStartGame = false;
                localData.isFight = false;
                RoomTeamHelper.CleanData(true);
                lockit = true;
            }
            else
            {
                //房间主公变化 自己不是房主的情况下
                if (localData.UID == long.Parse(roomerUID))
                {
                    // When someone else left and the local user is named in roomerUID, the local
                    // user takes over as roomer and the matching cached member record is flagged
                    // too.
                    localData.isRoomer = true;
                    foreach (RoomPlayerData rpd in RoomTeamHelper.GetRoomPlayers())
                    {
                        if (rpd.userUID == roomerUID)
                        {
                            rpd.isRoomer = true;
                            break;
                        }
                    }
                }
                RoomInfoData roomInfo = RoomTeamHelper.GetRoomInfoData();
                if (roomInfo != null)
                {
                    // The room's fight flag takes hasFight only when the local user is marked as
                    // in a fight.
                    if (localData.isFight)
                        roomInfo.isFight = hasFight;
                }
            }
            // PLAYER_EXIT waits only for main-UI loading, unlike the status push. Its last
            // argument is false here and true in RpcInviteExit.
            if (LoadLinkModel.loadMainUI)
            {
                CoroutineDelegate.Coroutine(new BreakIt(delegate()
                {
                    return !LoadLinkModel.loadMainUI;
                }
                ),
                    new Execute(delegate()
                    {
                        WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_EXIT, localData, userUID, roomerUID, false);
                        return;
                    })
                );
            }
            else
                WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_EXIT, localData, userUID, roomerUID, false);
        }

        /// <summary>
        /// 房主被邀请
        /// </summary>
        [RPCClientAttribute]
        private static void RpcInviteExit()
        {
            // The local user is taken out of the room without a per-user exit push: room id and
            // roomer flag are cleared, the cache is wiped, listeners get PLAYER_EXIT with null
            // data and true, and lockit is re-armed.
            LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
            localData.roomId = 0;
            localData.isRoomer = false;
            RoomTeamHelper.CleanData(true);
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_EXIT, null, null, null, true);
            lockit = true;
        }

        /// <summary>
        /// 进入战斗信息回传
        /// </summary>
        /// <param name="isFight"></param>
        /// <param name="pvpPveFB"></param>
        /// <param name="battleIP"></param>
        /// <param name="battlePort"></param>
        /// <param name="roomId"></param>
        /// <param name="mapId"></param>
        /// <param name="token"></param>
        /// <param name="entryType"></param>
        /// <param name="error"></param>
        [RPCClientAttribute]
        private static void RpcEntryGameBack(bool isFight, int pvpPveFB, string battleIP, int battlePort, long roomId, int mapId,
        string token, int entryType, string error, bool isMatch)
        {
            // An empty error means entry succeeded. The battle token, address, port and room id
            // are then stored on the local user, who is marked as fighting.
            if (string.IsNullOrEmpty(error))
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                localData.isFight = true;
                localData.startGameToken = token;
                localData.battleIP = battleIP;
                localData.battlePort = battlePort;
                localData.roomId = roomId;

                RoomTeamHelper.GetRoomInfoData().isFight = isFight;
            }
            //当因为房间已满,换人战斗了
            if (entryType == (int)StaticData.BattleEntryType.ENTRY_REPLACE)
            {
            }
            else if (!string.IsNullOrEmpty(error))
            {
                // With an error on a non-replacement entry, a tip is shown and the failure is
                // logged with the room's type, duration and map name, then the method returns
                // before any scene load. The duration text is pvpWinCondition followed by the
                // "MIN" tip, for example 10 followed by that tip text.
                PopupTipInfoMsg.SetMsg(error, 0f);

                RoomInfoData roomData = RoomTeamHelper.GetRoomInfoData();
                string battleType = roomData.isSingleAI ? Ghost.Utilities.GameTip.GetTip("PVP_AI") : Ghost.Utilities.GameTip.GetTip("PVP");
                string battleMode = roomData.pvpWinCondition + Ghost.Utilities.GameTip.GetTip("MIN");
                MapInfo info = MapInfoHelper.GetMapInfo(roomData.pvpPveFb, (int)roomData.mapId);
                string battleMap = info.name;

                LogData.LogBattleFailed(roomData.pvpPveFb.ToString(), battleType, battleMode, battleMap, string.Empty, error);
                return;
            }

            // Reached on success, and for ENTRY_REPLACE whatever the error is, because that branch
            // of the check above is empty and so skips the error return.
            UILoading.LoadingBattleScene(mapId, pvpPveFB);
            // Matchmade entries clear the room cache with CleanData(false) after the scene load
            // has started.
            if (isMatch)
                RoomTeamHelper.CleanData(false);
        }

        /// <summary>
        /// 接收新战场
        /// </summary>
        /// <param name="isFriendInvoke"></param>
        /// <param name="roomId"></param>
        /// <param name="time"></param>
        /// <param name="name"></param>
        [RPCClientAttribute]
        private static void RpcInvokeToRoom(bool isFriendInvoke, string roomId, string time, string name,string addKey)
        {
            LobbyUserInfo uinfo = UserDataHelper.GetPrivateUserData();
            // Invites are dropped while the local user is fighting. Non-friend invites are also
            // dropped while the local user is in a room.
            if ((!isFriendInvoke && uinfo.roomId != 0) || uinfo.isFight)
                return;
            if (isFriendInvoke)
            {
                // Only friend invites open a prompt. OK joins the room through
                // LobbyAction.SendJoinRoom with an empty second argument, and Cancel does nothing.
                // A non-friend invite that passes the check above has no effect.
                AlertWindowProcess processacc = new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL,
                    () =>
                    {
                        LobbyAction.SendJoinRoom(roomId, string.Empty, time,addKey);
                        return;
                    }
                    ,
                    () =>
                    {
                        return;
                    }
                    );
                TipWindow.SetTipWindowMsg(processacc, name, "ROOM_INVOKE", false, false);
                
            }
        }

        /// <summary>
        /// 开始游戏错误返回
        /// </summary>
        /// <param name="error"></param>
        /// <param name="cancelMask"></param>
        [RPCClientAttribute]
        private static void StartGameErrorReturn(string error, bool cancelMask)
        {
            // START_ERROR is sent with cancelMask even when error is empty. The popup appears only
            // when there is text.
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.START_ERROR, cancelMask);
            if (!string.IsNullOrEmpty(error))
            {
                PopupTipInfoMsg.SetMsg(error, 0f);
            }
        }

        /// <summary>
        /// 创建房间错误返回
        /// </summary>
        [RPCClientAttribute]
        private static void CreateRoomErrorReturn()
        {
            // A failed room creation is reported through the QUICK_JOIN_ERROR event with false.
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.QUICK_JOIN_ERROR, false);
        }


        /// <summary>
        /// 房间内保持战斗
        /// </summary>
        [RPCClientAttribute]
        private static void RpcRoomFightOver()
        {
            // The fight flag is cleared only when room info exists, but ROOM_OVER_FIGHT is sent
            // either way.
            RoomInfoData roomInfo = RoomTeamHelper.GetRoomInfoData();
            if (roomInfo != null)
                roomInfo.isFight = false;
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.ROOM_OVER_FIGHT);
        }

        /// <summary>
        /// 房间内互斗聊天内容广播
        /// </summary>
        /// <param name="nick"></param>
        /// <param name="msg"></param>
        [RPCClientAttribute]
        private static void RpcRoomTalkBoardcast(string nick, string msg)
        {
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.ROOM_TALK, nick, msg);
        }
        /// <summary>
        /// isGuide only chooses the remote method name. Both calls send the same arguments in the
        /// same order.
        /// </summary>
        public static void SendCreateRoom(int mapId, int gameMode, int pvpWinMode, int pvpWinCondition, bool isGuide, int limit,int isPvp)
        {
            if (isGuide)
                RpcNetwork.RPC("RpcCreateRoomOnGuide", null, mapId, gameMode, pvpWinMode, pvpWinCondition,limit, isPvp);
            else
                RpcNetwork.RPC("RpcCreateRoom", null, mapId, gameMode, pvpWinMode, pvpWinCondition, limit,isPvp);
        }
        public static void SendNewSingleAIRoom(int mapId, int gameMode, int pvpWinMode, int pvpWinCondition, int roomLimit){
            RpcNetwork.RPC ("RpcNewSingleAIRoom",null, mapId, gameMode, pvpWinMode, pvpWinCondition, roomLimit);
        }

        public static void SendPveBattleCheckPoint(int playerCnt, GameValueDefine.PVE_BATTLE_SELECT_CHECKPOINT checkPoint)
        {
            // -1 is sent unless PLAY_NEXT is chosen and a next PVE map exists after the current
            // Netbase map. For example, if GetNextPVEMap returns a map with id 5, newMapId is 5.
            // If it returns null, -1 is sent.
            int newMapId = -1;
            if (checkPoint == GameValueDefine.PVE_BATTLE_SELECT_CHECKPOINT.PLAY_NEXT)
            {
                MapInfo nextMap = MapInfoHelper.GetNextPVEMap(UserDataHelper.GetPrivateUserData().selectPvpPve, Netbase.Singleton.m_MapID);
                if (nextMap != null)
                    newMapId = nextMap.id;
            }
            RpcNetwork.RPC("RpcPveBattleSelectCheckPoint", null, playerCnt, checkPoint, newMapId);
        }

        public static void SendChangeRoom(string roomName, string pwd, int mapId, int gameMode, int pvpWinMode, int pvpWinValue, bool changeJoinStatus, bool levelLimit)
        {
            RpcNetwork.RPC("RpcRoomInfoChange", null, roomName, pwd, mapId, gameMode, pvpWinMode, pvpWinValue, changeJoinStatus, levelLimit);
        }

        public static void SendChangeAIMode(int pos, int teamType, GameValueDefine.PVE_DIFFICULTY_MODE model)
        {
            RpcNetwork.RPC("RpcChangeAIMode", null, pos, teamType, model);
        }

        public static void SendChangeOtherCamp(int pos)
        {
            RpcNetwork.RPC("RpcChangeOtherCamp", null, pos);
        }


        public static void SendExitRoom()
        {
            RpcNetwork.RPC("RpcRoomExit");
        }

        public static void SendKickOutRoom(int pos, string userUID)
        {
            RpcNetwork.RPC("RpcKickOutRoom", null, pos, userUID);
        }

        public static void SendStartGame()
        {
            // The start request always carries false as its only argument.
            RpcNetwork.RPC("RpcStartGame", null, false);
        }

        public static void SendCancelGame()
        {
            RpcNetwork.RPC("RpcCancelStartGame");
        }

        public static void SendInvokeHallPlayer()
        {
            RpcNetwork.RPC("RpcInvokeHallPlayer");
        }

        public static void SendInvokeFriend(bool isAll, string nick)
        {
            RpcNetwork.RPC("RpcInvokeFriend", null, isAll, nick);
        }

        public static void SendInvokeCancel(string roomId, string address)
        {
            RpcNetwork.RPC("RpcInvokeCancel", null, roomId, address);
        }

        public static void SendQuickChangeRoom(GameValueDefine.PVP_PVE pvp, int mapId, int modeType)
        {
            RpcNetwork.RPC("RpcQuickChangeRoom", null, pvp, mapId, modeType);
        }

        public static void SendRoomTalk(string msg)
        {
            RpcNetwork.RPC("RpcRoomTalk", null, msg);
        }

        /// <summary>
        /// 切换行动套装技能
        /// </summary>
        /// <param name="hero">对应英雄</param>
        /// <param name="suiteNumber">切换到哪套技能</param>
        /// <param name="pos">在战斗中tag,此处用来接受websocket 来的消息回调</param>
        public static void SendChangeSuiteSkill(StaticData.RoleAct hero, int suiteNumber, int pos)
        {
            RpcNetwork.RPC("RpcChangeSuiteSkill", null, hero, suiteNumber, pos);
        }
    }
}
