/*
 * Shows one seat in a room: for a human, name, avatar, level, win and flee rates and the ready,
 * owner and self marks; for an AI, a difficulty picker with Easy, Hard and Close. SetData fills
 * the seat from RoomPlayerData and hands AI seats to SetAIData, while Reset empties it and,
 * outside single-AI rooms, uses pos and the room's joinLimit to show it as waiting or locked. The
 * picker buttons go through AIModelShow, which asks the closeAI callback before opening or closing
 * an AI, sends a change request and, for AI seats, records the AI in RoomTeamHelper. userUID and
 * hideNode are read by the room panel to find, count and shift seats. Talk shows a chat bubble
 * with alpha tweens and fades it out after ten seconds.
 */
using GameDefine;
using GameEnum;
using LobbyEnum;
using Tables;
using static UWindow;
using UnityEngine;
using GameLogic;

/// <summary>
/// 玩家名称对象.
/// </summary>
public class RoomPlayerInfo : UWindowNode
{
    /// <summary>
    /// Returns whether the seat may be closed or reopened; AIModelShow gives up on a refused close
    /// but ignores the result of a reopen.
    /// </summary>
    public delegate bool AISelect(bool aiClose, int teamType, int pos);

    //AI
    public AISelect closeAI;
    /// <summary>
    /// Reset offsets pos by 3 for any team other than 1.
    /// </summary>
    public int teamType = 1; // 1 is left, 2 is right

	internal int pos = 1;												//位置
	public UITexture playerImg;										//头像
	public UILabel playerName;										//玩家昵称
    public UILabel playerLvl;                                       //玩家等级
    public UILabel playerWinRate;                                   //胜率
    public UILabel playerFleeRate;                                  //逃跑率
    public UILabel waitTxt;                                         //等待
    public GameObject readyStatus;									//已准备
    public GameObject roomerFlag;									//房主标记

    /// <summary>
    /// Active only while a human fills the seat; the room panel counts occupied seats by it.
    /// </summary>
    public GameObject hideNode;                                 //隐藏节点
    /// <summary>
    /// Optional: when it is null the AI buttons are not wired and Reset skips the AI picker.
    /// </summary>
    public GameObject hideAINode;                               //AI节点.
    /////ai
    //select
    public GameObject aiSelectBtn;                              //AI选择按钮.
    public GameObject aiPopup;                                  //选择Popup.
    public UILabel aiSelectShow;                                //选择显示.
    //model select
    public GameObject [] aiModeSelect;

    /// <summary>
    /// Moved down 30 units per picker index while the popup is open; selectHighLightVec keeps the
    /// resting position to restore.
    /// </summary>
    public Transform aiSelectPostion;

    /// <summary>
    /// True while the AI seat is closed, i.e. its mode is NONE.
    /// </summary>
    internal bool aiClose = false;                              //关闭
    internal string userUID = string.Empty; //user      
    /// <summary>
    /// Last mode applied, compared so an unchanged choice is not sent again.
    /// </summary>
    internal GameValueDefine.PVE_DIFFICULTY_MODE diffMode = GameValueDefine.PVE_DIFFICULTY_MODE.NONE;                                            //user
    internal bool isAI = false;     //aiuser.
    internal string selectHero;                  //hero
    internal string userNickStripSymbols; //user
    private Vector3 selectHighLightVec = Vector3.zero;
    private int currentAISelectHighLight;

    //聊天
    public UIPanel talkPanel;
    public GameObject mySelf;

    public GameObject markFlag;

    public GameObject lockFlag;

    private UILabel talkLabel;

