/// <summary>
/// 游戏活动
/// </summary>
using UnityEngine;
using JALMENO.RPC;
using System;
using System.Collections.Generic;

public class GameEventsWnd : AbsNode
{
    /// <summary>
    /// Static, so the last selected event id survives across instances of this window and is
    /// reselected by ResetScroll.
    /// </summary>
    private static int oldEvent = 0;

	public GameObject eventInfoPrefab;
    public GameObject bulletinPrefab;

    public UIDraggablePanel eventPannel ;
    public UICenterOnChild center;
    public UIGrid eventInfoGrid ;
    public UIGrid sysInfoGrid;  //网站公告
    public EventPopUpTipWnd popUpTip;   // tip部分
    public EventInfoWnd eventInfoWnd;   //右边信息部分
    /// <summary>
    /// The currently highlighted button, deselected when another one is clicked.
    /// </summary>
    private GameEventButton selectedButton;

    public override void OnAwake()
    {
        // Event descriptions are requested from the server with -1 when not yet loaded; otherwise
        // the list is built right away from the cached events.
        if (!GameEvent.descInited)
        {
            EventsAction.SendGetEventDesc(-1);
        }
        else
        {
            FlushEventData();
        }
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

    /// <summary>
    /// Bound to FLUSH_EVENT_DATA; does nothing while no events are cached.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_EVENT_DATA)]
    void FlushEventData()
    {
        if (GameEvent.gameEvents == null || GameEvent.gameEvents.Count <= 0)
            return;
        InitEventDatas(GameEvent.gameEvents);
    }

    // 公告
    public void InitBulletinInfos(List<PopupMsg> bulletins)
    {
        if (bulletins == null || bulletins.Count <= 0)
            return;
        // Existing grid children are reused in sort order before any new prefab is created.
        List<Transform> trans = sysInfoGrid.GetSortPositionTrans();// 已经有的info
        int eventIdx = 0;
        int instIdx = 0;
        for (int i = 0; i < bulletins.Count; i++)
        {
            try
            {
                PopupMsg bulletin = bulletins[i];
                // Once the existing children run out, every further bulletin gets a new instance,
                // since instIdx does not advance on this branch.
                if (instIdx + 1 > trans.Count)  //预设不够，初始化一个
                {
                    GameObject go = Instantiate(bulletinPrefab) as GameObject;
                    go.transform.parent = sysInfoGrid.transform;
                    go.transform.localScale = Vector3.one;
                    sysInfoGrid.RepositionCoordinate(go.transform, false);
                    try //设置bulletinInfo
                    {
                        // startTime is seconds since the Unix epoch, converted to local time; the
                        // last argument alternates between even and odd rows.
                        go.GetComponent<GameBulletinInfo>().SetBulletinInfo(new DateTime(1970, 1, 1).AddSeconds(bulletin.startTime).ToLocalTime(), bulletin.title, i % 2 == 0);
                    }
                    catch
                    { Debug.Log("the prefab don't have SocialFriendWnd component!"); }
                }
                else
                {
                    GameBulletinInfo info = trans[instIdx].GetComponent<GameBulletinInfo>();
                    info.SetBulletinInfo(new DateTime(1970, 1, 1).AddSeconds(bulletin.startTime).ToLocalTime(), bulletin.title, i % 2 == 0);
                    instIdx++;
                    if (!info.gameObject.activeSelf)
                        info.gameObject.SetActive(true);
                }

                eventIdx++;
            }
            catch
            {
                // Any failure stops the loop, so later bulletins are not shown and eventIdx stays
                // at the count handled so far.
                break;
            }
        }

        //已经取消的
        for (int i = eventIdx; i < trans.Count; i++)
        {
            // Reused children past the handled count are hidden; e.g. 5 children and 3 bulletins
            // hide children 3 and 4.
            trans[i].gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Uses the same reuse, create and hide pattern as InitBulletinInfos for event buttons, then
	/// schedules a scroll reset.
	/// </summary>
	public void InitEventDatas(List<GameEvent> gameEvents)
	{
        List<Transform> trans = eventInfoGrid.GetSortPositionTrans();// 已经有的info
        int eventIdx = 0;
        int instIdx = 0;
		for(int i=0; i< gameEvents.Count; i++)
		{
            try
            {
                GameEvent gameEvent = gameEvents[i];
                if (instIdx + 1 > trans.Count)  //预设不够，初始化一个
                {
                    GameObject go = Instantiate(eventInfoPrefab) as GameObject;
                    go.transform.parent = eventInfoGrid.transform;
                    go.transform.localScale = Vector3.one;
                    eventInfoGrid.RepositionCoordinate(go.transform, false);
                    // A prefab without a GameEventButton is still added to the grid but left
                    // uninitialized.
                    try //设置GameEventButton
                    { go.GetComponent<GameEventButton>().InitEventInfo(this, gameEvent); }
                    catch { }
                }
                else
                {
                    GameEventButton button = trans[instIdx].GetComponent<GameEventButton>();
                    button.InitEventInfo(this, gameEvent);
                    instIdx++;
                    if (!button.gameObject.activeSelf)
                        button.gameObject.SetActive(true);
                }

                eventIdx++;
            }
            catch
            {
                break;
            }
		}

        //已经取消的
        for (int i = eventIdx; i < trans.Count; i++)
        {
            trans[i].gameObject.SetActive(false);
        }

        // ResetScroll runs 0.1 s later rather than inside this call.
        Invoke("ResetScroll", 0.1f);
        
	}

    /// <summary>
    /// Resets the grid scroll and recenters when a UICenterOnChild is set. It then selects the
    /// button whose event id matches oldEvent, falling back to the first child.
    /// </summary>
    void ResetScroll()
    {
        eventInfoGrid.ResetScroll();
        if (center)
            center.Recenter();

        List<Transform> trans = eventInfoGrid.GetSortPositionTrans();// 已经有的info
        if (trans != null && trans.Count > 0)
        {
            foreach (Transform tran in trans)
            {
                try
                {
                    // A child without a GameEventButton is logged and skipped.
                    if (tran.GetComponent<GameEventButton>().gameEvent.id == oldEvent)
                    {
                        OnClickEventButton(tran.GetComponent<GameEventButton>());
                        return;
                    }
                }
                catch (Exception)
                {
                    Debug.Log("has no GameEventButton Component!");
                }
            }
            OnClickEventButton(trans[0].GetComponent<GameEventButton>());


        }
    }

    public void ShowEventDesc(string desc)
    {
        popUpTip.SetTips(desc);
    }

    /// <summary>
    /// Moves the highlight to button; oldEvent and the detail panel are updated only when
    /// eventInfoWnd is assigned.
    /// </summary>
    public void OnClickEventButton(GameEventButton button)
    {
        if (selectedButton)
            selectedButton.SetSelected(false);
        selectedButton = button;
        selectedButton.SetSelected(true);

        if (eventInfoWnd)
        {
            oldEvent = selectedButton.gameEvent.id;
            eventInfoWnd.InitEventInfo(this, selectedButton.gameEvent);
        }
    }
}
