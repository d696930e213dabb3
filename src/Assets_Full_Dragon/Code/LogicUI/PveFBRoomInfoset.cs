/*
 * Room screen for a PVE_FB room: it shows three player slots, the map, hero pickers and a boss
 * list. Handlers tagged with DelegateRegAttribute update it from room notifications for room info,
 * player info, status, AI changes, start errors and exits. ResumeNotify rebuilds the whole screen
 * from the room data cached in RoomTeamHelper. The start button's collider is disabled on click
 * and enabled again by StartGameError or PlayerStatus.
 */
using System;
using System.Collections.Generic;
using JALMENO.RPC;
using UnityEngine;

public class PveFBRoomInfoset : SavePanel {
  public RoomPlayerInfo[] playerInfo;
  public UITexture mapImg;
  public UILabel roomNameLab;
  public UILabel mapName;
  public UILabel matchTime;
  public UILabel modeShowTxt;
  public GameObject startBtn;
  public GameObject backBtn;
  public UITexture[] roomSelectHero;
  public GameObject selectHeroPanel;
  public GameObject[] selectTxt;
  public UIGrid bossList;
  public GameObject bossNodePrefab;
  private int mapId;
  private string roomName;

  public override void OnAwake() {
    UIEventListener.Get(startBtn).onClick = OnStartBtnClick;
    UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
    UIEventListener.Get(mapImg.gameObject).onClick = OnChangeMap;
    foreach (UITexture ut in roomSelectHero) {
      UIEventListener.Get(ut.gameObject).onClick = OnSelectHeroClick;
    }
    // Slots get 1-based positions in array order, matching the pos values used by SetPlayer and
    // AIChange.
    for (int i = 0; i < playerInfo.Length; i++) {
      playerInfo[i].pos = i + 1;
      playerInfo[i].Reset();
    }
    LoadBossInfo();
  }

  public override void OnEnableIt() { }

  public override void OnDisableIt() { }

  public override Enum GetTargetMark() {
    return GameValueDefine.PVP_PVE.PVE_FB;
  }

  public override void ResumeNotify() {
    RoomInfoData roomData = RoomTeamHelper.GetRoomInfoData();
    // isNew is passed as true so every slot is reset before SetPlayerInfo refills them from the
    // cached players.
    if (roomData.isInit) {
      int joinCount = roomData.joinLimit;
      SetRoomInfo(roomData.isSingleAI, roomData.pvpPveFb, roomData.roomName, roomData.mapId, roomData.gameMode,
        roomData.pvpWinCondition, roomData.anyTimeJoin, false, true, joinCount,
        UserDataHelper.GetPrivateUserData().isRoomer, null);
      SetPlayerInfo();
    }
  }

  public void OnStartBtnClick(GameObject obj) {
    // Blocks repeated start requests until a START_ERROR or PLAYER_STATUS handler enables the
    // collider again.
    startBtn.collider.enabled = false;
    RoomAction.SendStartGame();
    RoomInfoData roomData = RoomTeamHelper.GetRoomInfoData();
    string modeName = roomData.isSingleAI ? GameTip.GetTip("PVP_AI") : GameTip.GetTip("PVP");
    // The win condition is joined with the MIN tip, so a condition of 10 becomes "10" followed by
    // that text.
    string winValue = roomData.pvpWinCondition + GameTip.GetTip("MIN");
    MapInfo info = MapInfoHelper.GetMapInfo(roomData.pvpPveFb, roomData.mapId);
    LogData.LogBattleBegin(roomData.pvpPveFb.ToString(), modeName, winValue, info != null ? info.name : string.Empty,
      string.Empty);
  }