    public override void OnAwake()
    {
        // Selecting the seat itself opens the owner's player popup menu.
        UIEventListener.Get(gameObject).onSelect = this.OnPopupMenuSelect;

        if (waitTxt)
        {
            waitTxt.gameObject.SetActive(false);
        }

        if (null != hideAINode)
        {
            UIEventListener.Get(aiSelectBtn).onSelect = OnAISelect;

            // Index order here must match AI_TXT and the idx values passed to AIModelShow.
            UIEventListener.Get(aiModeSelect[0]).onPress = OnAIEasyClick;
            UIEventListener.Get(aiModeSelect[1]).onPress = OnAIHardClick;
            UIEventListener.Get(aiModeSelect[2]).onPress = OnAICloseClick;
        }

        if ( talkPanel )
        {
            // The panel is left active at zero alpha so Talk can fade it in; talkLabel ends up as
            // the last child that has a UILabel.
            talkPanel.gameObject.SetActive( true );
            talkPanel.alpha = 0f;

            for (int i = 0; i < talkPanel.cachedTransform.childCount; ++i)
            {
                Transform t = talkPanel.cachedTransform.GetChild(i);
                UILabel tlabel = t.GetComponent<UILabel>();
                if (null != tlabel)
                {
                    talkLabel = tlabel;
                }
            }
        }

        var info = RoomTeamHelper.GetRoomInfoData();
        // PVP rooms with single AI start the picker label on Easy.
        if (info.pvpPveFb == GameValueDefine.PVP_PVE.PVP && info.isSingleAI)
        {
            aiSelectShow.text = this.aiModeSelect[0].transform.FindChild(AI_TXT[0]).GetComponent<UILabel>().text;
        }
    }

    public override void OnEnableIt()
    {
        
    }

    public override void OnDisableIt()
    {
    }

    public override void OnDestroyIt()
    {
        // Clears the seat before it goes away.
        this.Reset();

        if (lockFlag)
        {
            lockFlag.SetActive(false);
        }
    }

    #region PopupMenu

    private void OnPopupMenuSelect(GameObject obj, bool select)
    {
        // The popup is only for the room owner in rooms without single AI; Show itself ignores the
        // owner's own seat.
        if (!RoomTeamHelper.GetRoomInfoData().isSingleAI && UserDataHelper.GetPrivateUserData().isRoomer)
        {
            RoomPopupMenu.Show(this.playerName.text, select, pos, userUID, teamType, base.transform.localPosition.y);
        }
    }

    #endregion

    #region RoomAI

    private void OnAISelect(GameObject obj, bool isSelected)
    {
        aiPopup.SetActive(isSelected);

        if (isSelected)
        {
            Vector3 selectHelper = aiSelectPostion.localPosition;

            selectHighLightVec = selectHelper;
            // E.g. with Close highlighted (index 2), the marker moves down 60 units.
            selectHelper.y -= (currentAISelectHighLight * 30);

            aiSelectPostion.localPosition = selectHelper;
        }
        else
        {
            // Restores the position saved when the popup opened.
            aiSelectPostion.localPosition = selectHighLightVec;
        }
    }

    private void OnSelectCampClick(GameObject obj)
    {
        JALMENO.RPC.RoomAction.SendChangeOtherCamp(pos);
    }

