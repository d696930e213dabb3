/*
 * Client-side RPC glue for matchmaking, login and lobby login. Static Send* methods forward user
 * requests to the server through RpcNetwork.RPC by method name. [RPCClient] handlers take the
 * server's replies, update shared client state (RoomTeamHelper, the private LobbyUserInfo,
 * ConnectService keys) and then open panels or send notify events. Login runs in a set order:
 * connect to the login server, receive RpcLoginBack, connect to the lobby server on a worker
 * thread, receive RpcLoginHallBack, acknowledge with RpcLoadHallSucc, and finally get RpcInitOK,
 * which picks the first screen.
 */
using System;
using System.Collections.Generic;

using JALMENO.Manager;

namespace JALMENO.RPC
{
    // 比赛系统
    public class MatchSystemAction
    {
        public MatchSystemAction()
        {
        }

        /// <summary>
        /// Each Send* method below only sends the named RPC; the server's answer comes back later
        /// through the matching [RPCClient] handler, not as a return value.
        /// </summary>
        public static void SendCreateMatchRoom()
        {
            RpcNetwork.RPC("RpcCreateMatchRoom");
        }
        public static void SendBeginMatch(GameValueDefine.PVP_MODE mode)
        {
            RpcNetwork.RPC("RpcBeginMatchTeam", mode);
        }
        public static void SendCancelMatch()
        {
            RpcNetwork.RPC("RpcCancelMatch");
        }
        public static void SendExitMatchRoom()
        {
            RpcNetwork.RPC("RpcExitMatchRoom");
        }

        /// <summary>
        /// Handles the server reporting that no match server is available. The outcome depends on
        /// whether the client is already in a room.
        /// </summary>
        [RPCClient]
        static void RpcNoMatchServer()
        {
            TipPopupWindowHelper.SetHasBtnWindowMsg("NO_MATCH_SERVER");
            // A non-zero roomId means a match room exists, so the battle-fail path runs to clear
            // room data and go back to the lobby. Null info means that path shows no second tip.
            // With no room, only the cancel notification is sent.
            if (RoomTeamHelper.GetRoomInfoData().roomId != 0)
            {
                RpcMatch2BattleFail(null, null);
            }
            else
            {
                RpcCancelMatchBack();
            }
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, false);
        }

        [RPCClient]
        static void RpcBeginMatchTeamBack()
        {
            WindowHelper.SendNotifyEvent(MatchRoomInfoSet.MatchStatus.START);
        }
        [RPCClient]
        static void RpcCancelMatchBack()
        {
            WindowHelper.SendNotifyEvent(MatchRoomInfoSet.MatchStatus.CANCEL);
        }

