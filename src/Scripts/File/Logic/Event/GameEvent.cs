/*
 * Holds one event's id, type, texts, event and award time windows, and type-specific parsed data.
 * A static list serves as the registry of known events. SetEventData(string) asks EventDataFactory
 * for the class matching type and lets it parse the parameter string, so type must be set first.
 * SetGameEvent stores events by id, and Clear empties the list and resets both init flags.
 */
using System;
using System.Collections.Generic;


public class GameEvent
{
    public static List<GameEvent> gameEvents = new List<GameEvent>();
    public static bool descInited = false;
    public static bool infoInited = false;

    // 活动id，唯一标识 
    public int id
    {
        get;
        set;
    }
    // 活动类型，做条件判断用的
    public int type
    {
        get;
        set;
    }
    // 活动名称 
    public string name
    {
        get;
        set;
    }
    // 活动描述 
    public string desc
    {
        get;
        set;
    }
    // 活动开始时间
    public DateTime startTime
    {
        get;
        set;
    }
    // 活动结束时间 
    public DateTime endTime
    {
        get;
        set;
    }
    // 活动的排行榜，true：有排行榜
    public bool haveTops
    {
        get;
        set;
    }

    public DateTime awardStartTime
    {
        get;
        set;
    }

    public DateTime awardEndTime
    {
        get;
        set;
    }

    public string awardDesc
    {
        get;
        set;
    }

    public bool isActiveEvent
    {
        get;
        set;
    }

    public EventBase GetEventData()
    {
        return eventData;
    }

    public void SetEventData(EventBase eventData)
    {
        this.eventData = eventData;
    }

    public void SetEventData(string param)
    {
        // Overwrites any earlier data even when the factory returns null for this type, leaving
        // eventData null.
        eventData = EventDataFactory.CreateEventData(this.type);
        if (eventData != null)
        {
            eventData.InitEventParam(this, param);
        }
    }
    EventBase eventData;

    /// <summary>
    /// 依据id获取活动信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static GameEvent GetGameEvent(int id)
    {
        // Returns the first non-null entry with this id, or null if there is none.
        for (int i = 0; i < gameEvents.Count; i++)
        {
            if (gameEvents[i] != null && gameEvents[i].id == id)
            {
                return gameEvents[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 依据类型获取活动信息
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static GameEvent GetGameEventWithType(int type)
    {
        // Returns the first event of this type in list order, so among several events of one type
        // the earliest stored wins.
        foreach (GameEvent e in gameEvents)
        {
            if (e.type == type)
            {
                return e;
            }
        }
        return null;
    }

	public static GameEvent GetGameEventWithType(GameEnum.GameEventType  type)
	{
		return GetGameEventWithType((int)type);
	}

    /// <summary>
    /// 保存活动信息到列表
    /// </summary>
    /// <param name="gameEvent"></param>
    public static void SetGameEvent(GameEvent gameEvent)
    {
        // An event with the same id is removed and the new one appended, so a replaced event moves
        // to the end. The break right after Remove stops the foreach before it touches the changed
        // list.
        foreach (GameEvent e in gameEvents)
        {
            if (e.id == gameEvent.id)
            {
                gameEvents.Remove(e);
                break;
            }
        }
        gameEvents.Add(gameEvent);
    }
    /// <summary>
    /// 清除所有活动信息
    /// </summary>
    public static void Clear()
    {
        gameEvents.Clear();
        descInited = false;
        infoInited = false;
    }
}
