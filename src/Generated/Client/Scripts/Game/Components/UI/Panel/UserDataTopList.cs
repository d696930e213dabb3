/*
 * Shows one leaderboard tab: the player's own rank row, then a list of ranked entries. On open it
 * reads cached page 1 for the tab's type; if nothing is cached it shows the wait tip and requests
 * that page from the server after a short delay. When the FLUSH_RANK notification arrives, the
 * callback hides the tip and renders the data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 名人堂界面索引
/// </summary>
public class UserDataTopList : TabContent
{
    public MingRenTang mrt;
    public UILabel myRank;
    public UISprite rangeIcon;
    public UILabel myRange;
    public UILabel myLvl;
    public UILabel myTopData;
    public UILabel myTitle;
    public TopPopupMenu menu;

    private Vector3 rangeIconPos;
    private TopTab.TOP_UI type;


    public override void OnInit()
    {
        // Keeps the arrow parent's starting position as the baseline that GotoPage offsets from on
        // every render.
        rangeIconPos = rangeIcon.cachedTransform.parent.localPosition;
    }

    public override void OnBeforeCloseContent()
    {
    }

    public override void OnCloseContent()
    {
    }

    public override void OnOpenContent(TabBar tab)
    {
        type = (TopTab.TOP_UI)tab.GetTabData();
        List<TopData> datas = TopDataHelper.GetTopDatas(type, 1);
        if (datas == null)
        {
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, true);
            // Invoke finds the method by its name string and runs it after 0.25 seconds; page 1 is
            // always the page requested.
            Invoke("GetServerData", 0.25f);
        }
        else
        {
            // With cached data, only MatchScore is rendered here; for other types the list stays
            // unfilled.
            switch (type)
            {
                case TopTab.TOP_UI.MatchScore:
                    GotoPage(datas, type);
                    break;
            }
        }
    }

    private void GetServerData()
    {
        JALMENO.RPC.PersonAction.SendGetTopDatas(type, 1);
    }

    public override void OnTabEnable()
    {
        // Blanks the own-rank row so values from the previous tab do not show before new data
        // arrives; myTitle is not blanked.
        myTopData.text = myRange.text = myLvl.text = myLvl.text = myRank.text = 
        myLvl.text = myLvl.text = myRank.text = string.Empty;
        rangeIcon.enabled = false;
    }

    public override void OnTabDisable()
    {
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    public void GotoPage(List<TopData> tops, TopTab.TOP_UI ui)
    {        
        TopData myTopItem = UserDataHelper.GetPrivateUserData().userTopData[ui];

        // A level of "0" skips the whole own-rank block, leaving the row blank from OnTabEnable.
        if (myTopItem.userLvl != "0")
        {
            myTopData.text = myTopItem.rankData;
            myRank.text = myTopItem.rankNew.ToString();
            myLvl.text = myTopItem.userLvl;
            // int.Parse throws if rankData is not an integer string.
            myTitle.text = TitleDefine.GetTitle(TitleDefine.TitleType.Match, int.Parse(myTopItem.rankData)); 
            long rg = myTopItem.range;  
            if(rg == 0)
            {
                rangeIcon.enabled = false;
                myRange.color = new Color(1f, 0.89411765f, 0.61960787f);
            }
            else
            {
                rangeIcon.enabled = true;
                myRange.text = Math.Abs(rg).ToString();
                Quaternion euler = rangeIcon.cachedTransform.localRotation;
                euler.z = rg > 0 ? 0 : -180;
                rangeIcon.cachedTransform.localRotation = euler;
                // A rise shows green and a fall red; for example, rg = -3 shows "3" in red.
                Color color = rg > 0 ? Color.green : Color.red;
                rangeIcon.color = myRange.color = color;
            }
            // Moves the arrow right by the printed width of the rank text, scaled by the label's
            // x-scale minus 4. Y is zeroed so only x changes, and resetting to the baseline first
            // stops repeated renders from adding up.
            Vector2 offset = myRank.font.CalculatePrintedSize(myRank.text, myRank.supportEncoding, myRank.symbolStyle);
            offset *= (myRank.cachedTransform.localScale.x - 4);
            offset.y = 0;
            rangeIcon.cachedTransform.parent.localPosition = rangeIconPos;
            rangeIcon.cachedTransform.parent.localPosition += (Vector3)offset;
        }

        LoadTop(tops);
    }

    public void LoadTop(List<TopData> tops)
    {
        if (tops != null && tops.Count > 0)
        {
            // Clones the mrt template into contentGrid once per entry and calls SetData with each
            // index.
            ContentListHelper.CloneEnumerator<MingRenTang, List<TopData>, int>(SetData, tops, this, mrt.gameObject, contentGrid,tops.Count);
        }
    }

    public void SetData(MingRenTang clones, List<TopData> tops, int idx)
    {
        clones.SetData(tops[idx], idx, menu);
    }

    /// <summary>
    /// Registered at Awake for the FLUSH_RANK flush event; the int argument is cast back to the tab
    /// enum.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_RANK)]
    private void GetTopDataCallBack(int uiType)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, false);
        TopTab.TOP_UI ui = (TopTab.TOP_UI)uiType;
        GotoPage(TopDataHelper.GetTopDatas(ui, 1),ui);
    }
}
