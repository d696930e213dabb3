/*
 * Monthly sign-in tab that fills one grid with a cell per day of the current month and another
 * with extra awards from the sign-in event. It shows the sign and make-up sign buttons based on
 * the player's record. gEvent is cached in OnInit and user is fetched in OnOpenContent, which must
 * run before OnTabDisable or the data callbacks read it. A sign click sends a normal request, and
 * a make-up click asks for confirmation and checks the RMB balance first. FlushData clears both
 * grids and rebuilds the tab when the sign-in event's data is flushed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JALMENO.RPC;

public class GiftSignPanel : TabContent
{
    public SignPrefab sign;
    public UILabel month;
    public UILabel signCnt;
    public GameObject signBtn;
    public GameObject buSignBtn;

    public UIGrid otherAwardGrid;
    public SignOtherAwardPrefab otherAward;

    private GameEvent_new gEvent;
    private UserEventData user;
    /// <summary>
    /// Sign count from the record, also used to cap the sign button against the number of day
    /// items.
    /// </summary>
    private int signNum;
    private int today;
    public override void OnInit()
    {
        signBtn.SetActive(false);
        buSignBtn.SetActive(false);
        gEvent = GameEvent_new.gameEventMap[GameEnum.GameEventType.EVENTTYPE_SIGNIN];
        UIEventListener.Get(signBtn).onClick = OnSignClick;
        UIEventListener.Get(buSignBtn).onClick = OnSignBuClick;
    }
    public override void OnBeforeCloseContent(){ }
    public override void OnCloseContent()
    {
        // Only the extra-award grid is cleared here; the day grid is cleared in FlushData.
        ContentListHelper.ClearAll(otherAwardGrid, true);
    }
    public override void OnTabEnable(){}
    public override void OnTabDisable()
    {
        // Reapplies the button rules from OnOpenContent when the tab is left.
        signBtn.SetActive(!user.hasSign() && SignItem.signItem.Count > signNum);
        buSignBtn.SetActive(user.getGetIdx() > 0);
    }

    public override Enum GetTargetMark()
    {
        return null;
    }
    public override void OnOpenContent(TabBar tab)
    {
        if (gEvent.awardRequest.item == null)
            return;
        user = UserEventData.userEvents[gEvent.id];
        month.enabled = true;
        month.text = DateTime.Today.Month.ToString();
        signNum = user.getSignCnt();
        today = DateTime.Today.Day;
        signCnt.text = signNum.ToString();

        // Signing is offered only when today is not signed yet and fewer days are signed than day
        // items exist.
        signBtn.SetActive(!user.hasSign() && SignItem.signItem.Count > signNum);
        buSignBtn.SetActive(user.getGetIdx() > 0);
        List<SignItem> list = SignItem.signItem;
        int day = DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month);
        // Day items are trimmed to the month's length, e.g. to 28 in a 28-day February; with 31
        // days the full list is used.
        if (day != 31)
            list = list.GetRange(0, day);
        ContentListHelper.CloneEnumerator<SignPrefab, List<SignItem>, int>(SetData, list, this, sign.gameObject, contentGrid, list.Count, false);
        ContentListHelper.CloneEnumerator<SignOtherAwardPrefab, List<IGameEventParam>, int>(SetOtherData, gEvent.awardRequest.item, this, otherAward.gameObject, otherAwardGrid, gEvent.awardRequest.item.Count, false);
    }

    public void SetData(SignPrefab clones, List<SignItem> items, int idx)
    {
        clones.SetData(items[idx], idx, user.GetTime(-1));
    }

    public void SetOtherData(SignOtherAwardPrefab clones, List<IGameEventParam> items, int idx)
    {
        // The sign count is parsed back from the label, which OnOpenContent set to signNum.
        clones.SetData(items[idx], gEvent.awardRequest.value[idx], user, int.Parse(signCnt.text));
    }
    /// <summary>
    /// 签到
    /// </summary>
    /// <param name="obj"></param>
    public void OnSignClick(GameObject obj)
    {
        signBtn.SetActive(false);
        EventsAction.SendSign(false);
    }

    /// <summary>
    /// 补签到
    /// </summary>
    /// <param name="obj"></param>
    public void OnSignBuClick(GameObject obj)
    {
        MsgBoxWindow.defaultIns.ShowMsgBox(string.Empty, GameTip.GetTip("SIGN_RMB"), new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL, delegate()
        {
            // Make-up signing is refused with a tip when the RMB balance is under 30.
            if (UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB) < 30)
            {
                PopupTipInfoMsg.SetMsg(GameTip.GetTip("NO_MORE"), "%s", GameTip.GetTip("MONEY_COIN_RMB"), 0f);
                return;
            }
            buSignBtn.SetActive(false);
            EventsAction.SendSign(true);
        }, delegate()
        {
        }), true);
    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_EVENT_DATA)]
    void FlushData(int eventId)
    {
        if (!GameEvent_new.gameEventMap.ContainsKey(GameEnum.GameEventType.EVENTTYPE_SIGNIN))
            return;

        GameEvent_new gEvent = GameEvent_new.gameEventMap[GameEnum.GameEventType.EVENTTYPE_SIGNIN];

        if (gEvent.awardRequest.item == null || gEvent.id != eventId)
            return;

        // Both grids are emptied first so the rebuild does not add a second set of cells.
        ContentListHelper.ClearAll(contentGrid, true);
        ContentListHelper.ClearAll(otherAwardGrid, true);
        OnOpenContent(null);
    }
}
