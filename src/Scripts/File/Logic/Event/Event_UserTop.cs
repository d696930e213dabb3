/*
 * Player ranking data parsed from a comma-separated string holding rank, ranking value and award
 * flag. Each field falls back to its own default when it is missing or bad.
 */
using System;

// 玩家排行榜
public class Event_UserTop : EventBase
{
    public int myTop
    {
        get;
        set;
    }
    public string orderData
    {
        get;
        set;
    }
    public bool isGetAward
    {
        get;
        set;
    }
    public override bool InitEventParam(GameEvent gameEvent, string paramInfos)
    {
        // Each field is read in its own try block. "3,1500,1" gives rank 3, value "1500" and award
        // true, while "7" gives rank 7, value "-" and award false.
        string[] infos = paramInfos.Split(',');
        if(infos == null || infos.Length <= 0)
        {
            myTop = -1;
            orderData = "-";
            isGetAward = false;
            return true;
        }
        try
        {
            this.myTop = int.Parse(infos[0]);
        }
        catch(Exception)
        {
            myTop = -1;
        }
        try
        {
            this.orderData = string.IsNullOrEmpty(infos[1]) ? "-" : infos[1];
        }
        catch(Exception)
        {
            this.orderData = "-";
        }
        try
        {
            // Any non-empty third field, whatever its content, marks the award as available.
            this.isGetAward = string.IsNullOrEmpty(infos[2]) ? false : true;
        }
        catch (Exception)
        {
            this.isGetAward = false;
        }

        this.gameEvent = gameEvent;
        return true;
    }
}
