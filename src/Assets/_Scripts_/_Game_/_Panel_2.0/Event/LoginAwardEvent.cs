/*
 * Marks a login-award event as claimable or claimed, and lets the player claim it by clicking this
 * object. The event of type eventType is looked up on awake and on each FLUSH_EVENT_INFO flush.
 * The isReceived flag in its data drives the sprites and whether the click handler is attached. A
 * positive tick in that data starts a per-second countdown that resets the data and redraws the
 * state when it ends. Clicks are throttled by a getting flag that clears itself five seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALMENO.RPC;
using System;

/// <summary>
///  2.3 七日登入
/// </summary>
public class LoginAwardEvent : AbsNode
{
    public int eventType = 100; // 默认

    public UISprite gift_CanReceive;
    public UISprite gift_highlight_CanReceive;
    public UILabel lable_CanReceive;
    private GameEvent gameEvent;
    private bool getting = false;

    public override void OnAwake()
    {
        gameEvent = GameEvent.GetGameEventWithType(eventType);
        
        if (gameEvent != null)
            ShowLoginAwardState(((Event_LoginAward)gameEvent.GetEventData()).isReceived);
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

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_EVENT_INFO)]
    void FlushLoginAwardInfo()
    {
        if (gameEvent == null)
            gameEvent = GameEvent.GetGameEventWithType(eventType);
        // Flushes for events of another type are ignored.
        if (gameEvent == null || gameEvent.type != eventType)
            return;
        // A failed cast or refresh is logged as a warning instead of being thrown.
        try
        {
            ShowLoginAwardState(((Event_LoginAward)gameEvent.GetEventData()).isReceived);
            ShowGetAwardTick();
        }
        catch
        { Debug.LogWarning("the LoginAwardInfo of gameEvent's data (Event_LoginAward)gameEvent.GetEventData()? check that!");}
    }

    /// <summary>
    /// 显示面板上7日活动奖励状态  可领取or领取过
    /// </summary>
    /// <param name="received"></param>
   public void ShowLoginAwardState(bool received)
    {
        if (received)
        {
            gift_CanReceive.gameObject.SetActive(false);
            gift_highlight_CanReceive.gameObject.SetActive(false);

            // Removing the handler stops further claim clicks once the award is received.
            UIEventListener.Get(gameObject).onClick -= this.OnGetGiftClick;
        }
        else
        {
            gift_CanReceive.gameObject.SetActive(true);
            UIEventListener.Get(gameObject).onClick += this.OnGetGiftClick;
            gift_highlight_CanReceive.gameObject.SetActive(true);
        }
    }

    public void ShowGetAwardTick()
    {
        if (((Event_LoginAward)gameEvent.GetEventData()).tick > 0)
        {
            StartCoroutine(ShowTick(((Event_LoginAward)gameEvent.GetEventData()).tick));//每次间隔多少秒领取
        }
    }

    IEnumerator ShowTick(int tick)
    {
        // Waits tick seconds, then reinitializes the event data with "0" and redraws the state
        // from it.
        if (tick > 0)
        {
            while (tick > 0)
            {
                yield return new WaitForSeconds(1);
                tick -- ;
            }
            ((Event_LoginAward)gameEvent.GetEventData()).InitEventParam("0");
            ShowLoginAwardState(((Event_LoginAward)gameEvent.GetEventData()).isReceived);
        }
    }
    
    public void OnGetGiftClick(GameObject go)
    {
        if (!getting)
        {
            getting = true;
            // getting blocks repeat requests until ResetGetting runs five seconds later, whether
            // or not the server has answered.
            Invoke("ResetGetting", 5);
            EventsAction.SendGetEventAward(1);
        }
    }

    public void ResetGetting()
    {
        getting = false;
    }
}
