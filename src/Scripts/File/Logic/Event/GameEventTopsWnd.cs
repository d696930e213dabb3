/*
 * Ranking window for one event. InitGameEventTops stores the event, requests the first page of
 * pageNum entries, and fills the player's own rank, ranking value and award button from the
 * event's Event_UserTop data. The reply arrives through FlushEventTops, which ignores other event
 * ids and lays the rows out in the grid: it reuses existing rows, creates more from the prefab and
 * hides the rest. InitGameEventTops must run first, because the flush handler and the award info
 * button both read the stored event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using JALMENO.RPC;

public class GameEventTopsWnd : AbsNode
{
    public GameObject eventTopPrefab;
    public UIGrid eventTopsGrid;
    public EventPopUpTipWnd popUpTipWnd;
    public GameObject eventAwardInfoBtn; 
    public GameObject eventAwardBtn;
    
    public int pageNum = 100;
    public UILabel myTop;
    public UILabel orderData;
    private GameEvent gameEvent;

    public override void OnAwake()
    {
        UIEventListener.Get(eventAwardInfoBtn).onClick += OnEventAwardInfoClick;
    }

    public override void OnEnableIt()
    {
        
    }

    public override void OnDisableIt()
    {

    }

    public override Enum GetTargetMark()
    {
        return null;
    }

    private void OnEventAwardInfoClick(GameObject go)
    {
        popUpTipWnd.SetTips(gameEvent.awardDesc);
    }
    
    public void InitGameEventTops(GameEvent gameEvent)
    {
        this.gameEvent = gameEvent;
        EventsAction.SendGetEventTops(gameEvent.id, 0, pageNum);
        // The event data must be an Event_UserTop. A rank of 0 or below shows "-", and a null
        // ranking value shows "0".
        this.myTop.text = ((Event_UserTop)gameEvent.GetEventData()).myTop <= 0 ? "-" : ((Event_UserTop)gameEvent.GetEventData()).myTop.ToString();
        this.orderData.text = ((Event_UserTop)gameEvent.GetEventData()).orderData == null ? "0" : ((Event_UserTop)gameEvent.GetEventData()).orderData;
        eventAwardBtn.SetActive(false);
        // The claim button shows only when an award is due and the local time lies strictly inside
        // the award window.
        if (((Event_UserTop)gameEvent.GetEventData()).isGetAward && DateTime.Now > gameEvent.awardStartTime && DateTime.Now < gameEvent.awardEndTime)
        {
            eventAwardBtn.SetActive(true);
        }
    }
    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_EVENT_TOPS)]
    void FlushEventTops(int eventId, int page, int num, string tops)
    {
        if (gameEvent.id != eventId)
        {
            return;
        }
        InitEventTops(page, num, tops);
    }

    /// <summary>
    /// 排行榜
    /// </summary>
    /// <param name="page"></param>
    /// <param name="num"></param>
    /// <param name="tops"></param>
    private void InitEventTops(int page, int num, string tops)
    {
        // Existing rows are reused in sorted order. index counts reused rows and lastPosition
        // counts every filled row, so once the reused rows run out, each later entry gets a new
        // row.
        List<Transform> trans = eventTopsGrid.GetSortPositionTrans();
        int lastPosition = 0, index = 0;
        // Entries are split by ';' and name from value by ','. An entry without a comma throws on
        // info[1] and ends the loop, so "a,10;b,7;" fills two rows, since the last piece is empty.
        string[] topsS = tops.Split(';');
        for (int i = 0; i < topsS.Length; ++i)
        {
            // 捕获异常的安全性，应对意外出现的错误
            try
            {
                string[] info = topsS[i].Split(',');
                string userName = info[0];
                string orderData = info[1];
                if (index + 1 > trans.Count)
                {
                    GameObject go = Instantiate(eventTopPrefab) as GameObject;
                    go.transform.parent = eventTopsGrid.transform; // 绑定父节点
                    go.transform.localScale = Vector3.one; // 恢复合适的缩放大小
                    eventTopsGrid.RepositionCoordinate(go.transform, false);
                    try
                    {

                        // Rank is page * num + i + 1; for example, page 1 with 100 per page at i 4
                        // gives 105. Even entries get the background.
                        go.GetComponent<EventTopWnd>().InitEventTopInfo(this, page * num + i + 1, userName, orderData, i % 2 == 0);
                    }
                    catch
                    {
                        Debug.Log("the prefab don't have SocialFriendWnd component!");
                    }
                }
                else
                {
                    EventTopWnd topWnd = trans[index].GetComponent<EventTopWnd>();
                    topWnd.InitEventTopInfo(this, page * num + i + 1, userName, orderData, i % 2 == 0);
                    ++index;
                    if (!topWnd.gameObject.activeSelf)
                    {
                        topWnd.gameObject.SetActive(true);
                    }
                }
                ++lastPosition;
            }
            catch
            {
                break;
            }
        }

        // Leftover reused rows are hidden; for example, 30 old rows and 12 entries hide rows 12 to
        // 29.
        for (int i = lastPosition; i < trans.Count; i++)
        {
            trans[i].gameObject.SetActive(false);
        }
        eventTopsGrid.ResetScroll();
    }
}
