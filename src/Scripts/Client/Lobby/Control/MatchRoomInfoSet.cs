/*
 * Match room panel: shows the room's player slots, lets the player pick a PVP mode and start,
 * cancel or leave matchmaking, and plays chat bubbles over the slots. Buttons only send requests
 * and disable their own collider. The DelegateReg handlers for START, CANCEL and SERVER_CLOSE then
 * switch the begin/cancel labels, the close bar, the back button and the one-second WaitTime
 * counter. Typed chat is queued per nickname in talkList and drained by CheckTalkList every half
 * second, and ExitUser compacts the slots when a player leaves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JALMENO.RPC;

public class MatchRoomInfoSet : SavePanel {

  public enum MatchStatus {
    CANCEL = 0,
    EXIT = 1,
    START = 2,
    SERVER_CLOSE = 3,
  }

  public RoomPlayerInfo[] playerInfo;

  // 匹配时间
  public UILabel matchTime;

  public UIPopupList mapModeList;

  public GameObject backBtn;

  public GameObject closeMatch;

  // 落下的，开始按钮
  public UILabel beginMatch;

  public UILabel cancelMatch;

  private GameValueDefine.PVP_MODE selectMode;

  private GameObject startMatchBtn;
  // 第一个选择
  private bool firstSelect = true;

  #region 泡泡
  //聊天输入框
  public UIInput talkInput;

  public GameObject talkBtn;

  /// <summary>
  /// Queued chat lines per nickname, oldest first; TalkUser removes each line once it is shown.
  /// </summary>
  private Dictionary<string, List<string>> talkList = new Dictionary<string, List<string>>();
  #endregion

  // 等待时间
  private int time = -1;

  public override void OnAwake() {

    foreach(RoomPlayerInfo info in playerInfo) {
      info.Reset();
    }

    // The clickable start button is the grandparent of the beginMatch label.
    startMatchBtn = beginMatch.cachedTransform.parent.transform.parent.gameObject;
    mapModeList.onSelectionChange = OnModeSelectChange;
    List<MatchMap> pvpMap = MapInfoHelper.GetMatchPvpMode();
    // The popup is rebuilt only when there is exactly one PVP match map; otherwise its configured
    // items stay. A random-mode map lists every PVP_MODE except NULL that has a non-empty display
    // name, and any other map lists only its own modes.
    if(pvpMap.Count == 1) {
      mapModeList.items.Clear();   
      MatchMap map =  pvpMap[0];
      if(map.isRandomMode()) {
        foreach(GameValueDefine.PVP_MODE mode in Enum.GetValues(typeof(GameValueDefine.PVP_MODE))){
          if(mode == GameValueDefine.PVP_MODE.NULL) {
            continue;
          }        
          string name = MapInfoHelper.GetPvpModeDefineCn(mode);
          if(!string.IsNullOrEmpty(name)) {
            mapModeList.items.Add(name);
          } 
        }
      }else {
        foreach(GameValueDefine.PVP_MODE mode in map.mapMode) {
          mapModeList.items.Add(MapInfoHelper.GetPvpModeDefineCn(mode));
        }
      }
      mapModeList.FlushStart();
    }

    UIEventListener.Get(closeMatch).onClick = OnMatchCancelClick;
    UIEventListener.Get(startMatchBtn).onClick = OnMatchStartBtnClick;
    UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
    UIEventListener.Get(talkBtn).onClick = OnTalkClick;
    // Chat playback starts after 0.1 s and repeats every 0.5 s; OnDestroyIt cancels it.
    InvokeRepeating("CheckTalkList", 0.1f, 0.5f);
  }

  public override void OnEnableIt() {     
  }

  public override void OnDisableIt() {
  }

  public override void OnDestroyIt() {
    CancelInvoke("CheckTalkList");
    talkList.Clear();
    // Resets the match UI to idle and hides the mask tip on destroy.
    ServerClose();
  }

  public override System.Enum GetTargetMark()
  {
    return null;
  }

  public override void ResumeNotify()
  {
    // 恢复的时候设置，玩家信息
    SetPlayerInfo();
  }

  #region 控制
  public void OnModeSelectChange(string label) {
    // Both the first and later selections store the mode; the first call also clears firstSelect.
    selectMode = MapInfoHelper.GetPvpModeDefine(label);
    if(firstSelect) {
      firstSelect = false;
      return;
    }
  }

  public void OnMatchStartBtnClick(GameObject obj) {
    // The collider stays disabled until StartMatch, CancelMatch or ServerClose enables it again,
    // so a second click sends nothing.
    startMatchBtn.collider.enabled = false;
    MatchSystemAction.SendBeginMatch(selectMode);
  }

  public void OnMatchCancelClick(GameObject obj) {
    closeMatch.collider.enabled = false;
    MatchSystemAction.SendCancelMatch();
  }

  public void OnBackBtnClick(GameObject obj) {
    MatchSystemAction.SendExitMatchRoom();
  }

  // 说话
  public void OnTalkClick(GameObject obj) {
    // The trimmed text decides whether anything is queued, but the text stored is the untrimmed
    // input; the box is cleared in both cases.
    string content = talkInput.text.Trim();
    if(!string.IsNullOrEmpty(content)) {
      string nickName = UserDataHelper.GetPrivateUserData().nickName;
      List<string> list;
      // The local player's queue is created on their first message.
      talkList.TryGetValue(nickName, out list);
      if(list == null) {
        list = new List<string>();
        talkList.Add(nickName, list);
      }
      list.Add(talkInput.text);
    }
    talkInput.text = string.Empty;
  }

  // 匹配时间
  public void WaitTime() {
    matchTime.text = (time / 60).ToString("D2") + "：" + (time++ % 60).ToString("D2");
  }

  // 循环播放talk 的文字
  public void CheckTalkList() {
    // talkList is locked while its queues are read and shortened.
    lock(talkList) {
      TalkUser(playerInfo);
    }
  }

  private void TalkUser(RoomPlayerInfo[] players) {
    // Empty slots are skipped, and each occupied slot shows at most one line per call, so three
    // queued lines take three ticks, 1.5 s, to play.
    foreach(RoomPlayerInfo info in players) {
      if(string.IsNullOrEmpty(info.userUID)) {
        continue;
      }
      List<string> list;
      talkList.TryGetValue(info.userNickStripSymbols ,out list);
      if(list != null && list.Count > 0) {
        info.Talk(list[0]);
        list.RemoveAt(0);
      }
    }
  }
  #endregion
  #region 事件
  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
  private void SavePanel(bool loadMainUI, bool useDefaultLobby) {
    Save(loadMainUI, false);
  }

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.ENABLE)]
  private void SetEnable() {
    gameObject.SetActive(true);
  }

  /// <summary>
  /// Enters the matching state: mask tip on, both buttons clickable again, cancel label shown
  /// instead of begin, close bar shown, back hidden, and WaitTime running every second from the
  /// current time.
  /// </summary>
  [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, MatchStatus.START)]
  private void StartMatch() {
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, true);
    closeMatch.collider.enabled = startMatchBtn.collider.enabled = true;
    this.beginMatch.gameObject.SetActive(false);
    this.cancelMatch.gameObject.SetActive(true);
    this.closeMatch.transform.parent.gameObject.SetActive(true);
    backBtn.SetActive(false);
    InvokeRepeating("WaitTime", 0.0f, 1.0f);
  }

  /// <summary>
  /// Returns to the idle state: timer stopped and set back to -1, close bar hidden, back shown,
  /// begin label restored, mask tip off.
  /// </summary>
  [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, MatchStatus.CANCEL)]
  private void CancelMatch() {
    CancelInvoke("WaitTime");
    closeMatch.collider.enabled = startMatchBtn.collider.enabled = true;
    this.closeMatch.transform.parent.gameObject.SetActive(false);
    backBtn.SetActive(true);
    time = -1;
    this.beginMatch.gameObject.SetActive(true);
    this.cancelMatch.gameObject.SetActive(false);
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);
  }

  /// <summary>
  /// Does the same reset as CancelMatch; OnDestroyIt also calls it.
  /// </summary>
  [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, MatchStatus.SERVER_CLOSE)]
  private void ServerClose() {
    CancelInvoke("WaitTime");
    closeMatch.collider.enabled = startMatchBtn.collider.enabled = true;
    this.closeMatch.transform.parent.gameObject.SetActive(false);
    backBtn.SetActive(true);
    time = -1;
    this.beginMatch.gameObject.SetActive(true);
    this.cancelMatch.gameObject.SetActive(false);
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);

  }

  /// <summary>
  /// 玩家信息
  /// </summary>

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_INFO)]
  private void SetPlayerInfo(){
    // The slot index is pos-1, so a player at position 1 fills playerInfo[0].
    List<RoomPlayerData> list = RoomTeamHelper.GetMatchRoomPlayers();
    foreach(RoomPlayerData roomer in list){
      playerInfo[roomer.pos-1].SetMatchData(roomer);
    }
  }


	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_EXIT)]
	private void ExitUser(LobbyUserInfo uinfo, string exitUserCID, string roomerCID) {
    RoomPlayerInfo exitPlayer = null;
    // 获取房主所在的player
    foreach(RoomPlayerInfo player in playerInfo) {
      if(player.userUID == roomerCID){
        exitPlayer = player;
        break;
      }
    }
    // 房主不在第一位
    if(exitPlayer != playerInfo[0]) {
      // 设置房主的位置
      playerInfo[0].SetData(exitPlayer, true);
    }
    // 需要移除的位置：房主已移到第一位时移除其原位置，否则移除退出的玩家
    string removeUID = exitPlayer != playerInfo[0] ? roomerCID : exitUserCID;
    // Example with the owner elsewhere: slots [X, A, B, C], X leaves and A is owner; A is copied
    // to slot 0, removeUID is A, slot 1 takes B, slot 2 takes C and slot 3 is reset, giving [A, B,
    // C, empty]. With the owner already first, [A, B, C, D] with C leaving gives [A, B, D, empty].
    bool shifting = false;
    // 从第二位开始循环
    for(int i=1; i<playerInfo.Length; i++) {
      // 从移除的位置开始前移
      if(!shifting && playerInfo[i].userUID != removeUID) {
        continue;
      }
      shifting = true;
      // 如果是最后一位
      if(i+1 >= playerInfo.Length) {
        playerInfo[i].Reset();
        break;
      }
      // 如果下一个退出的玩家
      if(playerInfo[i+1].userUID == exitUserCID) {
        // When the following slot holds the leaving player, slot i is not overwritten with that
        // player.
        continue;
      }
      // Moves the next player up one slot; the last slot is reset rather than copied into.
      playerInfo[i].SetData(playerInfo[i+1], false);
    }
	}

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
  private void DestroyNow(){
    // Hands the panel back to ModelPools.
    ModelPools.Destroy(gameObject);
  }
  #endregion
}
