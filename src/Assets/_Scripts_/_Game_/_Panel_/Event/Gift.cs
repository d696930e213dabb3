/*
 * Shows one event's rewards on a tab and lets the player claim them. Opening the tab runs Do,
 * which fills the award icon, name and count slots from the event's award list in order and hides
 * unused slots. SetData then uses the player's event record to decide whether the claim button,
 * countdown and claimed flags show. For time-based events a coroutine counts down once per second
 * and enables the claim button at zero. FlushData reruns SetData when event data for this same
 * event id is flushed, and a claim click hides the button and sends the request for the stored
 * eventId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using JALMENO.RPC;

public class Gift : TabContent
{
    /// <summary>
    /// These slot arrays are indexed in parallel by one running index, so each needs at least as
    /// many entries as the awards shown.
    /// </summary>
    public UITexture[] awardImg;
    public UILabel[] awardNumber;
    public UILabel[] awardName;
    public GameObject[] awardGetItFlag;

    public UILabel time;
    public GameObject getItBtn;
    public GameObject timeNode;

    /// <summary>
    /// Picks which entry of GameEvent_new.gameEventMap this tab shows.
    /// </summary>
    public GameEnum.GameEventType eventType;

    public GameObject orderBtn; // 兑换按钮

    /// <summary>
    /// Set in Do and sent with the claim request; FlushData compares incoming ids against the
    /// event's own id.
    /// </summary>
    private int eventId;

    public override void OnInit()
    {
        UIEventListener.Get(getItBtn).onClick = OnGetAwardClick;
        // orderBtn is optional, so the shop link is wired only when it is assigned.
        if (orderBtn)
            UIEventListener.Get(orderBtn).onClick = OnOrderClick;
    }
    public override void OnBeforeCloseContent()
    {
    }
    public override void OnCloseContent()
    {
    }
    public override void OnTabEnable()
    {
    }
    public override void OnTabDisable()
    {
    }

    public override Enum GetTargetMark()
    {
        return null;
    }

    public override void OnOpenContent(TabBar tab)
    {
        Do();
    }

    void Do()
    {
        // Reads the event for this tab's eventType; a null award list leaves all slots untouched
        // and skips SetData.
        GameEvent_new gEvent = GameEvent_new.gameEventMap[eventType];
        if (gEvent.awardRequest.item == null)
            return;
        eventId = gEvent.id;
        int Idx = 0;
        // Idx advances once per filled slot across all award items, so the props, RMB, money and
        // experience of every item land in consecutive slots.
        foreach (IGameEventParam item in gEvent.awardRequest.item)
        {
            AwardItemInfo ai = item as AwardItemInfo;
            if (ai.pId != null)
            {
            	for(int i=0;i<ai.pId.Length;i++)
                {
                    PropItem prop = PropItemHelper.GetGamePropItem(ai.pId[i]);
                    // Role cards take no slot here and do not advance Idx.
                    if (prop.itemClass == GameValueDefine.PROP_CLASS_TYPE.ROLE_CARD)
                        continue;
                    awardImg[Idx].mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
                    awardName[Idx].text = prop.propName;
                    // A count of one hides the number label instead of showing 1.
                    if (ai.pCnt[i] > 1)
                        awardNumber[Idx++].text = ai.pCnt[i].ToString();//数目
                    else
                        awardNumber[Idx++].enabled = false;//数目
                }
            }
            if (ai.rmb > 0)
            {
                awardImg[Idx].mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_RMB") as Texture2D;
                awardName[Idx].text = GameTip.GetTip("MONEY_COIN_RMB");
                awardNumber[Idx++].text = ai.rmb.ToString();
            }
            if (ai.mny > 0)
            {
                awardImg[Idx].mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_money") as Texture2D;
                awardName[Idx].text = GameTip.GetTip("MONEY_MONEY");
                awardNumber[Idx++].text = ai.mny.ToString();
            }
            if (ai.exp > 0)
            {
                awardImg[Idx].mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_exp") as Texture2D;
                awardName[Idx].text = GameTip.GetTip("EXP");
                awardNumber[Idx++].text = ai.exp.ToString();
            }
        }
        

        // Slots from Idx on are hidden through their parent object; e.g. 3 awards in 5 slots hide
        // slots 3 and 4, plus their claimed flags when flags exist.
        for (int i = Idx; i < awardImg.Length; i++)
        {
            awardImg[i].cachedTransform.parent.gameObject.SetActive(false);
            if (awardGetItFlag.Length > 0)
                awardGetItFlag[i].SetActive(false);
        }

        SetData(gEvent);
    }
    //领取
    public void OnGetAwardClick(GameObject obj)
    {
        getItBtn.SetActive(false);
        EventsAction.SendGetEventAward(eventId);
    }

    public void OnOrderClick(GameObject obj)
    {
        TabBar.changeDefaultContent = typeof(ShopPayPanel);
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SHOP_PANEL, null, true, true);//跳转到商城;
    }

    /// <summary>
    /// Counts down from waitTime seconds, decrementing before each display, so 3725 first shows
    /// 01:02:04 (3724 s gives 4 s, 62 min, 1 h).
    /// </summary>
    public IEnumerator CalcTime(int waitTime)
    {
        if (timeNode)
            timeNode.SetActive(true);
        while (true)
        {
            waitTime--;
            int sec = waitTime % 60;
            int min = waitTime / 60;
            int hour = min / 60;
            time.text = hour.ToString("D2") + ":" + (min % 60).ToString("D2") + ":" + sec.ToString("D2");
            // At zero the claimed flags are cleared, but only if the last one is showing, and the
            // claim button is enabled.
            if (sec == 0 && min == 0 && hour == 0)
            {
                if (awardGetItFlag.Length > 0 && awardGetItFlag[awardGetItFlag.Length - 1].gameObject.activeSelf)
                {
                    for (int i = 0; i < awardGetItFlag.Length; i++)
                    {
                        awardGetItFlag[i].gameObject.SetActive(false);
                    }
                }
                getItBtn.SetActive(true);
                yield break;
            }
            // One tick per real second.
            yield return new WaitForSeconds(1);
        }
    }

    public void SetData(GameEvent_new gEvent)
    {
        // Without a record for this event there is nothing to claim, so the button and timer are
        // hidden.
        if (!UserEventData.userEvents.ContainsKey(gEvent.id))
        {
            getItBtn.SetActive(false);
            if (timeNode)
                timeNode.SetActive(false);
            return;
        }
        UserEventData data = UserEventData.userEvents[gEvent.id];
        //在线时长
        if (data.actionType == GameEnum.GameEventActionType.Time)
        {
            int idx = data.getGetIdx();
            // Remaining seconds are the duration from GetTime(-1) minus the time elapsed since
            // startTime; e.g. 600 with 250 elapsed leaves 350.
            int waitTime = (int)(data.GetTime(-1) - (StringUtil.CurrentTime(StringUtil.DateDefine.Second) - data.startTime));
            for (int i = 0; i < awardGetItFlag.Length; i++)
            {
                // Flags show for every slot when idx is -1, otherwise only for the first idx
                // slots.
                awardGetItFlag[i].gameObject.SetActive(idx == -1 || i < idx);
            }
            if (waitTime > 0)
            {
                getItBtn.SetActive(false);
                StartCoroutine(CalcTime(waitTime));
            }
            else
            {
                if (timeNode)
                    timeNode.SetActive(true);
                time.text = "00:00:00";
                getItBtn.SetActive(true);
            }
        }
        else if (data.actionType == GameEnum.GameEventActionType.Once)
        {
            // For one-time events the button follows hasOnceData; first-payment events also show
            // all flags when it returns false.
            if (data.hasOnceData())
            {
                getItBtn.SetActive(true);
            }
            else
            {
                getItBtn.SetActive(false);
                if (eventType == GameEnum.GameEventType.EVENTTYPE_PAYFIRST)
                {
                    for (int i = 0; i < awardGetItFlag.Length; i++)
                    {
                        awardGetItFlag[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Bound to FLUSH_EVENT_DATA; ignores flushes for other event ids or events without awards, and
    /// refreshes only the claim state, not the award slots.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_EVENT_DATA)]
    void FlushData(int eventId)
    {
        if (!GameEvent_new.gameEventMap.ContainsKey(eventType))
            return;

        GameEvent_new gEvent = GameEvent_new.gameEventMap[eventType];

        if (gEvent.awardRequest.item == null || gEvent.id != eventId)
            return;

        SetData(gEvent);
    }
}