  public void OnChangeMap(GameObject obj) {
    LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SELECT_FB_MAP_PANEL, (inst) => {
      PveFBChangeMap cm = inst.GetComponent<PveFBChangeMap>();
      // Passes the current map so the change panel marks it as selected and can tell whether the
      // choice differs.
      cm.SelectMap(mapId);
    }, true, false);
  }

  public void OnSelectHeroClick(GameObject obj) {
    // The hero icons are named "1", "2" and "3". Slot 1 is the local player and uses its own
    // avatar; any name other than "1" or "2" is treated as slot 3.
    if (obj.name == "1") {
      SelectHero.selectHero = UserDataHelper.GetPrivateUserData().selectAvatar;
      SelectHero.pos = 1;
      SelectHero.isSelf = true;
    }
    else if (obj.name == "2") {
      SelectHero.selectHero = (StaticData.RoleAct)(int.Parse(playerInfo[1].selectHero));
      SelectHero.pos = 2;
      SelectHero.isSelf = false;
    }
    else {
      SelectHero.selectHero = (StaticData.RoleAct)(int.Parse(playerInfo[2].selectHero));
      SelectHero.pos = 3;
      SelectHero.isSelf = false;
    }
    selectHeroPanel.SetActive(true);
  }

  /// <summary>
  /// Creates a room on the first PVE_FB map the player can enter. A map needing no item counts as
  /// 1, and a map needing one counts as the held amount. If no map qualifies, no request is sent.
  /// </summary>
  public static void CreateRoom(int hardIdx) {
    List<MapInfo> maps = MapInfoHelper.GetMapInfoList(GameValueDefine.PVP_PVE.PVE_FB);
    foreach (MapInfo info in maps) {
      int itemCount = 0;
      if (int.Parse(info.prop) > 0) {
        itemCount = PacketItemHelper.GetItemAllCnt(int.Parse(info.prop));
      }
      else {
        itemCount = 1;
      }
      if (itemCount > 0) {
        RoomAction.SendCreateRoom(info.id, hardIdx, 0, 0, false, 3, (int)info.type);
        break;
      }
    }
  }

  /// <summary>
  /// The texture is reloaded only when the map name changes; the slots are reset only for a new
  /// room; and cExe runs last, after the screen has been updated.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.ROOM_INFO)]
  void SetRoomInfo(bool isSingleAI, GameValueDefine.PVP_PVE pvpPveFb, string roomName, int mapId, int gameMode,
    int pvpWinValue, bool anyTimeJoin, bool changeRoomInfo, bool isNew, int vsCount, bool isRoomer, Action cExe) {
    MapInfo mapInfo = MapInfoHelper.GetMapInfo(pvpPveFb, mapId);
    this.mapId = mapId;
    ShowMapInfo();
    if (mapName.text != mapInfo.name) {
      mapName.text = mapInfo.name;
      mapImg.mainTexture = Resources.Load("GUI/Map/" + mapInfo.previewIcon) as Texture2D;
    }
    if (isNew) {
      foreach (RoomPlayerInfo p in playerInfo) {
        p.Reset();
      }
    }
    if (cExe != null) {
      cExe();
    }
  }

  private void ShowMapInfo() {
  }

  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.START_ERROR)]
  void StartGameError(bool cancelMask) {
    startBtn.collider.enabled = true;
  }

  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_INFO)]
  void SetPlayerInfo() {
    if (!gameObject.activeSelf) {
      gameObject.SetActive(true);
    }
    foreach (RoomPlayerData p in RoomTeamHelper.GetRoomPlayers()) {
      SetPlayer(p);
    }
  }

  public void SetPlayer(RoomPlayerData data) {
    // Wraps the server position onto the three slots: positions 1, 2 and 3 map to indexes 0, 1 and
    // 2, and 4 maps to 0 again.
    int pos = (data.pos - 1) % 3;
    playerInfo[pos].SetData(data, Color.white, data.selectHero);
    // An empty slot, or a closed AI slot, hides its hero picker; otherwise the picker is shown,
    // made clickable and given the hero's icon.
    if (string.IsNullOrEmpty(playerInfo[pos].userUID) || (playerInfo[pos].isAI && playerInfo[pos].aiClose)) {
      selectTxt[pos].transform.parent.gameObject.SetActive(false);
    }
    else {
      selectTxt[pos].transform.parent.gameObject.SetActive(true);
      roomSelectHero[pos].cachedTransform.parent.collider.enabled = true;
      roomSelectHero[pos].mainTexture =
        Resources.Load("GUI/Icon/" + HeroAttrHelper.GetHeroAttr(int.Parse(playerInfo[pos].selectHero)).iconName)
          as Texture2D;
    }
  }

  public void OnBackBtnClick(GameObject obj) {
    RoomAction.SendExitRoom();
  }

  /// <summary>
  /// Forwards loadMainUI to Save and always passes false as the second argument.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
  void SavePanelIt(bool loadMainUI, bool useDefaultLobby) {
    Save(loadMainUI, false);
  }

  /// <summary>
  /// Returns to the PVE panel when the exit flag is set or when the exiting UID equals uinfo's UID.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_EXIT)]
  void ExitUser(LobbyUserInfo uinfo, string exitUserUID, string roomerUID, bool exit) {
    if (exit || uinfo.UID.ToString() == exitUserUID) {
      LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.PVE_PANEL, null, true, true);
    }
  }

  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
  void DestroyNow() {
    ModelPools.Destroy(gameObject);
  }

  /// <summary>
  /// pos is 1-based, so slot pos 1 uses index 0 of the arrays.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.AI_CHANGE)]
  void AIChange(int pos, int teamType, int mode, string hero) {
    playerInfo[pos - 1].SetAIData((GameValueDefine.PVE_DIFFICULTY_MODE)mode, false, false, hero, string.Empty);
    selectTxt[pos - 1].transform.parent.gameObject.SetActive(true);
    roomSelectHero[pos - 1].cachedTransform.parent.collider.enabled = true;
    roomSelectHero[pos - 1].mainTexture =
      Resources.Load("GUI/Icon/" + HeroAttrHelper.GetHeroAttr(int.Parse(playerInfo[pos - 1].selectHero)).iconName)
        as Texture2D;
  }

  /// <summary>
  /// An empty selectHero means a ready-status change that is applied to every slot, and resetAll
  /// also clears isFight. Otherwise it is a hero pick: the icon at the player's cached position is
  /// updated, and the hero is stored on the slot with the same UID.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_STATUS)]
  void PlayerStatus(bool resetAll, string roomerUID, long userUID, int readyStatus, string selectHero) {
    string userUIDNew = userUID.ToString();
    RoomPlayerData playerData = RoomTeamHelper.GetRoomPlayerDataFromCache(userUIDNew);
    if (string.IsNullOrEmpty(selectHero)) {
      foreach (RoomPlayerInfo p in playerInfo) {
        p.SetStatus(resetAll, (LobbyEnum.LOBBY_ROOM_STATUS)readyStatus, roomerUID, userUID);
      }
      if (resetAll) {
        RoomTeamHelper.GetRoomInfoData().isFight = false;
      }
    }
    else {
      roomSelectHero[(playerData.pos - 1) % 3].mainTexture =
        Resources.Load("GUI/Icon/" + HeroAttrHelper.GetHeroAttr(int.Parse(selectHero)).iconName) as Texture2D;
      foreach (RoomPlayerInfo p in playerInfo) {
        if (p.userUID == userUIDNew) {
          p.selectHero = selectHero;
          break;
        }
      }
    }
    // Re-enabled on every status update, which also recovers from a start click.
    startBtn.collider.enabled = true;
  }

  void LoadBossInfo() {
    List<MapInfo> pveFbMaps = MapInfoHelper.GetMapInfoList(GameValueDefine.PVP_PVE.PVE_FB);
    List<MapInfo> maps = new List<MapInfo>();
    // Only maps with non-negative ids get a boss entry.
    foreach (MapInfo m in pveFbMaps) {
      if (m.id >= 0)
        maps.Add(m);
    }
    if (pveFbMaps != null) {
      // Clones one IconTextInfo per map into bossList and fills each through SetData with the
      // map's index.
      ContentListHelper.CloneEnumerator<IconTextInfo, List<MapInfo>, int>(SetData, maps, this, bossNodePrefab.gameObject,
        bossList,
        maps.Count, false);
    }
  }

  public void SetData(IconTextInfo clones, List<MapInfo> maps, int idx) {
    int bossID = -1;
    // Uses the first boss of the map, or -1 when its boss list is empty or null.
    if (maps[idx].bossList != null && maps[idx].bossList.Length > 0) {
      bossID = maps[idx].bossList[0];
    }
    MonsterItem bossInfo = MonsterInfoHelper.GetMonsterItem((StaticData.MonsterPrefabID)(bossID));
    clones.SetData(bossInfo.icon, bossInfo.name);
  }
}
