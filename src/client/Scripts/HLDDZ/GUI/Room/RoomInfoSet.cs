/*
 * Runs the room screen: it shows the room name, map picture and power, game mode and a
 * ban-random-join checkbox, fills the player slots, and turns the start/cancel, invite, back,
 * ready and owner controls on or off by whether the local user owns the room. OnAwake numbers the
 * slots and wires the handlers. Room and player updates then arrive through the methods marked
 * DelegateReg, or through ResumeNotify, which replays the RoomInfoData and player list cached in
 * RoomTeamHelper. SetRoomInfo stores mapId and gameMode, which OnStartBtnClick later checks
 * against the user's unlocked maps. Start turns off the start and invite colliders until
 * PlayerStatus or StartGameError turns them back on, and the join checkbox locks itself for a
 * second after each toggle.
 */
using System;
using System.Collections.Generic;
using GameDefine;
using GameEnum;
using LobbyEnum;
using HL.UDPSender;
using Tables;
using static UWindow;
using UnityEngine;
using LogManagerBpsw;
using GameLogic;
using JALMENO.RPC;

/// <summary>
/// 游戏房间.
/// </summary>
public class RoomInfoSet : SavePanel
{
    /// <summary>
    /// Slots whose pos is set to index + 1 in OnAwake; SetPlayer sends pos 1 and 2 to the first two
    /// entries and every other pos to the third, so at least three entries are needed.
    /// </summary>
    public RoomPlayerInfo[] playerInfo;
    public UITexture mapImg;
    public UILabel roomName;
    public UILabel mapName;
    public UILabel roomNumber;
    public UILabel roomModel;
    public UILabel mapTL;
    /// <summary>
    /// Checked means random joining is banned: it is shown as the inverse of anyTimeJoin and sent
    /// back inverted by OnJoinChecked.
    /// </summary>
    public UICheckbox bandRandomJoin;

    public GameObject startBtn;
    public GameObject invokeBtn;
    public GameObject backBtn;
    public GameObject roomerBtn;
    public GameObject readyBtn;
    public GameObject cancelBtn;

    /// <summary>
    /// Kept as the decimal string of the mode number because OnStartBtnClick looks it up in the
    /// unlocked map's openGameMode keys; both fields are set only by SetRoomInfo.
    /// </summary>
    private string gameMode = string.Empty;
    private int mapId;

    public override void OnAwake()
    {
        // Role-dependent buttons start hidden until SetRoomInfo or ExitUser knows whether the
        // local user owns the room.
        roomerBtn.SetActive(false);
        readyBtn.SetActive(false);
        cancelBtn.SetActive(false);

        for (int i = 0; i < playerInfo.Length; ++i)
        {
            playerInfo[i].pos = i + 1;
            playerInfo[i].Reset();
        }

        bandRandomJoin.onStateChange = OnJoinChecked;

        UIEventListener.Get(startBtn).onClick = OnStartBtnClick;
        UIEventListener.Get(invokeBtn).onClick = OnInvokeFriendBtnClick;
        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
    }

    public override void OnEnableIt()
    {

    }

    public override void OnDisableIt()
    {

    }

    public override void OnDestroyIt()
    {

    }

    public override System.Enum GetTargetMark()
    {
        return GameValueDefine.PVP_PVE.PVE_FB;
    }

    public override void ResumeNotify()
    {
        RoomInfoData roomInfoData = RoomTeamHelper.GetRoomInfoData();
        // Nothing is replayed until the cached room data has been initialised; changeRoomInfo is
        // passed as false, so a non-owner's buttons return to the Ready state.
        if (roomInfoData.isInit)
        {
            SetRoomInfo(roomInfoData.isSingleAI, roomInfoData.pvpPveFb, roomInfoData.roomName, roomInfoData.mapId, roomInfoData.gameMode
                    , roomInfoData.pvpWinCondition, roomInfoData.anyTimeJoin, false, false, 0, UserDataHelper.GetPrivateUserData().isRoomer, null
            );
            SetPlayerInfo();
        }
    }

    #region event
    public void OnJoinChecked(bool isCheck)
    {
        // The checkbox is locked for one second so toggles cannot be sent faster than that;
        // SetRoomInfo leaves it alone while WaitChecked is still pending.
        bandRandomJoin.collider.enabled = false;
        JALMENO.RPC.RoomAction.SendChangeRoom(string.Empty, string.Empty, 0, -1, -1, 0, !isCheck, false);

        // Invoke looks the method up by name, so this string must match WaitChecked exactly.
        Invoke("WaitChecked", 1f);
    }

    public void WaitChecked()
    {
        bandRandomJoin.collider.enabled = true;
    }

