/*
 * Holds data types for achievements, drops and timed game events. GameEvent_new.jsonToObject fills
 * a static list from JSON with LitJson and indexes each event by its type in gameEventMap. Clear
 * empties both so the data can be loaded again. An event's jsonParams string is turned into an
 * AwardRequest, whose write-only req parses a ';'-separated list of either single values or
 * min-max ranges.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.nucleus.igo.client;
using GameProtocol;
using com.nucleus.h1.logic.core.dataloader.impls.parsers.player.showgeventtempl;
using LitJson;

public class AchievementItem
{
    public int id { get; set; }
    public string AchiName { get; set; }
    public string Desc { get; set; }
    public int type { get; set; }
    public string iconName { get; set; }
    public string bgName { get; set; }
}
public class DropInfo
{
    public int DropId { get; set; }
    public int DropCount { get; set; }
    public List<DropItem> dropList = new List<DropItem>();
}
public class AwardRequest
{
    public string req
    {
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // A '-' anywhere selects range mode, so every segment must then be 'min-max'.
            // '1-5;10-20' gives minValue [1,10] and maxValue [5,20], while '3;7' gives value
            // [3,7].
            int idx = value.IndexOf('-');
            if (idx != -1)
            {
                string[] sons = StringUtil.Split(value, ';');
                minValue = new int[sons.Length];
                maxValue = new int[sons.Length];
                for (int i = 0, max = sons.Length; i < max; i++)
                {
                    idx = sons[i].IndexOf('-');
                    minValue[i] = int.Parse(sons[i].Substring(0, idx));
                    maxValue[i] = int.Parse(sons[i].Substring(idx + 1));
                }
            }
            else
            {
                this.value = StringUtil.toInt(StringUtil.Split(value, ';'));
            }
        }
    }
    public int[] value;
    public int[] minValue;
    public int[] maxValue;
    public List<IGameEventParam> item { get; set; }
}

public class GameEventAward
{
    public int type { get; set; }
    public int value { get; set; }
    public int[] itemIds { get; set; }
    public int[] itemCounts { get; set; }
}

public class GameEvent_new
{
    public int id { get; set; }
    public int type { get; set; }
    public string eventname { get; set; }
    public string eventdesc { get; set; }
    public DateTime starttime { get; set; }
    public DateTime endtime { get; set; }
    public DateTime awardstarttime { get; set; }
    public DateTime awardendtime { get; set; }
    public string awarddesc { get; set; }
    public string jsonParams
    {
        set
        {
            awardRequest = JsonMapper.ToObject<AwardRequest>(value);
            value = null;
        }
    }
    public bool hasTop { get; set; }
    public AwardRequest awardRequest { get; set; }

    public static List<GameEvent_new> gameEventList;
    public static Dictionary<GameEnum.GameEventType, GameEvent_new> gameEventMap = new Dictionary<GameEnum.GameEventType, GameEvent_new>();
    public static bool descInited = false;

    public static void jsonToObject(string gameEventDatas)
    {
        // Set before parsing, so it is already true if the JSON fails to parse.
        descInited = true;
        gameEventList = JsonMapper.ToObject<List<GameEvent_new>>(gameEventDatas);
        foreach (GameEvent_new d in gameEventList)
        {
            // Dictionary.Add throws on a repeated type, including one left from an earlier load,
            // so Clear must run before loading again.
            gameEventMap.Add((GameEnum.GameEventType)d.type, d);
        }
    }

    public static void Clear()
    {
        if (gameEventList != null)
        {
            gameEventList.Clear();
        }

        gameEventMap.Clear();
        descInited = false;
    }
}
