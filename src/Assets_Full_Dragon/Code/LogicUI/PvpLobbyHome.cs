/*
 * PVP lobby home panel. OnAwake wires whichever buttons are assigned; without a get-rooms button,
 * it requests the room list at once. HallRoomListHelper.isGetRoom makes sure the list is requested
 * only once. A horizontal swipe on the first touch, or the page buttons, sends FLUSH_ROOM_LIST
 * with a page step. Creating a room disables the create, join and single-AI buttons until the
 * attempt fails or CreateJoinError enables them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpLobbyHome : SavePanel {

  public GameObject backBtn;
  public GameObject randomJoinPvp;
  public GameObject createPvpRoom;
	public GameObject singleAI;
  public GameObject getRoomBtn;
  public GameObject homePage;
  public GameObject prePage;
  public GameObject nextPage;
  private Vector2 startPos;
  private Vector2 direction;
  private bool directionChosen;
  public bool scratchPage = true;
  
  public override void OnAwake() {
    if (backBtn) {
      UIEventListener.Get(backBtn).onClick = OnBackClick;
    }
    if (randomJoinPvp) {
      UIEventListener.Get(randomJoinPvp).onClick = OnRandomJoinClick;
    }
    if (createPvpRoom) {
      UIEventListener.Get(createPvpRoom).onClick = OnCreateRoom;
    }
		if (singleAI) {
      UIEventListener.Get(singleAI).onClick = OnCreateRoom;
    }
    if (getRoomBtn) {
      UIEventListener.Get(getRoomBtn).onClick = OnGetRoomsClick;
    } else {
			OnGetRoomsClick(null);
    }
    if(homePage) {
      UIEventListener.Get(homePage).onClick = OnPageListClick;
    }
    if(prePage) {
      UIEventListener.Get(prePage).onClick = OnPageListClick;
    }
    if(nextPage) {
      UIEventListener.Get(nextPage).onClick = OnPageListClick;
    }
  }
  
  void Update() {
    if(!scratchPage) {
      return;
    }
    // Only the first touch is tracked. Began resets the swipe, Moved keeps the offset from the
    // start, and Ended marks it ready to be read below.
    if(Input.touchCount > 0) {
      Touch touch = Input.GetTouch(0);
      
      switch(touch.phase) {
      case TouchPhase.Began:
        startPos = touch.position;
        direction = Vector2.zero;
        directionChosen = false;
        break;
      case TouchPhase.Moved:
        direction = touch.position - startPos;
        break;
      case TouchPhase.Ended:
        directionChosen = true;
        break;
      }
    }

    if(directionChosen) {
      // Only a horizontal offset beyond 50 pixels pages. A swipe from x 100 to x 180 gives 80 and
      // steps +1, and one ending at x 30 gives -70 and steps -1. Anything between is dropped.
      if(direction.x > 50f) {
        OnShowPageList(1);
      }else if(direction.x < -50f) {
        OnShowPageList(-1);
      }
      directionChosen = false;
    }
  }

  public override void OnEnableIt() {
    if(HallRoomListHelper.isGetRoom && getRoomBtn) {
      getRoomBtn.SetActive(false);
    }
  }

  public override void OnDisableIt() {
  }
  
  public override void OnDestroyIt() {
    if (randomJoinPvp) {
      randomJoinPvp.collider.enabled = true;
    }
    if (createPvpRoom) {
      createPvpRoom.collider.enabled = true;
    }
  }
  
  public override Enum GetTargetMark() {
    return null;
  }
  
  public override void ResumeNotify() {
  }

  public void OnGetRoomsClick(GameObject obj) {
    if(HallRoomListHelper.isGetRoom) {
      return;
    }
    if(getRoomBtn) {
      getRoomBtn.SetActive(false);
    }
    RpcNetwork.RPC("RpcGetRooms", null);
  }

  void OnShowPageList(int page) {
    WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.FLUSH_ROOM_LIST, null, page);
  }

  public void OnPageListClick(GameObject obj) {
    // Matches by object name, so homePage and prePage must be assigned. Home sends 0, previous
    // sends -1, and any other object sends +1.
    if(obj.name == homePage.name) {
      WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.FLUSH_ROOM_LIST, null, 0);
    }else if(obj.name == prePage.name) {
      WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.FLUSH_ROOM_LIST, null, -1);
    }else {
      WindowHelper.SendNotifyEvent(LobbyEnum.LOBBY_ROOM.FLUSH_ROOM_LIST, null, 1);
    }
  }

  public void OnBackClick(GameObject obj) {
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.BACK_RETURN);
    LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY, null, true, true);
  }
  
  public void OnRandomJoinClick(GameObject obj) {
    // The wait tip opened here is closed by CreateJoinError when the quick join fails.
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, true);
    JALMENO.RPC.LobbyAction.SendQuickJoinRoom(GameValueDefine.PVP_PVE.PVP,-1,-1,false);
  }
  
  public void OnCreateRoom(GameObject obj) {
    if (createPvpRoom) {
      createPvpRoom.collider.enabled = false;
    }
    if (randomJoinPvp) {
      randomJoinPvp.collider.enabled = false;
    }
		if (singleAI) {
      singleAI.collider.enabled = false;
    }
    // isAI is true only when the clicked object is the single-AI button. When no map is found, the
    // buttons are re-enabled, since no request went out.
    if(!createRoom(singleAI != null && obj == singleAI)) {
      if(createPvpRoom) {
        createPvpRoom.collider.enabled = true;
      }
      if(randomJoinPvp) {
        randomJoinPvp.collider.enabled = true;
      }
      if(singleAI) {
        singleAI.collider.enabled = true;
      }
    }
  }

  /// <summary>
  /// Picks a map and a mode, and then either sends a single-AI room request or opens the
  /// create/change panel with that map. It returns false only when no map is found and true once
  /// the request or the panel load is issued.
  /// </summary>
  public static bool createRoom(bool isAI, int mapid = 0) {
    LobbyUserInfo uer = UserDataHelper.GetPrivateUserData();
    string[] maps = null;
    uer.selectMap.TryGetValue(GameValueDefine.PVP_PVE.PVP, out maps);
    MapInfo map = null;
    MapInfo.PVP_MapModeDetail mapDetail = null;
    int selectModeValue = 0;
    // Any mapid above 0 only switches to the first PVP map with its default mode; the value itself
    // is not used as an id.
    if(mapid > 0) {
      List<MapInfo> maps1 = MapInfoHelper.GetMapInfoList(GameValueDefine.PVP_PVE.PVP);
      map = maps1[0];
      mapDetail = map.GetDefalutPvpModeDetail();
      selectModeValue = mapDetail.GetDefaultModeValue();
    }else {
      // Uses the first of the player's saved PVP maps when there is one, and otherwise a random
      // PVP map. In both cases a random mode follows.
      map = maps == null ? MapInfoHelper.GetRandomMap(GameValueDefine.PVP_PVE.PVP) : MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVP, int.Parse(maps[0]));
      if (map == null) {
        return false;
      }
      mapDetail = map.GetRandomPvpModeDetail();
      selectModeValue = mapDetail.GetRandomModeValue();
    }
    if (map == null) {
      return false;
    }
    if(isAI) {
      JALMENO.RPC.RoomAction.SendNewSingleAIRoom(map.id,mapDetail.gameMode,mapDetail.winMode,selectModeValue,6);
    }else {
      // Set before the panel loads so that PvpCreateChangeRoom opens in create mode.
      PvpCreateChangeRoom.isCreate = true;
      LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.CREATE_CHANGE_ROOM_PANEL, (inst) => {
        PvpCreateChangeRoom ccr = inst.GetComponent<PvpCreateChangeRoom>();
        ccr.setCurrentMap(map, mapDetail.gameMode, mapDetail.winMode, mapDetail.GetRandomModeValue(), 6);
      }, true, false);
    }
    return true;
  }

  /// <summary>
  /// Always saves with true and false, whatever arguments it receives.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
  void SavePanel(bool loadMainUI, bool useDefaultLobby) {
    Save(true, false);
  }

  [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
  void DestroyNow() {
    ModelPools.Destroy(gameObject);
  }

  /// <summary>
  /// Registered at enable time. It undoes the lock from OnCreateRoom and OnRandomJoinClick and
  /// closes the wait tip.
  /// </summary>
  [DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, LobbyEnum.LOBBY_ROOM.QUICK_JOIN_ERROR)]
  void CreateJoinError(bool arg) {
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.BACK_RETURN);
    if (createPvpRoom) {
      createPvpRoom.collider.enabled = true;
    }
    if (randomJoinPvp) {
      randomJoinPvp.collider.enabled = true;
    }
		if (singleAI) {
      singleAI.collider.enabled = true;
    }
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, false);
  }
}
