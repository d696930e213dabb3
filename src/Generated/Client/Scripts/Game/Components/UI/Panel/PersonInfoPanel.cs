/*
 * Shows the local user's profile tab: head icon, nickname, level, currencies, match statistics and
 * experience progress, read from the private user data on each open. A new head chosen through the
 * ChangeHead node arrives via the FLUSH_USER_ATTRIBUTE delegate. That delegate updates the icon
 * and local data at once but only remembers the choice; the change is sent when the content
 * closes. Two buttons open the platform profile view (only when g_startPlatform is set) or load
 * the shop panel model.
 */
using System;
using UnityEngine;

public class PersonInfoPanel : TabContent
{
    public UITexture personIcon;
    public GameObject changeIcon;
    public GameObject userCenter;
    public GameObject orderBtn;

    public UILabel nick;
    public UILabel level;
    public UILabel money;
    public UILabel rmb;

    public UILabel teamName;
    public UILabel teamRank;
    public UILabel teamScore;
    public UILabel teamMemberCnt;

    public UILabel matchScore;
    public UILabel matchCnt;
    public UILabel matchWinCnt;
    public UILabel matchWinRate;

    public UILabel pwsRank;
    public UILabel pwsPostion;
    public UILabel pwsScore;
    public GameObject pwsHightFlag;

    public ChangeHead headNode;
    public UISlider expSlider;

    /// <summary>
    /// Holds the last head chosen while the page is open; empty means there is nothing to send on
    /// close.
    /// </summary>
    private string changeHead = string.Empty;

    public override void OnInit()
    {        
        UIEventListener.Get(changeIcon).onClick = OnChangeIconClick;
        UIEventListener.Get(userCenter).onClick = OnUserCenterClick;
        UIEventListener.Get(orderBtn).onClick = OnOrderBtnClick;
    }

    public override void OnBeforeCloseContent()
    {
    }

    public override void OnCloseContent()
    {
        // At most one change request is sent per close, carrying only the last chosen head, and
        // the field is then reset so it is not sent again.
        if (changeHead.Length > 0)
        {
            JALMENO.RPC.PersonAction.SendChangeHead(changeHead);
        }
        changeHead = string.Empty;
    }

    public override void OnTabEnable()
    {
    }

    public override void OnTabDisable()
    {
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }


    public override void OnOpenContent(TabBar tab)
    {
        LobbyUserInfo userData = UserDataHelper.GetPrivateUserData();
        
        
        personIcon.mainTexture = Resources.Load("GUI/Icon/Summoner/summoner_head_" + userData.headImg) as Texture2D;
        nick.text = userData.nickName;
        level.text = userData.roleLevel.ToString();
        money.text = userData.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY).ToString();
        rmb.text = userData.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString();

        matchScore.text = userData.matchScore.ToString();
        matchCnt.text = userData.matchCnt.ToString();
        matchWinCnt.text = userData.matchWinCnt.ToString();
        // Zero wins short-circuits to 0% before dividing; otherwise, e.g. 3 wins in 4 matches
        // gives 0.75 * 100, shown as 75%.
        matchWinRate.text = userData.matchWinCnt == 0 ? "0%" : (userData.matchWinCnt * 1.0f / userData.matchCnt) * 100.0f + "%";

        // Progress within the current level, e.g. 150 exp at a level spanning 100 to 300 gives 50
        // / 200 = 0.25; when both differences are zero, 0/0 is NaN and the bar is reset to 0.
        float expRate = (float)(userData.currentExp - userData.currentLvlExp) / (float)(userData.nextLvlExp - userData.currentLvlExp);
        if (float.IsNaN(expRate))
        {
            expRate = 0.0f;
        }
        expSlider.sliderValue = expRate;
        
    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_USER_ATTRIBUTE)]
    private void FlushUserHead( string head)
    {
        changeHead = head;
        UserDataHelper.GetPrivateUserData().headImg = head;
        personIcon.mainTexture = Resources.Load("GUI/Icon/Summoner/summoner_head_" + head) as Texture2D;
    }

    public void OnChangeIconClick(GameObject obj)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, true);
        headNode.gameObject.SetActive(true);
    }

    public void OnUserCenterClick(GameObject obj)
    {
        if (GlobalData.g_startPlatform)
        {
            PlatformPlugin.OpenProfileView();
        }

    }

    public void OnOrderBtnClick(GameObject obj)
    {
        // The shop's default tab is set before the shop model is loaded, so the value is already
        // in place when the shop opens.
        TabBar.changeDefaultContent = typeof(ShopPayPanel);
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SHOP_PANEL);
    }
}
