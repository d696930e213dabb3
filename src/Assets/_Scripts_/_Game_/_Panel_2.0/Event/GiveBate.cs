/*
 * Shows a one-time event's rewards and lets the player claim them. Do fills parallel icon, name
 * and count slots from the event's award items, then hides unused slots and every claimed flag.
 * SetData then shows either the first claimed flag or the claim button, based on the player's
 * record. A claim click hides the button and sends the request for the stored eventId, and
 * FlushData refreshes only the claim state when that event's data is flushed.
 */
using UnityEngine;
using System;
using JALMENO.RPC;

public class GiveBate : TabContent
{
    /// <summary>
    /// Parallel arrays filled through one running index, so each needs a slot for every reward
    /// shown.
    /// </summary>
    public UITexture[] awardImg1;
    public UILabel[] awardNumber1;
    public UILabel[] awardName1;
    public GameObject[] awardGetItFlag;
    public GameObject getItBtn;

    public GameEnum.GameEventType eventType;
    public UILabel myCnt;
    private int eventId;

    public override void OnInit()
    {
        UIEventListener.Get(getItBtn).onClick = OnGetAwardClick;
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
        GameEvent_new gEvent = GameEvent_new.gameEventMap[eventType];
        if (gEvent.awardRequest.item == null)
            return;
        eventId = gEvent.id;
        int Idx = 0;
        for (int i = 0; i < gEvent.awardRequest.item.Count; i++)
        {
            AwardItemInfo ai = gEvent.awardRequest.item[i] as AwardItemInfo;
            if (ai.pId != null)
            {
                for (int j = 0; j < ai.pId.Length; j++)
                {
                    PropItem prop = PropItemHelper.GetGamePropItem(ai.pId[j]);
                    // Role cards also get a slot here, using the icon name plus _head_red and
                    // showing no count.
                    if (prop.itemClass == GameValueDefine.PROP_CLASS_TYPE.ROLE_CARD)
                    {
                        awardImg1[Idx].mainTexture = Resources.Load("GUI/Icon/" + prop.iconName + "_head_red") as Texture2D;
                        awardName1[Idx].text = prop.propName;
                        awardNumber1[Idx++].enabled = false;
                    }
                    else
                    {
                        awardImg1[Idx].mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
                        awardName1[Idx].text = prop.propName;
                        // A count of one hides the number label instead of showing 1.
                        if (ai.pCnt[j] > 1)
                            awardNumber1[Idx++].text = ai.pCnt[j].ToString();//数目
                        else
                            awardNumber1[Idx++].enabled = false;//数目
                    }
                    
                }
            }
            if (ai.rmb > 0)//元宝
            {
                awardImg1[Idx].mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_RMB") as Texture2D;
                awardName1[Idx].text = GameTip.GetTip("MONEY_COIN_RMB");
                awardNumber1[Idx++].text = ai.rmb.ToString();
            }
            if (ai.mny > 0)//游戏币
            {
                awardImg1[Idx].mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_money") as Texture2D;
                awardName1[Idx].text = GameTip.GetTip("MONEY_MONEY");
                awardNumber1[Idx++].text = ai.mny.ToString();
            }
            if (ai.exp > 0)//经验
            {
                awardImg1[Idx].mainTexture = Resources.Load("GUI/Icon/Prop/Icon_award_exp") as Texture2D;
                awardName1[Idx].text = GameTip.GetTip("EXP");
                awardNumber1[Idx++].text = ai.exp.ToString();
            }
        }
        // Slots from Idx on are hidden through their parent; e.g. 4 rewards in 6 slots hide slots
        // 4 and 5.
        for (int j = Idx; j < awardImg1.Length; j++)
        {
            awardImg1[j].cachedTransform.parent.gameObject.SetActive(false);
        }
        // All flags start hidden; SetData may then show the first one.
        if (awardGetItFlag.Length > 0)
        {
            foreach (GameObject item in awardGetItFlag)
            {
                item.SetActive(false);
            }
        }
        SetData(gEvent);
    }
    //领取
    public void OnGetAwardClick(GameObject obj)
    {
        getItBtn.SetActive(false);
        EventsAction.SendGetEventAward(eventId);
    }

    public void SetData(GameEvent_new gEvent)
    {
        if (!UserEventData.userEvents.ContainsKey(gEvent.id))
        {
            getItBtn.SetActive(false);
            return;
        }
        // The button starts hidden so that only the record's state can enable it.
        getItBtn.SetActive(false);
        UserEventData data = UserEventData.userEvents[gEvent.id];

        // When hasOnceData is true only the first flag shows and the button stays hidden;
        // otherwise the button is shown.
        if (data.hasOnceData())
        {
            awardGetItFlag[0].SetActive(true);
        }
        else
        {
            getItBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Bound to FLUSH_EVENT_DATA; flushes for other ids or events without awards are ignored.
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