    /// <summary>
    /// Child names looked up under each aiModeSelect entry: 0 Easy, 1 Hard, 2 Close.
    /// </summary>
    private static readonly string[] AI_TXT = new string[] { "Easy", "Hard", "Close" };
    private void AIModelShow(int idx, GameValueDefine.PVE_DIFFICULTY_MODE mode, bool init)
    {
        // Without a closeAI callback, aiClose is not touched here.
        if (closeAI != null)
        {
            // Reopening a closed seat with a real mode tells the callback and clears aiClose
            // whatever the callback returns.
            if (aiClose)//close -> open
            {
                if (mode != GameValueDefine.PVE_DIFFICULTY_MODE.NONE)
                {
                    closeAI(false, teamType, pos);

                    aiClose = false;
                }
            }
            else//open -> close
            {
                // Closing needs the callback's approval; if it refuses, nothing on the seat
                // changes and nothing is sent.
                if (mode == GameValueDefine.PVE_DIFFICULTY_MODE.NONE)
                {
                    if (closeAI(true, teamType, pos))
                    {
                        aiClose = true;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            
        }

        // The shown label is copied from the chosen button's own label.
        aiSelectShow.text = this.aiModeSelect[idx].transform.FindChild(AI_TXT[idx]).GetComponent<UILabel>().text;
        currentAISelectHighLight = idx;

        // init suppresses the server request; the click handlers pass false.
        if (!init)
        {
            if (diffMode != mode)
            {
                // Sent only when the mode actually changes; for an AI seat the team data is also
                // recorded, keyed by userUID or, when that is empty, by pos as text (pos 2 gives
                // "2").
                JALMENO.RPC.RoomAction.SendChangeAIMode(pos, teamType, mode);
                if (isAI)
                {
                    RoomTeamHelper.AddRoomAITeamData(pos, teamType, string.IsNullOrEmpty(userUID) ? pos.ToString() : userUID, (int)mode, selectHero);
                }
            }
        }


        diffMode = mode;
    }
    #endregion

    #region AIModeSelect

    private void OnAIEasyClick(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            AIModelShow(0, GameValueDefine.PVE_DIFFICULTY_MODE.EASY, false);
            
        }
    }

    private void OnAIHardClick(GameObject obj , bool isPress)
    {
        if (isPress)
        {
            AIModelShow(1, GameValueDefine.PVE_DIFFICULTY_MODE.HARD, false);
        }
    }

    private void OnAICloseClick(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            AIModelShow(2, GameValueDefine.PVE_DIFFICULTY_MODE.NONE, false);
        }
    }

	#endregion

    #region SetPlayerData

    public void SetAIData(GameValueDefine.PVE_DIFFICULTY_MODE mode, bool init, bool isSingleAI, string hero = "",string uid = "")
    {
        // An empty hero keeps the previous selection.
        if (!string.IsNullOrEmpty(hero))
        {
            selectHero = hero;
        }

        isAI = true;
        // userUID is always overwritten, with an empty string when uid is omitted.
        this.userUID = uid;

        // Modes other than EASY, HARD and NONE leave the label and highlight as they were.
        switch (mode)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                {
                    aiSelectShow.text = this.aiModeSelect[0].transform.FindChild(AI_TXT[0]).GetComponent<UILabel>().text;
                    currentAISelectHighLight = 0;
                    break;
                }
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                {
                    aiSelectShow.text = this.aiModeSelect[1].transform.FindChild(AI_TXT[1]).GetComponent<UILabel>().text;
                    currentAISelectHighLight = 1;
                    break;
                }
            case GameValueDefine.PVE_DIFFICULTY_MODE.NONE:
                {
                    aiSelectShow.text = this.aiModeSelect[2].transform.FindChild(AI_TXT[2]).GetComponent<UILabel>().text;
                    currentAISelectHighLight = 2;
                    break;
                }
          
        }

        // A real mode may open the picker, clickable only for the owner; NONE shows the AI node to
        // the owner alone.
        if (!init)
        {
            LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
            if (mode != GameValueDefine.PVE_DIFFICULTY_MODE.NONE)
            {
                OpenAISelect(true, info.isRoomer, isSingleAI);
            }
            else
            {
                hideAINode.SetActive(info.isRoomer);
            }
        }
        diffMode = mode;
        // NONE marks the seat closed; other modes do not clear aiClose here, which SetData does
        // afterwards.
        if (diffMode == GameValueDefine.PVE_DIFFICULTY_MODE.NONE)
        {
            aiClose = true;
        }
        // The mark shows in single-AI rooms and the lock in all others.
        markFlag.SetActive(isSingleAI);

        if (lockFlag)
        {
            lockFlag.SetActive(!isSingleAI);
        }
    }

    public void SetData(RoomPlayerData data, Color roomerColor, string selectHero)
    {
        LobbyUserInfo privateInfo = UserDataHelper.GetPrivateUserData();
        this.teamType = data.teamType;
        // The hero comes from the argument rather than from data.
        this.selectHero = selectHero;
        this.isAI = data.isAI;

        if (waitTxt)
        {
            waitTxt.gameObject.SetActive(false);
        }

        if (!data.isAI)
        {
            userUID = data.userUID;
			playerName.text = data.playerName;                          //昵称
            userNickStripSymbols = data.playerName;
			playerImg.mainTexture = Resources.Load("GUI/Icon/Summoner/summoner_head_" + data.playerImg) as Texture2D;//头像

            // UIDs are compared as strings; the local player's own seat is yellow and uses local
            // stats.
            if (data.userUID == privateInfo.UID.ToString())
            {
                playerName.color = Color.yellow;
                mySelf.SetActive(true);
                playerLvl.text = privateInfo.roleLevel.ToString();
                playerWinRate.text = privateInfo.winRate;
                playerFleeRate.text = privateInfo.fleeRate;
            }
            else
            {
                // Other players on team 1 are red; on other teams the name is wrapped in NGUI
                // colour markup, so playerName.text then carries the tags while
                // userNickStripSymbols keeps the plain name.
                if (this.teamType == 1)
                {
                    playerName.color = Color.red;
                }
                else
                {
                    playerName.text = "[007FFF]" + playerName.text + "[-]";
                }
                playerLvl.text = data.playerLvl;
                playerWinRate.text = data.winRate;
                playerFleeRate.text = data.fleeRate;
            }
			readyStatus.SetActive(data.readyStatus == LOBBY_ROOM_STATUS.READEY);		//准备状态


            // A hidden seat is revealed through hideNode; if there is no hideNode, or it is
            // already on, the object itself is made active.
            if (hideNode && !hideNode.activeSelf)
            {
                hideNode.SetActive(true);
            }
            else
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }
            }

