/*
 * Holds two message stores behind static calls on one shared instance: a synchronized FIFO queue
 * of user tips and a list of scheduled system messages. Producers call SetMsg, and a polling
 * display calls GetMsg. GetMsg dequeues user tips one at a time. For system messages it picks the
 * first entry that has started, is not mid-display, has waited its showTime and matches the user's
 * VIP flag. firstMsg holds the tip now on screen so it is not queued again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using StoneAge;

/// <summary>
/// 弹出标题使用静态类
/// </summary>
public class PopupTipInfoMsg
{
    private static Action<PopupMsg> uf;
    /// <summary>
    /// 用户消息队列
    /// </summary>
    private Queue userPopupTipQueue = Queue.Synchronized(new Queue());
    /// <summary>
    /// 系统消息队列
    /// </summary>
    private List<PopupMsg> systemPopupTipQueue = new List<PopupMsg>();
    private static PopupTipInfoMsg popupMsg = new PopupTipInfoMsg();
    private string firstMsg = string.Empty;

    /// <summary>
    /// 提供一般消息的使用
    /// </summary>
    /// <param name="msg">需要显示的消息</param>
    public static void SetMsg(string msg, float showTime = 0)
    {
		// Drops a text equal to the one showing or to any still queued, so this overload never
		// adds a second pending copy.
		if(popupMsg.firstMsg == msg)
			return;
		
		foreach(PopupMsg p in popupMsg.userPopupTipQueue)
		{
			if(p.data == msg)
				return;
		}

		popupMsg.userPopupTipQueue.Enqueue(new PopupMsg() { data = msg, showTime = showTime });
    }

    public static void SetMsg(string msg, int count, float showTime = 0)
    {
        // The count is appended after a space, e.g. ("Gold", 5) queues "Gold 5".
        SetMsg(msg + " " + count, showTime);
    }

    public static void SetMsg(string msg, string replaceFormat, string replaceStr, int count, float showTime = 0)
    {
        SetMsg(msg + " " + count, replaceFormat, replaceStr, showTime);
    }

    /// <summary>
    /// 一般消息使用，删除文本中动态数值，最多支持三个随机数值
    /// eg：1234$各种 替换为 0114各种
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="replaceFormat"></param>
    /// <param name="replaceStr"></param>
    public static void SetMsg(string msg, string replaceFormat, string replaceStr, float showTime = 0)
    {
        // Enqueues without the duplicate check; the replaceFormat placeholders are substituted
        // with the replaceStr entries when the tip is displayed.
        popupMsg.userPopupTipQueue.Enqueue(new PopupMsg() { data = msg, replaceFormat = replaceFormat, replaceStr = replaceStr, showTime = showTime });
    }

    /// <summary>
    /// 发送系统消息，提供PopupMsg信息设置
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="infoLvl">不写即为系统消息（传入是为了没有再区分保证扩展性使用）</param>
    public static void SetMsg(PopupMsg msg, PopupTipInfoPopup.INFO_LVL infoLvl = PopupTipInfoPopup.INFO_LVL.SYSTEM)
    {
        // Only the SYSTEM level is stored; any other level is ignored.
        if (infoLvl == PopupTipInfoPopup.INFO_LVL.SYSTEM)
        {
            popupMsg.systemPopupTipQueue.Add(msg);
        }
    }

    /// <summary>
    /// 用户异常时间控制使用（GUIWAR调用）
    /// </summary>
    /// <param name="infoLvl"></param>
    /// <returns></returns>
    public static PopupMsg GetMsg(LobbyUserInfo user, PopupTipInfoPopup.INFO_LVL infoLvl = PopupTipInfoPopup.INFO_LVL.USER)
    {
        if (infoLvl == PopupTipInfoPopup.INFO_LVL.SYSTEM)
        {
            if (popupMsg.systemPopupTipQueue.Count == 0)
                return null;
            // vipShow -1 shows to everyone, 1 only to users with vipLvl above 0, and 0 only to
            // users at vipLvl 0. isCanShowSystemInfo runs before the VIP test and, when it passes,
            // stamps beforeShowTime and sets stopTime on that message.
            PopupMsg node = popupMsg.systemPopupTipQueue.Find(new Predicate<PopupMsg>(r => r.isStart && r.isCanShowSystemInfo && ((r.vipShow != -1) && (user.vipLvl > 0 && r.vipShow == 1 || user.vipLvl == 0 && r.vipShow == 0) || r.vipShow == -1)));        //判断时间已过且可以显示

            // An expired message is removed from the list but still returned, so it plays one
            // final time.
            if (node != null && node.isOver)  //移除已过时间
            {
                popupMsg.systemPopupTipQueue.Remove(node);
            }
            return node;
        }
        else if (infoLvl == PopupTipInfoPopup.INFO_LVL.USER)
        {
            // Returns null on an empty queue instead of letting Dequeue throw.
            return popupMsg.userPopupTipQueue.Count == 0 ? null : popupMsg.userPopupTipQueue.Dequeue() as PopupMsg;
        }

        return null;
    }

    public static PopupMsg GetSystemMsg(int msgId)
    {
        return popupMsg.systemPopupTipQueue.Find(new Predicate<PopupMsg>(r => r.msgId == msgId));
    }

    public static List<PopupMsg> GetSystemMsg(LobbyUserInfo user)
    {
        // Uses the same start and VIP filter as GetMsg but skips isCanShowSystemInfo, so stopTime
        // and beforeShowTime stay unchanged.
        return popupMsg.systemPopupTipQueue.FindAll(new Predicate<PopupMsg>(r => r.isStart && ((r.vipShow != -1) && (user.vipLvl > 0 && r.vipShow == 1 || user.vipLvl == 0 && r.vipShow == 0) || r.vipShow == -1)));        //判断时间已过且可以显示
    }

    /// <summary>
    /// 清理所有消息队列，包括用户异常与系统异常时间
    /// </summary>
    /// <param name="infoLvl"></param>
    public static void Clear(PopupTipInfoPopup.INFO_LVL infoLvl = PopupTipInfoPopup.INFO_LVL.USER)
    {
        // User tips are always discarded; system messages are rearmed only when the level is USER,
        // which is also the default.
        popupMsg.userPopupTipQueue.Clear();   //清除所有用户信息，断线或替换界面时使用
        if (infoLvl == PopupTipInfoPopup.INFO_LVL.USER)
        {
            ResetSystemInfoStopTime();
        }
    }
    /// <summary>
    /// 重设系统消息队列时长，断线或需要重置系统消息时长时使用
    /// </summary>
    public static void ResetSystemInfoStopTime()
    {
        popupMsg.systemPopupTipQueue.ForEach(r =>
        {
            // Only messages marked as playing are reset, which also restarts their wait from now.
            if (r.stopTime)
            {
                r.SetStopTime(false);         //清除当前界面所有系统消息播放时长
            }
        });
    }

    public static void SetFilterMsg(string msg)
    {
        popupMsg.firstMsg = msg;
    }
}

/// <summary>
/// 消息通用组件类（用于发送系统消息及战斗消息）
/// </summary>
public class PopupMsg
{
    public int msgId;
    public long startTime;
    public long endTime;
    public long beforeShowTime;
    /// <summary>
    /// 系统消息播放时间
    /// </summary>
    private float _showTime { get; set; }
    public float showTime
    {
        get
        {
            return _showTime;
        }
        set
        {
            // Setting zero or less stores 1.5 seconds.
            _showTime = value <= 0 ? 1.5f : value;
        }
    }
    /// <summary>
    /// 消息文本
    /// </summary>
    private string _data { get; set; }
    public string data { get; set; }
    /// <summary>
    /// 标题，默认不供系统消息使用
    /// </summary>
    public string title = string.Empty;
    /// <summary>
    /// 不写即为系统消息
    /// </summary>
    /// <param name="user">显示指定类型用户才显示此条系统内容</param>
    public int vipShow = -1;                    //不判断则为不作判断，-1/0/1
    public string replaceFormat { get; set; }
    public string replaceStr { get; set; }
    /// <summary>
    /// True while the message is being displayed; it blocks isCanShowSystemInfo until
    /// SetStopTime(false) is called.
    /// </summary>
    internal bool stopTime;

    public PopupMsg()
    {
        _isStart = false;
        replaceFormat = replaceStr = string.Empty;
    }

    public bool _isStart { get; set; }
    public bool isStart
    {
        get
        {
            if (_isStart)
                return _isStart;
            // Once the start time is reached, the true result is cached and later reads skip the
            // clock.
            _isStart = StringUtil.CurrentTime(StringUtil.DateDefine.Second) - startTime >= 0;
            return _isStart;
        }
    }

    public bool isOver
    {
        get
        {
            return StringUtil.CurrentTime(StringUtil.DateDefine.Second) - endTime >= 0;
        }
    }

    public bool isCanShowSystemInfo
    {
        get
        {
            if (stopTime)
                return false;
            long beforeEnd = StringUtil.CurrentTime(StringUtil.DateDefine.Second);
            // A message never shown (beforeShowTime 0) passes at once. Otherwise showTime seconds
            // must have passed; e.g. shown at 100 with showTime 1.5, it passes again from 102,
            // because the times are whole seconds.
            if (beforeShowTime == 0 || beforeEnd - beforeShowTime >= showTime)
            {
                beforeShowTime = beforeEnd;
                stopTime = true;
                return true;
            }
            else
                return false;
        }
    }

    public void SetStopTime(bool stop)
    {
        stopTime = stop;
        if (!stop)
        { //正在播放时清空计时时间
            // Restamping the time makes the next showing wait a full showTime after this one
            // finished.
            beforeShowTime = StringUtil.CurrentTime(StringUtil.DateDefine.Second);
        }
    }
}