        /// <summary>
        /// The server pushes one room member per call, and RpcCurCnt counts up to RpcTotalCnt. Each
        /// call stores its member; the UI opens only on the last call, once the whole team is
        /// stored.
        /// </summary>
        [RPCClient]
        static void RpcMatchRoomUserPush(
            int RpcTotalCnt, int RpcCurCnt,
            int pos, string UID, string imgHead, string nickName, string lvl, string winRate, string fleeRate, long roomerUID)
        {
            // The last argument is true only for the member at pos 1.
            RoomTeamHelper.AddMatchRoomTeamData(pos, imgHead, UID, lvl, nickName, winRate, fleeRate, pos == 1);

            // For example, with 3 members the calls arrive with (3,1), (3,2) and (3,3), and only
            // the third one opens the panel.
            if (RpcTotalCnt == RpcCurCnt)
            {
                LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
                // The local player becomes room owner only when its own UID equals roomerUID, so
                // this flag is refreshed once per full push.
                user.isRoomer = user.UID == roomerUID;

                // 打开界面
                LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.TEAM_MATCH_PANEL, (obj) =>
                {
                    WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_INFO);
                }, true, true);
            }
        }

        [RPCClient]
        static void RpcTeamUserExit(string exitUID, string roomerUID)
        {
            // All team data is cleared before the exit event is sent, so the listeners get the
            // exiting and owner UIDs only as event arguments.
            RoomTeamHelper.CleanData(true);
            WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.PLAYER_EXIT, exitUID, roomerUID);
        }

        [RPCClient]
        static void RpcExitMatchRoomBack(bool succ)
        {
            // A failed exit changes nothing, and the client stays in the room.
            if (succ)
            {
                LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
                user.isRoomer = false;
                RoomTeamHelper.CleanData(true);

                LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY, null, true, true);
            }
        }

        /// <summary>
        /// Uses the same counted push as RpcMatchRoomUserPush, but for the final match roster. Map
        /// id, mode and win value are saved only on the last call, just before the PVP room panel
        /// loads.
        /// </summary>
        [RPCClient]
        static void RpcMatchComplete(int RpcTotalCnt, int RpcCurCnt, int mapId, int mapMode, int winValue,  int pos, string UID, string imgHead, string nickName, string lvl, string winRate, string fleeRate, int teamType, string selectHero)
        {
            RoomTeamHelper.AddRoomTeamData(pos, imgHead, teamType, UID, lvl, nickName, winRate, fleeRate, false, 0, false, 0, selectHero);

            if (RpcTotalCnt == RpcCurCnt)
            {
                RoomTeamHelper.SetMatchRoomInfo(mapId, mapMode, winValue);
                LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.PVP_ROOM_PANEL, (obj) =>
                {
                    WindowHelper.SendNotifyEvent(LobbyEnum.MATCH_EVENT.OPEN_ROOM);
                }, true, true);
            }
        }

        /// <summary>
        /// Cleanup has to run after a panel exists. If none is loaded yet, a coroutine checks the
        /// BreakIt condition until LoadLinkModel.hasPanel() is true and then runs the cleanup;
        /// otherwise the cleanup runs at once.
        /// </summary>
        [RPCClient]
        static void RpcMatch2BattleFail(string info, string dyncInfo)
        {
            if (!LoadLinkModel.hasPanel())
            {
                CoroutineDelegate.Coroutine(new BreakIt(() =>
                {
                    return LoadLinkModel.hasPanel();
                }), () =>
                {
                    SyncMatch2BattleFail(info, dyncInfo);
                });
            }
            else
            {
                SyncMatch2BattleFail(info, dyncInfo);
            }
        }
        /// <summary>
        /// Shows an optional tip, then clears team data, sends DESTROY, loads the lobby and sends
        /// the cancel status. A null or empty info skips the tip, as when RpcNoMatchServer calls
        /// in.
        /// </summary>
        static void SyncMatch2BattleFail(string info, string dyncInfo)
        {
            if (!string.IsNullOrEmpty(info))
            {
                if (string.IsNullOrEmpty(dyncInfo))
                {
                    PopupTipInfoMsg.SetMsg(info);
                }
                else
                {
                    // When dyncInfo is given, it fills the "%s" placeholder in the info message.
                    PopupTipInfoMsg.SetMsg(info, "%s", dyncInfo);
                }
            }
            RoomTeamHelper.CleanData(true);
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DESTROY);
            LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY, null, true, true);
            RpcCancelMatchBack();
        }
    }

    // 登录系统
    public class LoginAction
    {
        public LoginAction()
        {
        }

        /// <summary>
        /// Opens the login-server connection first. The RPC is sent only if ConnectLogin returns
        /// true; otherwise a failure tip shows and the login button is enabled again so the user
        /// can retry.
        /// </summary>
        public static void Login(string name, string pwd)
        {
            // 登录
            if (ConnectService.ConnectLogin(ServerConfig.Instance.loginIP, ServerConfig.Instance.loginPort))
            {
                RpcNetwork.RPC("RpcLogin", name, pwd, GlobalData.g_deviceModel, GlobalData.g_operatingSystem, GlobalData.g_versionType, GlobalData.g_versionNumber);
            }
            else
            {
                CallBackProtocolHelper.SetTipWindowMsg("CONN_LOGIN_FAILED", true, false);
                LoginGame.SetLoginBtnEnable(true);
            }
        }

        /// <summary>
        /// Token-based login that follows the same connect-then-send rule. On failure the caller's
        /// action is attached to the tip instead of the login button being re-enabled.
        /// </summary>
        public static void Login(string tokenId, Action action)
        {
            if (ConnectService.ConnectLogin(ServerConfig.Instance.loginIP, ServerConfig.Instance.loginPort))
            {
                // Null IMEI, MAC or IP values are sent as empty strings, so the argument list
                // stays the same length and in the same order.
                RpcNetwork.RPC("RpcTokenLogin", tokenId, GlobalData.g_deviceModel, GlobalData.g_operatingSystem, GlobalData.g_versionType, GlobalData.g_versionNumber, 
                    GlobalData.g_netInfo, GlobalData.g_imei != null ? GlobalData.g_imei : string.Empty, GlobalData.g_mac != null ? GlobalData.g_mac : string.Empty, GlobalData.g_ip != null ? GlobalData.g_ip : string.Empty, "true" // tmpTrue
                );
            }
            else
            {
                CallBackProtocolHelper.SetTipWindowMsg(GameTip.GetTip("CONN_LOGIN_FAILED"), true, false, action);
            }
        }

        [RPCClient]
        static void RpcLoginBack(string token, string ip, int port, string error, string cacheIp, bool isSDK)
        {
            // The login-server connection is released on both success and error, before any
            // further work.
            RpcNetwork.connect.ReleaseConnection();

            // An empty error means success: the server info window hides, a no-button tip shows,
            // and the lobby connection is made on a worker thread using the ip and port the server
            // returned.
            if (string.IsNullOrEmpty(error))
            {
                ((UnityEngine.Component)ServerInfoWnd.Instance).gameObject.SetActive(false);
                // 连接大厅服--
                TipPopupWindowHelper.SetNoBtnWindowMsg("CONN_HALL_SERVER");
                ThreadHelper.RunThread(() =>
                {
                    if (ConnectService.ConnectLobby(ip, port))
                    {
                        // The token and cacheIp from the login reply are passed on to the lobby
                        // server, which answers with RpcLoginHallBack.
                        RpcNetwork.RPC("RpcLoginHall", token, cacheIp);
                    }
                    else
                    {
                        CallBackProtocolHelper.SetTipWindowMsg(GameTip.GetTip("CONN_HALL_FAILED"), true, false, () =>
                        {
                            // If the lobby connection fails, isSDK chooses the recovery: SDK
                            // logins reload the SDK loading flow, and others re-enable the login
                            // button.
                            if (isSDK)
                            {
                                SDKLoading.ReLoadToSDK();
                            }
                            else
                            {
                                LoginGame.SetLoginBtnEnable(true);
                            }
                        });
                    }
                });
            }
            else
            {
                // Login errors are handled the same way: the SDK path returns to SDK loading once
                // the tip is dismissed.
                if (isSDK)
                {
                    TipPopupWindowHelper.SetHasBtnWindowMsg(error, () =>
                    {
                        // 一定跳回SDKLoading
                        SDKLoading.ReLoadToSDK();
                    });
                }
                else
                {
                    TipPopupWindowHelper.SetHasBtnWindowMsg(error);
                    LoginGame.SetLoginBtnEnable(true);
                }
            }
        }

        /// <summary>
        /// Sends RpcCheckULSB with no arguments. This method carries no [RPCClient] attribute.
        /// </summary>
        static void RpcCheckUserLoginStatus()
        {
            // 登录
            RpcNetwork.RPC("RpcCheckULSB");
        }
    }

    // 大厅登录
    public class LoginHallAction
    {
        public LoginHallAction()
        {
        }

        /// <summary>
        /// The lobby server's login reply. It copies the account, stats and experience fields into
        /// the shared private LobbyUserInfo, then loads traps, avatars and equipment from their
        /// encoded strings.
        /// </summary>
        [RPCClient]
        static void RpcLoginHallBack(string encryptKey, long UID, string nnuid, int guideId, int bandChatType, int level, string nickName, string equips, string maps, string traps, string selectMap, string userSkill, bool isOpenFb, int starLvl, string gemPageSet, string openAvator, string selectAvator, int power, string winRate, string fleeRate, long winCnt, long pvpScore, long killCount, long battleCount, long fleeCount, long MVPCount, int maxUseRole, long currentExp, long curLvlExp, long totalExp, string title, int unionId, string cjPoint, int matchScore, int matchCnt, int matchWinCnt, string headImg)
        {
            // 登录成功就记录Log
            LogData.LogAccount(nnuid, ServerConfig.Instance.serverName, level);

            // The lobby key from encryptKey is stored before RpcLoadHallSucc is sent further down.
            ConnectService.SetLobbyServerKey(encryptKey);

            LobbyUserInfo privateUserData = UserDataHelper.GetPrivateUserData();
            privateUserData.headImg = headImg;
            privateUserData.UID = UID;
            privateUserData.nn_uid = nnuid;
            privateUserData.nickName = nickName;
            privateUserData.guideId = guideId;
            privateUserData.roleLevel = level;
            privateUserData.hasOnline = true;
            privateUserData.isOpenFbMode = isOpenFb;
            privateUserData.SetSelectMap(selectMap);
            privateUserData.InitSkill(userSkill, string.Empty);
            privateUserData.SetUnLockMap(maps);
            privateUserData.SetStarLevel(starLvl);
            privateUserData.SetGemPageSet(gemPageSet);
            privateUserData.bandChat = (GameValueDefine.BAND_CHAT)bandChatType;

            privateUserData.battlePower = power;
            privateUserData.pvpScore = pvpScore;
            privateUserData.maxUseRole = maxUseRole;
            privateUserData.title = title;
            privateUserData.winCnt = winCnt;
            privateUserData.winRate = winRate;
            privateUserData.fleeRate = fleeRate;
            privateUserData.matchCnt = matchCnt;
            privateUserData.matchWinCnt = matchWinCnt;
            privateUserData.matchScore = matchScore;
            privateUserData.killCount = killCount;
            privateUserData.battleCount = battleCount;
            privateUserData.fleeCount = fleeCount;
            privateUserData.MVPCount = MVPCount;

            privateUserData.currentExp = currentExp;
            privateUserData.currentLvlExp = curLvlExp;
            privateUserData.nextLvlExp = totalExp;

            privateUserData.unionId = unionId;

            // selectAvator arrives as a numeric string and is cast to RoleAct through int.Parse.
            privateUserData.selectAvatar = (StaticData.RoleAct)(int.Parse(selectAvator));
            // An existing teamInfoData is kept; a new one is made from unionId only when none is
            // present.
            if (privateUserData.teamInfoData == null)
            {
                privateUserData.teamInfoData = new TeamInfoDataDetail(unionId);
            }

            TrapItemHelper.SetUserTrapData(traps, false, true);
            PersonAction.OpenAvator(privateUserData, openAvator, true, false);
            AvatorItemHelper.InitAvatorEquip(equips, true);

            // 已经连接到大厅服, 发送登录
            TipPopupWindowHelper.SetNoBtnWindowMsg("GET_USER_DATA");

            // Tells the server the hall data is loaded. RpcInitOK is handled later in this file.
            RpcNetwork.RPC("RpcLoadHallSucc");

            // Login info is passed to PlatformPlugin only when g_startPlatform is set.
            if (GlobalData.g_startPlatform)
            {
                PlatformPlugin.SetGameInfoWhenLoginDone(privateUserData.nickName, ServerConfig.Instance.selectServerListInfo.serverName, ServerConfig.Instance.serverId, privateUserData.roleId.ToString(), privateUserData.roleLevel.ToString());
            }
        }

        /// <summary>
        /// Runs last in the login sequence. It logs the login event, switches from the login scene
        /// to the main scene, hides all tip windows and then chooses the first screen.
        /// </summary>
        [RPCClient]
        static void RpcInitOK()
        {
            // 统计
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("channelId", "1");
            LogData.LogEvent(GameTip.GetTip("TD_LOGIN_GAME"), dictionary);

            // 关闭登录场景，打开主场景
            if (LoginMenu.IsEnable())
            {
                LoginMenu.LoginSucc();
                LoginMain.LoginSucc(true);
            }
            else
            {
                LoginMenu.LoginSucc();
                LoginMain.LoginSucc(true);
            }
            TipPopupWindowHelper.HideAllTipWindow();
            // An empty nickname opens the nickname panel with no guide. Otherwise the friend list
            // is requested and the guide state picks what comes next.
            if (string.IsNullOrEmpty(UserDataHelper.GetPrivateUserData().nickName))
            {
                LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SET_NICK_PANEL, null, true, false);
            }
            else
            {
                PersonAction.SendGetFriends();
                // A guideId of 0 means a new player, who starts with the battle-operation guide.
                if (UserDataHelper.GetPrivateUserData().guideId == 0)
                {
                    // 新手引导
                    LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SET_NICK_PANEL, obj => 
                    {
                        obj.GetComponent<SetUserNick>().ShowGuideInfo(GameEnum.GuideID.GUIDE_BATTLE_OPERATE);
                    }, true, false);
                }
                else
                {
                    LobbyUserInfo privateUserData = UserDataHelper.GetPrivateUserData();
                    // Guides are checked from the latest step back: AI done goes to event info,
                    // battle done shows the AI guide, and name done shows the battle guide. If
                    // none of these is done, nothing more opens.
                    if (privateUserData.IsCompletedGuide(GameEnum.GuideID.GUIDE_AI_OPERATE))
                    {
                        EventsAction.SendGetEventInfo();
                    }
                    else if (privateUserData.IsCompletedGuide(GameEnum.GuideID.GUIDE_BATTLE_OPERATE))
                    {
                        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SET_NICK_PANEL, obj =>
                        {
                            obj.GetComponent<SetUserNick>().ShowGuideInfo(GameEnum.GuideID.GUIDE_AI_OPERATE);
                        }, true, false);
                    }
                    else if (privateUserData.IsCompletedGuide(GameEnum.GuideID.GUIDE_NAME_OPERATE))
                    {
                        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SET_NICK_PANEL, obj =>
                        {
                            obj.GetComponent<SetUserNick>().ShowGuideInfo(GameEnum.GuideID.GUIDE_BATTLE_OPERATE);
                        }, true, false);
                    }
                }
            }
        }
    }
}