            if (null != hideAINode)
            {
                hideAINode.SetActive(false);
            }
        }
        else
        {
            // AI seats hide the human part, open the picker, then set aiClose straight from the
            // mode, overriding what SetAIData left.
            this.hideNode.SetActive(false);
            OpenAISelect(true, privateInfo.isRoomer, data.isAI);
            SetAIData(data.aiMode, false, data.isAI, this.selectHero, data.userUID);
            aiClose = data.aiMode == GameValueDefine.PVE_DIFFICULTY_MODE.NONE;
        }

        if (roomerFlag)
        {
            roomerFlag.SetActive(data.isRoomer);
		}
    }

    /// <summary>
    /// 设置玩家数据
    /// </summary>
    public void SetMatchData(RoomPlayerData data)
    {
        LobbyUserInfo privateInfo = UserDataHelper.GetPrivateUserData();

        userUID = data.userUID;
		playerName.text = data.playerName;                          //昵称
        userNickStripSymbols = data.playerName;
        playerLvl.text = data.playerLvl;
        playerWinRate.text = data.winRate;
        playerFleeRate.text = data.fleeRate;

        if (hideNode)
        {
            if (!hideNode.activeSelf)
            {
                hideNode.SetActive(true);
            }
        }
        else
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 替换玩家信息
    /// </summary>
    public void SetData(RoomPlayerInfo playerInfo, bool isRoomer)
    {
        // Copies the visible texts, UID and ready mark from another seat, as when seats shift
        // after a player leaves; avatar, colour, hero and AI state are not copied.
        playerName.text = playerInfo.playerName.text;
        playerLvl.text = playerInfo.playerLvl.text;
        playerWinRate.text = playerInfo.playerWinRate.text;
        playerFleeRate.text = playerInfo.playerFleeRate.text;
        userUID = playerInfo.userUID;

        readyStatus.SetActive(playerInfo.readyStatus.activeSelf);
    }
    #endregion

    #region RoomAction

    /// <summary>
    /// 更新准备状态
    /// </summary>
    public void SetStatus(bool resetAll, LOBBY_ROOM_STATUS readyStatus, string roomerUID, long userUID)
    {
        // A full reset updates every seat; otherwise only the seat whose UID equals userUID as
        // text. The owner flag is only ever turned on here.
        if (resetAll || this.userUID == userUID.ToString())
        {
            this.readyStatus.SetActive(readyStatus == LOBBY_ROOM_STATUS.READEY);
        }

        if (roomerUID == this.userUID)
        {
            roomerFlag.SetActive(true);
        }
    }

    public void SetStatus(bool isReady)
    {
        readyStatus.SetActive(isReady);
    }

    public void SetRoomerFlag(bool show)
    {
        if (roomerFlag)
        {
            roomerFlag.SetActive(show);
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Clears texts and identity in one chained assignment.
        playerName.text = userNickStripSymbols = selectHero = userUID = playerFleeRate.text = playerWinRate.text = playerLvl.text = string.Empty;

        diffMode = GameValueDefine.PVE_DIFFICULTY_MODE.NONE;
        aiClose = true;
        this.isAI = false;
        var info = RoomTeamHelper.GetRoomInfoData();
        var isSingleAI = info.isSingleAI;
        if (hideAINode)
        {
            // Puts the picker on Close.
            SetAIData(diffMode, false, isSingleAI);
        }

        if (!isSingleAI)
        {
            // Team 1 uses pos and other teams pos - 3; the seat waits for a player if that index
            // is at most half of joinLimit with integer division. E.g. joinLimit 4: team 1 pos 2
            // gives 2 <= 2, waiting; pos 3 gives 3 > 2, locked; team 2 pos 5 gives 2, waiting.
            bool wait = (teamType == 1 ? pos : pos - 3) <= info.joinLimit / 2;
            if(waitTxt)
                waitTxt.gameObject.SetActive(wait);
            if(markFlag)
                markFlag.SetActive(wait);
            if (lockFlag)
            {
                lockFlag.SetActive(!wait);
                // A locked seat also stops taking clicks, but only where a lock flag exists.
                collider.enabled = wait;
            }
        }
        else
        {
            if (waitTxt)
            {
                waitTxt.gameObject.SetActive(false);
            }
        }

        if (readyStatus)
        {
            readyStatus.SetActive(false);
        }

        if (roomerFlag)
        {
            roomerFlag.SetActive(false);
        }

        mySelf.SetActive(false);

        // Seats with neither node are hidden outright.
        if (hideNode || hideAINode)
        {
            if (hideNode)
            {
                hideNode.SetActive(false);
            }

            // The owner sees the AI picker only in single-AI rooms; Reset hides it for everyone
            // else.
            if (UserDataHelper.GetPrivateUserData().isRoomer)
            {
                if (null != hideAINode)
                {
                    SetBGColor(Color.white);
                    OpenAISelect(true, true, isSingleAI);
                    hideAINode.SetActive(isSingleAI);
                }
            }
            else
            {
                if (null != hideAINode)
                {
                    hideAINode.SetActive(false);
                }
            }
          
        }
        else
        {
            gameObject.SetActive(false);
        }

    }
    #endregion

	public RoomPlayerInfo GetPlayer(string userUID)
	{
		// Returns this seat when its UID equals the argument, else null.
		if (this.userUID == userUID)
		{
			return this;
		}
		
		return null;
	}
	
    /// <summary>
    /// 设置背景颜色
    /// </summary>
	public void SetBGColor(Color c)
	{}

    private void OpenAISelect(bool open, bool disabled, bool isSingleAI)
    {
        // Acts only when no human is shown and the room is single-AI; the picker button's collider
        // takes the value of disabled, so true makes it clickable.
        if (!hideNode.activeSelf && isSingleAI)
        {
            hideAINode.SetActive(open);

            if (open)
            {
                aiSelectBtn.collider.enabled = disabled;
            }
        }
    }

    public void ShowAiOrCamp(bool isRoomer, int teamType, bool isReady, bool isSingleAI)
    {
        // Only AI seats respond.
        if (!isAI) return;

        if (isRoomer)
        {
            OpenAISelect(true, true, isSingleAI);
        }
        else
        {
            // For a non-owner a closed AI hides the picker; an open AI shows it unclickable.
            if (aiClose)
            {
                hideAINode.SetActive(false);

                if (this.teamType != teamType)
                {
                    return;
                }

                OpenAISelect(false, false, isSingleAI);
            }
            else
            {
                OpenAISelect(true, isRoomer, isSingleAI);
            }
        }
    }

    public void CampStatus(bool disabled)
    {
    }

    /// <summary>
    /// 匹配时不响应子控件的事件
    /// </summary>
    public void DisableMatch()
    {
        // The seat stops responding to clicks and hides the owner flag.
        base.collider.enabled = false;
        roomerFlag.SetActive(false);
    }

    /// <summary>
    /// 聊天
    /// </summary>
    public void Talk(string msg)
    {
        // Restarts the ten-second clear timer for each message.
        CancelInvoke("ClearTalk");
        talkLabel.enabled = false;
        talkLabel.text = msg;
        // A hidden bubble fades in over 0.5 s; one already showing or mid-fade fades out over 0.3
        // s with its label hidden, and OnFinished then shows the label and fades back in.
        if (talkPanel.alpha == 0f)
        {
            talkLabel.enabled = true;
            TweenAlpha.Begin(talkPanel.gameObject, 0.5f, 1.0f);
        }
        else
        {
            TweenAlpha tw = TweenAlpha.Begin(talkPanel.gameObject, 0.3f, 0f);
            tw.onFinished = OnFinished;
        }

        Invoke("ClearTalk", 10.0f);
    }

    private void ClearTalk()
    {
        // Fades the bubble out over 0.3 s; the text stays until the next Talk.
        TweenAlpha tw = TweenAlpha.Begin(talkPanel.gameObject, 0.3f, 0f);
    }

    private void OnFinished(UITweener tween)
    {
        talkLabel.enabled = true;
        TweenAlpha.Begin(talkPanel.gameObject, 0.5f, 1.0f);
    }
}
