/*
 * Lobby home panel: fills in the player's head image, name, level and coin balances, and opens the
 * chat, person and event panels. Handlers tagged with DelegateReg refresh the labels from lobby
 * events and drive the match bar. MatchStart and MatchCancel start and stop the one-second
 * WaitTime repeat that advances the shared time counter.
 */
using UnityEngine;
using System;
using JALMENO.RPC;

public class LobbyHome : SavePanel {

  public UITexture headImg;

  public UILabel userName;

  public UILabel userLvl;

  public UILabel money;

  public UILabel zjb;

  public GameObject match;

  public UILabel matchTime;

  private HeroCard heroPrefab;

  private int time = -1;

  #region 静态 

  public override void OnAwake() {
    UIEventListener.Get(headImg.gameObject).onClick = OnClickHeadImg;
    LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();   
    // The head texture path is a fixed prefix plus the user's headImg value; if nothing loads, the
    // as cast leaves mainTexture null.
    headImg.mainTexture = Resources.Load("GUI/Icon/Summoner/summoner_head_" + userInfo.headImg) as Texture2D;
    money.text = userInfo.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY).ToString();
    zjb.text = userInfo.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString();
    // The prefab is looked up once; later awakes keep the cached reference.
    if(!heroPrefab) {
      heroPrefab = PrefabSet.GetPrefab<HeroCard>(); 
    }
  }

  public override void OnEnableIt() {
    // The status notification is on while the panel is enabled and is switched off again in
    // OnDisableIt.
    WindowHelper.SendNotifyEvent(PersonResource.RES_STATUS.STATUS, null, true);
    
    UpdateUserInfo();
  }

  public override void OnDisableIt() {
    WindowHelper.SendNotifyEvent(PersonResource.RES_STATUS.STATUS, null, false);
  }

  public override System.Enum GetTargetMark()
  {
    return null;
  }

  public override void ResumeNotify()
  {
  }
 
  #endregion
  #region control

  public void OnOpenChatClick(GameObject obj) {
    CancelInvoke("FlushHightlight");
    // The highlight invoke is stopped and this panel hidden before the chat panel is loaded in its
    // place.
    gameObject.SetActive(false);
    LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.CHAT_PANEL, null, true, false); 
  }

  public void OnClickHeadImg(GameObject obj) {
     LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.PERSON_PANEL, null, true, true);
  }

  public void OnClickEvent(GameObject obj) {
    LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.EVENT_PANEL, null, true, true);
  }
  
  public void OnPvePvpClick(GameObject obj) {
  }

  public void UpdateUserInfo(){
    LobbyUserInfo privateInfo = UserDataHelper.GetPrivateUserData();
    userName.text = privateInfo.nickName;
    userLvl.text = privateInfo.roleLevel.ToString();
  }

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.ENABLE)]
  private void SetEnable() {
    gameObject.SetActive(true);
  }

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
  private void DistroyIt() {
    CancelInvoke("FlushHightlight");
    MatchCancel();
    ModelPools.Destroy(this.gameObject);
  }

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
  private void SavePanel(bool loadMainUI, bool useDefaultLobby) {
    Save(loadMainUI, false);
  }
  #endregion
  #region 事件刷新数据
  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE)]
  private void UpdateNick(string nick) {
    userName.text = nick;
  }

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_RESOURCE)]
  private void Resource(int money, int rmb){
    this.money.text = money.ToString();
    zjb.text = rmb.ToString();
  }

  #endregion
  #region 匹配

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, MatchRoomInfoSet.MatchStatus.START)]
  private void MatchStart() {
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, false);
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, true);
    this.match.transform.parent.gameObject.SetActive(true);
    UIEventListener.Get(match).onClick = OnMatchCancelClick; 
    InvokeRepeating("WaitTime", 0.0f, 1.0f);
  }

  [DelegateReg(DelegateRegAttribute.InitType.AWAKE, MatchRoomInfoSet.MatchStatus.CANCEL)]
  private void MatchCancel() {
    WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);
    this.match.transform.parent.gameObject.SetActive(false);
    CancelInvoke("WaitTime");
    time = -1;
  }

  private void OnMatchCancelClick(GameObject obj) {
    // Only sends the request; the bar is hidden by MatchCancel, not here.
    MatchSystemAction.SendCancelMatch();
  }

  public void WaitTime() {
    // Shows minutes and seconds, then advances time by one through the post-increment: time 125
    // shows "02：05" with a full-width colon and becomes 126.
    matchTime.text = (time / 60).ToString("D2") + "：" + (time++ % 60).ToString("D2");
  }
  #endregion
}
