/*
 * Drives a PVP room panel that shows the red and blue team slots, the map, mode, win condition and
 * team size, a chat feed, hero-selection portraits for the local player's team, and the start,
 * ready and back controls. Methods tagged with DelegateRegAttribute receive room events such as
 * room info, player list, join, status, exit, AI change, chat and match opening, and update the
 * slot widgets from RoomTeamHelper's cached data. Button handlers send RoomAction requests and
 * mostly wait for a later event to re-enable the start button. Chat lines are queued per nickname
 * in talkList, and CheckTalkList shows at most one line per slot every half second. OnAwake must
 * run first because it numbers the slots and wires their callbacks.
 */
using GameEnum;
using JALMENO.RPC;
using System;
using System.Collections.Generic;
using UnityEngine;
public class PvpRoomInfoSet : SavePanel
{
	/// <summary>
	/// Red slots get positions 1..Length in OnAwake. Blue slots continue the numbering. Several
	/// methods index selectTxt and roomSelectHero with (pos - 1) % 3, so each team is laid out as
	/// three slots.
	/// </summary>
	public RoomPlayerInfo[] redPlayerInfo;
	public RoomPlayerInfo[] bluePlayerInfo;
	public UITexture mapImg;
	public UILabel roomNameLab;
	public UILabel mapName;
	public UILabel matchTime;
	public UILabel modeShowTxt;
	public UILabel winShowTxt;
	public UILabel vsShowTxt;
	public GameObject randomMap;
	public GameObject startBtn;
	public GameObject backBtn;
	public GameObject readyBtn;
	public GameObject cancelBtn;
	public GameObject startMask;
	public UILabel maskTip;
	public UIInput talkInput;
	public GameObject sendTalk;
	public UIPopupList shortcut;
	public GameObject shortcutGrayBG;
	/// <summary>
	/// One portrait per slot of the local player's team, indexed like selectTxt by (pos - 1) % 3.
	/// The clickable object is the portrait's parent, whose name is read in OnSelectHeroClick.
	/// </summary>
	public UITexture[] roomSelectHero;
	public UISprite[] teamFlag;
	public GameObject[] selectTxt;
	public GameObject selectHeroPanel;
	private MapInfo mapInfo;
	private int gameMode;
	private int winValue;
	/// <summary>
	/// Pending chat lines keyed by nickname. Talk and OnTalkClick append to them, TalkUser removes
	/// the oldest, and ChangeRoomer drops the queue of a player who leaves.
	/// </summary>
	private Dictionary<string, List<string>> talkList = new Dictionary<string, List<string>>();
	/// <summary>
	/// Number of closed AI slots on the blue team. It is only consulted in single-AI rooms,
	/// recounted in SetPlayerInfo and adjusted by OnCloseAI.
	/// </summary>
	private int blueAIClose;
	/// <summary>
	/// Total players allowed in the room. The VS label index is vsCount / 2 - 1, so 6 gives index
	/// 2.
	/// </summary>
	private int vsCount = 6;
	private bool isSingleAI;
	/// <summary>
	/// Text captured from the matchTime label the first time MatchSystem runs, then appended after
	/// each countdown number.
	/// </summary>
	private string timeTip;
	/// <summary>
	/// Countdown value for WaitTime. It is shown before it is decremented, so the first tick
	/// displays 61. DestroyNow restores it to 61.
	/// </summary>
	private int time = 61;
	public override void OnAwake()
	{
		this.blueAIClose = 0;
		this.readyBtn.SetActive(true);
		this.cancelBtn.SetActive(false);
		this.mapName.text = string.Empty;
		// Red slots are numbered from 1, and each gets OnCloseAI as its veto callback for closing
		// an AI.
		for (int i = 0; i < this.redPlayerInfo.Length; i++)
		{
			this.redPlayerInfo[i].pos = i + 1;
			this.redPlayerInfo[i].closeAI = new RoomPlayerInfo.AISelect(this.OnCloseAI);
		}
		for (int i = 0; i < this.bluePlayerInfo.Length; i++)
		{
			// Blue numbering starts after the red team. With three blue slots the positions are 4,
			// 5 and 6. AIChange subtracts bluePlayerInfo.Length to map such a position back to an
			// array index.
			this.bluePlayerInfo[i].pos = i + (this.bluePlayerInfo.Length + 1);
			this.bluePlayerInfo[i].closeAI = new RoomPlayerInfo.AISelect(this.OnCloseAI);
		}
		// Every selection portrait starts hidden. SetPlayer or AIChange shows the ones that belong
		// to occupied slots.
		GameObject[] array = this.selectTxt;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.transform.parent.gameObject.SetActive(false);
		}
		this.shortcut.onSelectionChange = new UIPopupList.OnSelectionChange(this.ShortcutTalk);
		UIEventListener.Get(this.startBtn).onClick = new UIEventListener.VoidDelegate(this.OnStartBtnClick);
		UIEventListener.Get(this.backBtn).onClick = new UIEventListener.VoidDelegate(this.OnBackBtnClick);
		UIEventListener.Get(this.mapImg.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnChangeMap);
		UIEventListener.Get(this.sendTalk).onClick = new UIEventListener.VoidDelegate(this.OnTalkClick);
		UITexture[] array2 = this.roomSelectHero;
		for (int j = 0; j < array2.Length; j++)
		{
			UITexture uITexture = array2[j];
			// The click is registered on the portrait's parent, so OnSelectHeroClick receives that
			// parent and reads its name.
			UIEventListener.Get(uITexture.cachedTransform.parent.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnSelectHeroClick);
		}
	}
	public override void OnEnableIt()
	{
		// Polls the chat queues starting after 0.1 s and then every 0.5 s. OnDestroyIt cancels the
		// polling.
		base.InvokeRepeating("CheckTalkList", 0.1f, 0.5f);
	}
	public override void OnDisableIt()
	{
	}
	public override void OnDestroyIt()
	{
		// Drops the map, hides the start mask, empties the chat queues and stops both the
		// countdown and the chat polling.
		this.mapInfo = null;
		this.startMask.SetActive(false);
		this.talkList.Clear();
		base.CancelInvoke("WaitTime");
		base.CancelInvoke("CheckTalkList");
	}
	public override Enum GetTargetMark()
	{
		return GameValueDefine.PVP_PVE.PVP;
	}
	public override void ResumeNotify()
	{
		// Rebuilds the panel from the cached room data when it is shown again. It does nothing
		// until that data has been initialised.
		RoomInfoData roomInfoData = RoomTeamHelper.GetRoomInfoData();
		if (!roomInfoData.isInit)
		{
			return;
		}
		this.vsCount = roomInfoData.joinLimit;
		// changeRoomInfo false resets the ready and cancel buttons. isNew true clears every slot
		// before SetPlayerInfo refills them.
		this.SetRoomInfo(roomInfoData.isSingleAI, roomInfoData.pvpPveFb, roomInfoData.roomName, roomInfoData.mapId, roomInfoData.gameMode, roomInfoData.pvpWinCondition, roomInfoData.anyTimeJoin, false, true, this.vsCount, UserDataHelper.GetPrivateUserData().isRoomer, null);
		this.SetPlayerInfo();
		// The mask stays up with a "room is fighting" tip while a battle is running.
		this.startMask.SetActive(roomInfoData.isFight);
		if (roomInfoData.isFight)
		{
			this.maskTip.text = GameTip.GetTip("ROOM_IS_FIGHT");
		}
	}
	public void ShortcutTalk(string msg)
	{
		// Locks the shortcut popup for two seconds: the gray cover is shown and the collider is
		// disabled until CanShortcutTalk undoes both. The chosen text is routed through the normal
		// send path.
		this.shortcutGrayBG.SetActive(true);
		this.shortcut.collider.enabled = false;
		this.talkInput.text = msg;
		this.OnTalkClick(null);
		base.Invoke("CanShortcutTalk", 2f);
	}
	private void CanShortcutTalk()
	{
		this.shortcutGrayBG.SetActive(false);
		this.shortcut.collider.enabled = true;
	}
	public void OnTalkClick(GameObject obj)
	{
		// Whitespace-only input is not sent, but the input is cleared in every case. A sent line
		// is also queued under the local nickname, so the player's own bubble appears through
		// CheckTalkList.
		if (!string.IsNullOrEmpty(this.talkInput.text.Trim()))
		{
			RoomAction.SendRoomTalk(this.talkInput.text);
			List<string> list;
			this.talkList.TryGetValue(UserDataHelper.GetPrivateUserData().nickName, out list);
			if (list == null)
			{
				list = new List<string>();
				this.talkList.Add(UserDataHelper.GetPrivateUserData().nickName, list);
			}
			list.Add(this.talkInput.text);
		}
		this.talkInput.text = string.Empty;
	}
	public void CheckTalkList()
	{
		Dictionary<string, List<string>> obj = this.talkList;
		// The same lock on talkList is taken in Talk and ChangeRoomer.
		lock (obj)
		{
			this.TalkUser(this.redPlayerInfo);
			this.TalkUser(this.bluePlayerInfo);
		}
	}
	private void TalkUser(RoomPlayerInfo[] players)
	{
		RoomPlayerInfo[] array = players;
		for (int i = 0; i < array.Length; i++)
		{
			RoomPlayerInfo roomPlayerInfo = array[i];
			// Empty slots are skipped. Only the oldest queued line is shown per call, so three
			// queued lines for one player take three ticks, about 1.5 s.
			if (!string.IsNullOrEmpty(roomPlayerInfo.userNickStripSymbols))
			{
				List<string> list;
				this.talkList.TryGetValue(roomPlayerInfo.userNickStripSymbols, out list);
				if (list != null && list.Count > 0)
				{
					roomPlayerInfo.Talk(list[0]);
					list.RemoveAt(0);
				}
			}
		}
	}
	/// <summary>
	/// Callback through which a slot asks to close or reopen an AI. Returning false vetoes the
	/// change. Outside single-AI rooms every change is allowed. On the blue team (teamType 2),
	/// closing is refused when it would close all blue AIs: with three blue slots and two already
	/// closed, 2 + 1 == 3 returns false. For the other team, the matching portrait at pos - 1 is
	/// hidden.
	/// </summary>
	public bool OnCloseAI(bool closeAI, int teamType, int pos)
	{
		if (!this.isSingleAI)
		{
			return true;
		}
		if (teamType == 2)
		{
			if (closeAI && this.blueAIClose + 1 == this.bluePlayerInfo.Length)
			{
				return false;
			}
			if (closeAI)
			{
				this.blueAIClose++;
			}
			else
			{
				this.blueAIClose--;
			}
		}
		else
		{
			this.selectTxt[pos - 1].transform.parent.gameObject.SetActive(false);
		}
		return true;
	}
	public void SelectDefaultGuideInfo()
	{
		// Takes the first PVP map, so the list must not be empty. The map is shown locally and
		// then requested from the server together with its default mode, win mode and mode value.
		// Empty strings are passed for the first two fields.
		List<MapInfo> mapInfoList = MapInfoHelper.GetMapInfoList(GameValueDefine.PVP_PVE.PVP);
		this.mapInfo = mapInfoList[0];
		this.mapName.text = this.mapInfo.name;
		this.mapImg.mainTexture = (Resources.Load("GUI/Map/" + this.mapInfo.previewIcon) as Texture2D);
		MapInfo.PVP_MapModeDetail defalutPvpModeDetail = this.mapInfo.GetDefalutPvpModeDetail();
		RoomAction.SendChangeRoom(string.Empty, string.Empty, this.mapInfo.id, defalutPvpModeDetail.gameMode, defalutPvpModeDetail.winMode, defalutPvpModeDetail.GetDefaultModeValue(), false, false);
	}
	public void OnChangeMap(GameObject obj)
	{
		// Only the room owner can open the map-change panel.
		if (!UserDataHelper.GetPrivateUserData().isRoomer)
		{
			return;
		}
		PvpCreateChangeRoom.isCreate = false;
		// The static isCreate flag is cleared before loading. The load callback passes the current
		// map, mode, win value and team size, with -1 as the third argument.
		LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.CREATE_CHANGE_ROOM_PANEL, delegate(GameObject inst)
		{
			inst.GetComponent<PvpCreateChangeRoom>().setCurrentMap(this.mapInfo, this.gameMode, -1, this.winValue, this.vsCount);
		}, true, false);
	}
	public void OnStartBtnClick(GameObject obj)
	{
		// While the cancel button is visible, this button sends a cancel request instead of a
		// start request. Its collider stays disabled until a server event such as PlayerStatus,
		// StartGameError or OverFight re-enables it.
		if (this.cancelBtn.activeSelf)
		{
			this.startBtn.collider.enabled = false;
			RoomAction.SendCancelGame();
			return;
		}
		// In a single-AI room the opposing team is checked. It defaults to blue and switches to
		// red when the local player is not on red. If every AI slot there is closed there is no
		// opponent, and start is refused with a tip.
		if (this.isSingleAI)
		{
			RoomPlayerInfo[] array = this.bluePlayerInfo;
			RoomPlayerData roomPlayerDataFromCache = RoomTeamHelper.GetRoomPlayerDataFromCache(UserDataHelper.GetPrivateUserData().UID.ToString());
			if (!roomPlayerDataFromCache.isRedTeam)
			{
				array = this.redPlayerInfo;
			}
			int num = 0;
			RoomPlayerInfo[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				RoomPlayerInfo roomPlayerInfo = array2[i];
				if (roomPlayerInfo.aiClose)
				{
					num++;
				}
			}
			if (num == array.Length)
			{
				PopupTipInfoMsg.SetMsg("ROOM_PVP_HAS_OTHER_TEAM", 0f);
				return;
			}
		}
		if (RoomTeamHelper.GetRoomInfoData().isFight)
		{
			PopupTipInfoMsg.SetMsg("ROOM_FIGHT_TIP", 0f);
			return;
		}
		// Shows the waiting mask, blocks further clicks and sends the start request. It then logs
		// the battle begin with the mode tip, the win value suffixed by the minutes tip, and the
		// map name, which is empty if the map is not found.
		this.maskTip.text = GameTip.GetTip("ROOM_WAIT_FIGHT");
		this.startMask.SetActive(true);
		this.startBtn.collider.enabled = false;
		RoomAction.SendStartGame();
		RoomInfoData roomInfoData = RoomTeamHelper.GetRoomInfoData();
		string pVP_PveDesc = roomInfoData.pvpPveFb.ToString();
		string mode = (!roomInfoData.isSingleAI) ? GameTip.GetTip("PVP") : GameTip.GetTip("PVP_AI");
		string endWinCondition = roomInfoData.pvpWinCondition + GameTip.GetTip("MIN");
		MapInfo mapInfo = MapInfoHelper.GetMapInfo(roomInfoData.pvpPveFb, roomInfoData.mapId);
		string mapName = (mapInfo == null) ? string.Empty : mapInfo.name;
		LogData.LogBattleBegin(pVP_PveDesc, mode, endWinCondition, mapName, string.Empty);
	}
	public void OnInvokeFriendBtnClick(GameObject obj)
	{
		// Only the room owner can open the invite panel, and opening it hides this room panel.
		if (!UserDataHelper.GetPrivateUserData().isRoomer)
		{
			return;
		}
		InvokeFriendList.type = GameValueDefine.PVP_PVE.PVP;
		LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.INVOKE_PANEL, null, true, false);
		base.gameObject.SetActive(false);
	}
	public void OnBackBtnClick(GameObject obj)
	{
		// A non-owner who is marked ready, shown by the visible cancel button, must cancel before
		// leaving.
		if (!UserDataHelper.GetPrivateUserData().isRoomer && this.cancelBtn.activeSelf)
		{
			PopupTipInfoMsg.SetMsg("ROOM_READY_EXIT_ROOM", 0f);
			return;
		}
		RoomAction.SendExitRoom();
	}
	public void OnSelectHeroClick(GameObject obj)
	{
		// In single-AI rooms, portrait "1" edits the local player's own hero, while "2" and "3"
		// edit the heroes of red AI slots 2 and 3, parsed from their selectHero strings. The TAB
		// notification carries true only for slot 1. Otherwise the local player always edits their
		// own slot, found from the cached position.
		if (this.isSingleAI)
		{
			if (obj.name == "1")
			{
				SelectHero.selectHero = UserDataHelper.GetPrivateUserData().selectAvatar;
				SelectHero.pos = 1;
				SelectHero.isSelf = true;
			}
			else
			{
				if (obj.name == "2")
				{
					SelectHero.selectHero = (StaticData.RoleAct)int.Parse(this.redPlayerInfo[1].selectHero);
					SelectHero.pos = 2;
				}
				else
				{
					SelectHero.selectHero = (StaticData.RoleAct)int.Parse(this.redPlayerInfo[2].selectHero);
					SelectHero.pos = 3;
				}
				SelectHero.isSelf = false;
			}
			WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.TAB, null, new object[]
			{
				SelectHero.pos == 1
			});
		}
		else
		{
			LobbyUserInfo privateUserData = UserDataHelper.GetPrivateUserData();
			SelectHero.selectHero = privateUserData.selectAvatar;
			SelectHero.pos = RoomTeamHelper.GetRoomPlayerDataFromCache(privateUserData.UID.ToString()).pos;
			SelectHero.isSelf = true;
			WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.TAB, null, new object[]
			{
				true
			});
		}
		this.selectHeroPanel.SetActive(true);
	}
	/// <summary>
	/// Fills the slots of team playersTeam from the entries whose teamType matches, indexed by (pos
	/// - 1) % 3: blue position 5 lands at index 1. Only when playersTeam is the local team are the
	/// portraits refreshed. Empty slots and closed AIs are hidden. AI portraits are clickable with
	/// the normal shader. Human portraits are gray and unclickable unless they are the local
	/// player's own. An icon is loaded only for hero ids above 0. Team flags use the blue sprite
	/// when myTeam is 2.
	/// </summary>
	public void SetPlayer(RoomPlayerInfo[] players, int playersTeam, int myTeam, int myPos, params RoomPlayerData[] datas)
	{
		for (int i = 0; i < datas.Length; i++)
		{
			RoomPlayerData roomPlayerData = datas[i];
			if (playersTeam == roomPlayerData.teamType)
			{
				players[(roomPlayerData.pos - 1) % 3].SetData(roomPlayerData, Color.white, roomPlayerData.selectHero);
			}
		}
		if (playersTeam == myTeam)
		{
			RoomPlayerInfo[] array = players;
			for (int j = 0; j < array.Length; j++)
			{
				RoomPlayerInfo roomPlayerInfo = array[j];
				int num = (roomPlayerInfo.pos - 1) % 3;
				if (string.IsNullOrEmpty(roomPlayerInfo.userUID) || (roomPlayerInfo.isAI && roomPlayerInfo.aiClose))
				{
					this.selectTxt[num].transform.parent.gameObject.SetActive(false);
				}
				else
				{
					if (roomPlayerInfo.isAI)
					{
						this.selectTxt[num].transform.parent.gameObject.SetActive(true);
						this.selectTxt[num].SetActive(true);
						this.roomSelectHero[num].cachedTransform.parent.collider.enabled = true;
						this.roomSelectHero[num].mainTexture = (Resources.Load("GUI/Icon/" + HeroAttrHelper.GetHeroAttr(int.Parse(roomPlayerInfo.selectHero)).iconName) as Texture2D);
						this.roomSelectHero[num].shader = ResourcePath.Shader_Normal;
					}
					else
					{
						this.selectTxt[num].transform.parent.gameObject.SetActive(true);
						if (roomPlayerInfo.pos != myPos)
						{
							this.roomSelectHero[num].shader = ResourcePath.Shader_Gray;
						}
						else
						{
							this.roomSelectHero[num].shader = ResourcePath.Shader_Normal;
						}
						this.selectTxt[num].SetActive(roomPlayerInfo.pos == myPos);
						this.roomSelectHero[num].cachedTransform.parent.collider.enabled = (roomPlayerInfo.pos == myPos);
						if (int.Parse(roomPlayerInfo.selectHero) > 0)
						{
							this.roomSelectHero[num].mainTexture = (Resources.Load("GUI/Icon/" + HeroAttrHelper.GetHeroAttr(int.Parse(roomPlayerInfo.selectHero)).iconName) as Texture2D);
						}
					}
				}
			}
			UISprite[] array2 = this.teamFlag;
			for (int j = 0; j < array2.Length; j++)
			{
				UISprite uISprite = array2[j];
				uISprite.spriteName = ((myTeam != 2) ? "icon_rome_bg" : "icon_rome_bgb");
			}
		}
	}
	public void ChangeRoomer(RoomPlayerInfo[] players, string exitUserUID, string roomerUID, LobbyUserInfo uinfo)
	{
		// The local player's cached team decides which portrait is hidden when someone leaves.
		RoomPlayerData roomPlayerDataFromCache = RoomTeamHelper.GetRoomPlayerDataFromCache(uinfo.UID.ToString());
		for (int i = 0; i < players.Length; i++)
		{
			RoomPlayerInfo roomPlayerInfo = players[i];
			// For the departing player, the chat queue is dropped using the slot's displayed name
			// as the key. The portrait is hidden only if that player was on the local team, and
			// then the slot is reset.
			if (roomPlayerInfo.userUID == exitUserUID)
			{
				Dictionary<string, List<string>> obj = this.talkList;
				lock (obj)
				{
					this.talkList.Remove(roomPlayerInfo.playerName.text);
				}
				if (roomPlayerInfo.teamType == roomPlayerDataFromCache.teamType)
				{
					this.selectTxt[(roomPlayerInfo.pos - 1) % 3].transform.parent.gameObject.SetActive(false);
				}
				roomPlayerInfo.Reset();
			}
			else if (this.isSingleAI)
			{
				// In single-AI rooms the remaining slots refresh their AI and camp controls with
				// the local player's owner flag, team and ready state.
				roomPlayerInfo.ShowAiOrCamp(uinfo.isRoomer, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.readyStatus == LobbyEnum.LOBBY_ROOM_STATUS.READEY, this.isSingleAI);
			}
			// Marks the new owner's slot and retitles the room with that player's name followed by
			// the room-name suffix.
			if (roomPlayerInfo.userUID == roomerUID)
			{
				roomPlayerInfo.SetRoomerFlag(true);
				if (this.roomNameLab != null)
				{
					this.roomNameLab.text = roomPlayerInfo.playerName.text + GameTip.GetTip("ROOM_NAME_END");
				}
			}
		}
	}
	/// <summary>
	/// Registered at awake for the SAVE_PANEL event and forwards its arguments to Save.
	/// </summary>
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
	private void SavePanelIt(bool loadMainUI, bool useDefaultLobby)
	{
		this.Save(loadMainUI, useDefaultLobby);
	}
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.ENABLE)]
	private void SetEnable()
	{
		base.gameObject.SetActive(true);
	}
	/// <summary>
	/// Re-enables the start button after a failed start. The mask is removed only when cancelMask
	/// is true. For the owner, the ready and cancel buttons are also reset.
	/// </summary>
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.START_ERROR)]
	private void StartGameError(bool cancelMask)
	{
		this.startBtn.collider.enabled = true;
		if (cancelMask)
		{
			this.startMask.SetActive(false);
		}
		if (UserDataHelper.GetPrivateUserData().isRoomer)
		{
			this.readyBtn.SetActive(true);
			this.cancelBtn.SetActive(false);
		}
	}
	/// <summary>
	/// Stores the mode, win value, team size and single-AI flag, which OnChangeMap, OnCloseAI and
	/// MatchSystem use later. The map texture is reloaded only when the displayed map name changes.
	/// Element 1 of getPvpWinDesc is the suffix appended to the win value.
	/// </summary>
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.ROOM_INFO)]
	private void SetRoomInfo(bool isSingleAI, GameValueDefine.PVP_PVE pvpPveFb, string roomName, int mapId, int gameMode, int pvpWinValue, bool anyTimeJoin, bool changeRoomInfo, bool isNew, int vsCount, bool isRoomer, Action cExe)
	{
		this.isSingleAI = isSingleAI;
		this.gameMode = gameMode;
		this.winValue = pvpWinValue;
		this.vsCount = vsCount;
		if (this.roomNameLab != null)
		{
			this.roomNameLab.text = roomName + GameTip.GetTip("ROOM_NAME_END");
		}
		MapInfo mapInfo = MapInfoHelper.GetMapInfo(pvpPveFb, mapId);
		this.mapInfo = mapInfo;
		if (this.mapName.text != mapInfo.name)
		{
			this.mapName.text = mapInfo.name;
			this.mapImg.mainTexture = (Resources.Load("GUI/Map/" + mapInfo.previewIcon) as Texture2D);
		}
		if (!changeRoomInfo)
		{
			this.readyBtn.SetActive(true);
			this.cancelBtn.SetActive(false);
		}
		this.modeShowTxt.text = mapInfo.ModeDesc[gameMode];
		string text = mapInfo.getPvpWinDesc(gameMode)[1];
		this.winShowTxt.text = pvpWinValue + text;
		this.vsShowTxt.text = GameValueDefine.VS_VALUE[vsCount / 2 - 1];
		// isNew clears every slot on both teams so that stale players are not carried into the new
		// room state.
		if (isNew)
		{
			RoomPlayerInfo[] array = this.redPlayerInfo;
			for (int i = 0; i < array.Length; i++)
			{
				RoomPlayerInfo roomPlayerInfo = array[i];
				roomPlayerInfo.Reset();
			}
			array = this.bluePlayerInfo;
			for (int i = 0; i < array.Length; i++)
			{
				RoomPlayerInfo roomPlayerInfo2 = array[i];
				roomPlayerInfo2.Reset();
			}
		}
		// An optional continuation runs after all labels and slots are updated.
		if (cExe != null)
		{
			cExe();
		}
	}
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_INFO)]
	private void SetPlayerInfo()
	{
		// Reactivates the panel and then fills both teams from the full cached player list.
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		LobbyUserInfo privateUserData = UserDataHelper.GetPrivateUserData();
		RoomPlayerData roomPlayerDataFromCache = RoomTeamHelper.GetRoomPlayerDataFromCache(privateUserData.UID.ToString());
		RoomPlayerData[] roomPlayers = RoomTeamHelper.GetRoomPlayers();
		this.SetPlayer(this.redPlayerInfo, 1, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.pos, roomPlayers);
		this.SetPlayer(this.bluePlayerInfo, 2, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.pos, roomPlayers);
		// Recounts the closed blue AIs so that the veto in OnCloseAI starts from the current slot
		// state.
		if (this.isSingleAI)
		{
			this.blueAIClose = 0;
			RoomPlayerInfo[] array = this.bluePlayerInfo;
			for (int i = 0; i < array.Length; i++)
			{
				RoomPlayerInfo roomPlayerInfo = array[i];
				this.blueAIClose += ((!roomPlayerInfo.aiClose) ? 0 : 1);
			}
		}
		RoomPlayerInfo[] array2 = this.redPlayerInfo;
		for (int j = 0; j < array2.Length; j++)
		{
			RoomPlayerInfo roomPlayerInfo2 = array2[j];
			// The Unity object truth test skips slots whose objects have been destroyed.
			if (roomPlayerInfo2)
			{
				roomPlayerInfo2.ShowAiOrCamp(privateUserData.isRoomer, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.readyStatus == LobbyEnum.LOBBY_ROOM_STATUS.READEY, this.isSingleAI);
			}
		}
		array2 = this.bluePlayerInfo;
		for (int j = 0; j < array2.Length; j++)
		{
			RoomPlayerInfo roomPlayerInfo3 = array2[j];
			if (roomPlayerInfo3)
			{
				roomPlayerInfo3.ShowAiOrCamp(privateUserData.isRoomer, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.readyStatus == LobbyEnum.LOBBY_ROOM_STATUS.READEY, this.isSingleAI);
			}
		}
	}
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_JOIN)]
	private void JoinPlayerInfo(RoomPlayerData player)
	{
		LobbyUserInfo privateUserData = UserDataHelper.GetPrivateUserData();
		RoomPlayerData roomPlayerDataFromCache = RoomTeamHelper.GetRoomPlayerDataFromCache(privateUserData.UID.ToString());
		// Only the joining player's team is refreshed, and only that one player's entry is passed.
		this.SetPlayer((player.teamType == 1) ? this.redPlayerInfo : this.bluePlayerInfo, player.teamType, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.pos, new RoomPlayerData[]
		{
			player
		});
	}
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_STATUS)]
	private void PlayerStatus(bool resetAll, string roomerUID, long userUID, int readyStatus, string selectHero)
	{
		string text = userUID.ToString();
		RoomPlayerData roomPlayerDataFromCache = RoomTeamHelper.GetRoomPlayerDataFromCache(text);
		// An empty selectHero means a ready-state update, while a non-empty one is a hero change
		// for that user.
		if (string.IsNullOrEmpty(selectHero))
		{
			// Negative values toggle only the local buttons: -1 shows ready and -2 shows cancel.
			if (readyStatus < 0)
			{
				this.readyBtn.SetActive(readyStatus == -1);
				this.cancelBtn.SetActive(readyStatus == -2);
			}
			else
			{
				RoomPlayerInfo[] array = this.redPlayerInfo;
				for (int i = 0; i < array.Length; i++)
				{
					RoomPlayerInfo roomPlayerInfo = array[i];
					roomPlayerInfo.SetStatus(resetAll, (LobbyEnum.LOBBY_ROOM_STATUS)readyStatus, roomerUID, userUID);
				}
				array = this.bluePlayerInfo;
				for (int i = 0; i < array.Length; i++)
				{
					RoomPlayerInfo roomPlayerInfo2 = array[i];
					roomPlayerInfo2.SetStatus(resetAll, (LobbyEnum.LOBBY_ROOM_STATUS)readyStatus, roomerUID, userUID);
				}
				// resetAll returns every slot and the local buttons to not-ready and clears the
				// cached fighting flag. Otherwise the buttons change only when the update is about
				// the local user, with status 1 showing cancel.
				if (resetAll)
				{
					this.readyBtn.SetActive(true);
					this.cancelBtn.SetActive(false);
					RoomTeamHelper.GetRoomInfoData().isFight = false;
				}
				else
				{
					if (UserDataHelper.GetPrivateUserData().UID == userUID)
					{
						this.readyBtn.SetActive(readyStatus != 1);
						this.cancelBtn.SetActive(readyStatus == 1);
					}
				}
			}
			// The start mask follows the cancel button, so it is visible exactly while the local
			// player is marked ready.
			this.startMask.SetActive(this.cancelBtn.activeSelf);
		}
		else
		{
			// The hero change updates the portrait at (pos - 1) % 3 and stores the id string on
			// the matching slot of that user's team.
			this.roomSelectHero[(roomPlayerDataFromCache.pos - 1) % 3].mainTexture = (Resources.Load("GUI/Icon/" + HeroAttrHelper.GetHeroAttr(int.Parse(selectHero)).iconName) as Texture2D);
			RoomPlayerInfo[] array = (roomPlayerDataFromCache.teamType != 1) ? this.bluePlayerInfo : this.redPlayerInfo;
			for (int i = 0; i < array.Length; i++)
			{
				RoomPlayerInfo roomPlayerInfo3 = array[i];
				if (roomPlayerInfo3.userUID == text)
				{
					roomPlayerInfo3.selectHero = selectHero;
					break;
				}
			}
		}
		// Every status event re-enables the start button that OnStartBtnClick disabled.
		this.startBtn.collider.enabled = true;
	}
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.PLAYER_EXIT)]
	private void ExitUser(LobbyUserInfo uinfo, string exitUserUID, string roomerUID, bool exit)
	{
		// When the local player leaves, or exit is set, the panel switches to the main UI for
		// single-AI rooms and to the lobby otherwise.
		if (exit || uinfo.UID.ToString() == exitUserUID)
		{
			LoadLinkModel.LOAD_MODEL model = (!this.isSingleAI) ? LoadLinkModel.LOAD_MODEL.LOBBY_PANEL : LoadLinkModel.LOAD_MODEL.MAIN_UI_PANEL;
			LoadLinkModel.LoadModel(model, null, true, true);
		}
		else
		{
			// When someone else leaves, both teams drop that player and mark the possibly new
			// owner. The fight mask is restored if a battle is running.
			this.ChangeRoomer(this.redPlayerInfo, exitUserUID, roomerUID, uinfo);
			this.ChangeRoomer(this.bluePlayerInfo, exitUserUID, roomerUID, uinfo);
			if (RoomTeamHelper.GetRoomInfoData().isFight)
			{
				this.maskTip.text = GameTip.GetTip("ROOM_IS_FIGHT");
				this.startMask.SetActive(true);
			}
		}
	}
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.AI_CHANGE)]
	private void AIChange(int pos, int teamType, int mode, string hero)
	{
		// Red positions index the arrays directly as pos - 1. The red AI receives the given hero,
		// and its portrait is shown, made clickable and given the icon read back from selectHero
		// after SetAIData.
		if (teamType == 1)
		{
			this.redPlayerInfo[pos - 1].SetAIData((GameValueDefine.PVE_DIFFICULTY_MODE)mode, false, this.isSingleAI, hero, pos.ToString());
			this.selectTxt[pos - 1].transform.parent.gameObject.SetActive(true);
			this.selectTxt[pos - 1].SetActive(true);
			this.roomSelectHero[pos - 1].cachedTransform.parent.collider.enabled = true;
			this.roomSelectHero[pos - 1].mainTexture = (Resources.Load("GUI/Icon/" + HeroAttrHelper.GetHeroAttr(int.Parse(this.redPlayerInfo[pos - 1].selectHero)).iconName) as Texture2D);
			this.roomSelectHero[pos - 1].shader = ResourcePath.Shader_Normal;
		}
		else
		{
			// Blue positions arrive in the combined numbering. With three blue slots, pos 5
			// becomes 2, which is array index 1. Blue AIs are given an empty hero string.
			pos -= this.bluePlayerInfo.Length;
			this.bluePlayerInfo[pos - 1].SetAIData((GameValueDefine.PVE_DIFFICULTY_MODE)mode, false, this.isSingleAI, string.Empty, pos.ToString());
		}
	}
	/// <summary>
	/// Clears the fight mask and re-enables the start button once a battle ends.
	/// </summary>
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.ROOM_OVER_FIGHT)]
	private void OverFight()
	{
		this.startMask.SetActive(false);
		this.startBtn.collider.enabled = true;
	}
	/// <summary>
	/// A BACK_RETURN event destroys the panel through ModelPools.
	/// </summary>
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.BACK_RETURN)]
	private void DestroyListener()
	{
		ModelPools.Destroy(base.gameObject);
	}
	/// <summary>
	/// Queues an incoming chat line under the sender's nickname. CheckTalkList shows it later.
	/// </summary>
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.LOBBY_ROOM.ROOM_TALK)]
	private void Talk(string nick, string msg)
	{
		Dictionary<string, List<string>> obj = this.talkList;
		lock (obj)
		{
			List<string> list = null;
			this.talkList.TryGetValue(nick, out list);
			if (list == null)
			{
				list = new List<string>();
				this.talkList.Add(nick, list);
			}
			list.Add(msg);
		}
	}
	/// <summary>
	/// Reverses what MatchSystem changed: it restores the map controls and back button, resets the
	/// countdown and canSavePanel, and stops WaitTime before destroying the panel.
	/// </summary>
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
	private void DestroyNow()
	{
		this.time = 61;
		this.canSavePanel = true;
		this.mapImg.cachedTransform.parent.gameObject.SetActive(true);
		this.randomMap.SetActive(false);
		this.backBtn.SetActive(true);
		this.mapName.gameObject.SetActive(true);
		this.matchTime.gameObject.SetActive(false);
		base.CancelInvoke("WaitTime");
		ModelPools.Destroy(base.gameObject);
	}
	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.MATCH_EVENT.OPEN_ROOM)]
	private void MatchSystem()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		this.isSingleAI = (this.canSavePanel = false);
		this.mapImg.cachedTransform.parent.gameObject.SetActive(false);
		this.randomMap.SetActive(true);
		this.backBtn.SetActive(false);
		this.mapName.gameObject.SetActive(false);
		this.matchTime.gameObject.SetActive(true);
		// The label's own text is captured only once, so later runs do not capture a number
		// written by WaitTime.
		if (string.IsNullOrEmpty(this.timeTip))
		{
			this.timeTip = this.matchTime.text;
		}
		// The countdown starts immediately and ticks once per second.
		base.InvokeRepeating("WaitTime", 0f, 1f);
		RoomInfoData roomInfoData = RoomTeamHelper.GetRoomInfoData();
		MapInfo mapInfo = MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVP, roomInfoData.mapId);
		// The mode index comes from the gameMode stored by an earlier SetRoomInfo, which is 0 if
		// none arrived.
		this.modeShowTxt.text = mapInfo.ModeDesc[this.gameMode];
		this.winShowTxt.text = roomInfoData.pvpWinCondition.ToString() + mapInfo.getPvpWinDesc(this.gameMode)[1];
		LobbyUserInfo privateUserData = UserDataHelper.GetPrivateUserData();
		RoomPlayerData roomPlayerDataFromCache = RoomTeamHelper.GetRoomPlayerDataFromCache(privateUserData.UID.ToString());
		RoomPlayerData[] roomPlayers = RoomTeamHelper.GetRoomPlayers();
		this.SetPlayer(this.redPlayerInfo, 1, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.pos, roomPlayers);
		this.SetPlayer(this.bluePlayerInfo, 2, roomPlayerDataFromCache.teamType, roomPlayerDataFromCache.pos, roomPlayers);
		// After the slots are filled, each live slot is put into match mode through DisableMatch.
		RoomPlayerInfo[] array = this.redPlayerInfo;
		for (int i = 0; i < array.Length; i++)
		{
			RoomPlayerInfo roomPlayerInfo = array[i];
			if (roomPlayerInfo)
			{
				roomPlayerInfo.DisableMatch();
			}
		}
		array = this.bluePlayerInfo;
		for (int i = 0; i < array.Length; i++)
		{
			RoomPlayerInfo roomPlayerInfo2 = array[i];
			if (roomPlayerInfo2)
			{
				roomPlayerInfo2.DisableMatch();
			}
		}
	}
	/// <summary>
	/// Displays the current value as two digits and then decrements it: 61 shows "61" and 9 shows
	/// "09". On the call where time is 0 the repeat is cancelled, but that call still shows "00"
	/// and leaves time at -1.
	/// </summary>
	public void WaitTime()
	{
		if (this.time == 0)
		{
			base.CancelInvoke("WaitTime");
		}
		UILabel timeLabel = this.matchTime;
		int num = this.time;
		this.time = num - 1;
		timeLabel.text = num.ToString("D2") + this.timeTip;
	}
}