    /// <summary>
    /// 战斗开始.
    /// </summary>
    public void OnStartBtnClick(GameObject obj)
    {
        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        // If the map is not unlocked or the mode is not open for it, the click does nothing.
        if (info.GetUnLockMap(mapId) != null)
        {
            if (info.GetUnLockMap(mapId).openGameMode.ContainsKey(gameMode))
            {
                // While Cancel is showing, the start button sends a cancel instead; either way
                // both colliders stay off until PlayerStatus re-enables them, or StartGameError
                // re-enables Start alone.
                if (cancelBtn.activeSelf)
                {
                    invokeBtn.collider.enabled = startBtn.collider.enabled = false;
                    JALMENO.RPC.RoomAction.SendCancelGame();
                }
                else
                {
                    invokeBtn.collider.enabled = startBtn.collider.enabled = false;
                    JALMENO.RPC.RoomAction.SendStartGame();
                    RoomInfoData roomInfoData = RoomTeamHelper.GetRoomInfoData();
                    string mode = roomInfoData.isSingleAI ? GameTip.GetTip("PVP_AI") : GameTip.GetTip("PVP");
                    // Win condition plus the MIN tip, e.g. a condition of 10 gives "10" followed
                    // by that tip text; the battle is logged right after sending, without waiting
                    // for the server.
                    string upper = roomInfoData.pvpWinCondition + GameTip.GetTip("MIN");
                    MapInfo map = MapInfoHelper.GetMapInfo(roomInfoData.pvpPveFb, roomInfoData.mapId);
                    LogData.LogBattleBegin(roomInfoData.pvpPveFb.ToString(), mode, upper, map.name, string.Empty);
                }
            }
        }
    }

    public void OnInvokeFriendBtnClick(GameObject obj)
    {
        // Only the room owner may invite.
        if (!UserDataHelper.GetPrivateUserData().isRoomer) return;

        //跳转
        InvokeFriendList.type = GameValueDefine.PVP_PVE.PVE_FB;
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.INVOKE_PANEL, null, true, false);
        // The panel hides itself; SetEnable or SetPlayerInfo shows it again.
        this.gameObject.SetActive(false);
    }

    public void OnBackBtnClick(GameObject obj)
    {
        JALMENO.RPC.RoomAction.SendExitRoom();
        // The lobby panel loads at once rather than after a reply to the exit request.
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.PVE_PANEL, null, true, true);
    }
    #endregion

    #region NotifyByTag
    public void SetPlayer(RoomPlayerData data)
    {
        // Routes a player to a slot by its 1-based pos; any pos other than 1 or 2 goes to the
        // third slot.
        if (data.pos == 1)
        {
            playerInfo[0].SetData(data, Color.white, data.selectHero);
        }
        else if (data.pos == 2)
        {
            playerInfo[1].SetData(data, Color.white, data.selectHero);
        }
        else
        {
            playerInfo[2].SetData(data, Color.white, data.selectHero);
        }
    }

    /// <summary>
    /// 存储当前界面，为了存储系统的相关记录
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
    private void SavePanelIt(bool loadMainUI, bool useDefaultLobby)
    {
        // Both parameters are ignored; the panel is always saved with the same flags.
        Save(true, false);
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.ENABLE)]
    private void SetEnable()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 重置开始战斗按钮.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.START_ERROR)]
    private void StartGameError(bool cancelMask)
    {
        // Only Start is re-enabled; the invite button stays off until the next PlayerStatus.
        startBtn.collider.enabled = true;
    }

    /// <summary>
    /// 接收房间基本信息
    /// </summary>
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.ROOM_INFO)]
    private void SetRoomInfo(bool isSingleAI, GameValueDefine.PVP_PVE pvpPveFb, string roomName, int mapId, int gameMode, int pvpWinValue
                    , bool anyTimeJoin, bool changeRoomInfo, bool isNew, int vsCount, bool isRoomer, System.Action cExe)
    {
        MapInfo map = MapInfoHelper.GetMapInfo(pvpPveFb, mapId);
        this.mapId = mapId;
        // Stored as text to match the openGameMode keys.
        this.gameMode = gameMode.ToString();
        this.roomName.text = roomName + GameTip.GetTip("ROOM_NAME_END");
        // gameMode indexes MAP_PVE_WORD directly, so it must be a valid index there.
        roomModel.text = StringWord.MAP_PVE_WORD[gameMode];
        // The NoEvent setter keeps OnJoinChecked from firing and sending the server's own value
        // straight back.
        bandRandomJoin.isCheckedNoEvent = !anyTimeJoin;

        if(mapTL)
            mapTL.text = map.power.ToString();

        // The preview texture is reloaded from Resources only when the map name changes.
        if (mapName.text != map.name)
        {
            mapName.text = map.name;
            mapImg.mainTexture = Resources.Load("GUI/Map/" + map.previewIcon) as Texture2D;
        }

        if (isRoomer)
        {
            roomerBtn.SetActive(true);
            invokeBtn.SetActive(true);
            readyBtn.SetActive(false);
            cancelBtn.SetActive(false);
        }
        else
        {
            // For a non-owner, a room change that only updates settings leaves the Ready/Cancel
            // state as it is.
            if (!changeRoomInfo)
            {
                roomerBtn.SetActive(false);
                readyBtn.SetActive(true);
                cancelBtn.SetActive(false);
                invokeBtn.SetActive(false);
            }
        }

        // While the one-second lock from OnJoinChecked is pending the checkbox stays disabled;
        // otherwise only the owner can use it.
        if (!IsInvoking("WaitChecked"))
        {
            bandRandomJoin.collider.enabled = isRoomer;
        }

        // The optional callback runs after all UI has been updated.
        if (cExe != null) cExe();
    }

    /// <summary>
    /// 更新房间中玩家的信息
    /// </summary>
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_INFO)]
    private void SetPlayerInfo()
    {
        // An incoming player list brings the panel back if it was hidden, e.g. after opening the
        // invite screen.
        if(!gameObject.activeSelf){
            gameObject.SetActive(true);
        }
        RoomPlayerData[] players = RoomTeamHelper.GetRoomPlayers();
        foreach(var a in players){
            // Set inside the loop, so with an empty player list the checkbox state is left
            // unchanged.
            bandRandomJoin.collider.enabled = UserDataHelper.GetPrivateUserData().isRoomer;
            SetPlayer(a);
        }
    }

    /// <summary>
    /// 房间中加入玩家
    /// </summary>
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_JOIN)]
    private void JoinPlayerInfo(RoomPlayerData data)
    {
        SetPlayer(data);
    }

    /// <summary>
    /// 更新房间玩家的准备状态
    /// </summary>
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_STATUS)]
    private void PlayerStatus(bool resetAll, string roomerUID, long userUID, int readyStatus, string hero)
    {
        RoomPlayerInfo player;
        for (int i = 0; i < playerInfo.Length; ++i)
        {
            // Every slot is given the update; SetStatus decides which slots it applies to.
            player	= this.playerInfo[i];
            player.SetStatus(resetAll, (LOBBY_ROOM_STATUS)readyStatus, roomerUID, userUID);
        }

        if (resetAll)
        {
            // Non-owners (owner button hidden) go back to showing Ready after a full reset.
            if (!roomerBtn.activeSelf)
            {
                readyBtn.SetActive(true);
                cancelBtn.SetActive(false);
            }
        }
        else
        {
            // Only the local player's own status changes their buttons: a status of 1 shows
            // Cancel, any other shows Ready.
            if (UserDataHelper.GetPrivateUserData().UID == userUID)
            {
                readyBtn.SetActive(readyStatus != 1);
                cancelBtn.SetActive(readyStatus == 1);
            }
        }

        // Any status reply releases the lock set by OnStartBtnClick.
        startBtn.collider.enabled = invokeBtn.collider.enabled = true; //允许操作
    }

    /// <summary>
    /// 玩家离开
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_EXIT)]
    private void ExitUser(LobbyUserInfo uinfo, string exitUserUID, string roomerUID, bool exit)
    {
        // Counts occupied slots; a slot filled by a human is one whose hideNode is active.
        int nameNum = 0;

        for (int i = 0; i < playerInfo.Length; ++i)
        {
            if (playerInfo[i].hideNode.activeSelf)
            {
                ++nameNum;
            }
        }

        // Compacts the occupied slots upward. Example with A, B, C and B leaving: i = 0 keeps A; i
        // = 1 clears B, copies C's display into slot 1 and blanks C's UID; i = 2 finds an empty
        // UID with no slot after it, so it is reset and the loop stops.
        for(int i=0; i<nameNum; ++i)
        {
            if (playerInfo[i].userUID == exitUserUID)
            {
                playerInfo[i].userUID = string.Empty;
            }

            if (string.IsNullOrEmpty(playerInfo[i].userUID))
            {
                if (i + 1 < nameNum)
                {
                    playerInfo[i].SetData(playerInfo[i + 1], false);
                    playerInfo[i + 1].userUID = string.Empty;
                }
                else
                {
                    playerInfo[i].Reset();
                    break;
                }
            }

            // GetPlayer matches only the owner's slot, whose ready mark is cleared.
            RoomPlayerInfo player = playerInfo[i].GetPlayer(roomerUID);
            if (null != player)
            {
                player.SetStatus(false);
            }
        }

        // If uinfo owns the room, the owner controls appear, the checkbox becomes usable and the
        // room title switches to its nickname.
        if (uinfo.isRoomer)
        {
            roomerBtn.SetActive(true);
            invokeBtn.SetActive(true);
            readyBtn.SetActive(false);
            cancelBtn.SetActive(false);
            bandRandomJoin.collider.enabled = true;
            roomName.text = uinfo.nickName + GameTip.GetTip("ROOM_NAME_END");
        }
    }

    /// <summary>
    /// 接收销毁指令.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
    private void DestroyNow()
    {
        // The object is handed to ModelPools.Destroy rather than Unity's Destroy.
        ModelPools.Destroy(this.gameObject);
    }

    #endregion
}
