// 累计充值
public class Event_PayTotal : EventBase
{
    public int payTotal
    {
        get;
        set;
    }

    /// <summary>
    /// A null or empty parameter gives a total of 0; other text must parse as an int. A parse
    /// failure or overflow returns false and keeps the previous payTotal, with gameEvent already
    /// set.
    /// </summary>
    public override bool InitEventParam(GameEvent gameEvent, string paramInfos)
    {
        this.gameEvent = gameEvent;
        try
        {
            if (string.IsNullOrEmpty(paramInfos))
            {
                payTotal = 0;
            }
            else
            {
                payTotal = int.Parse(paramInfos);
            }
        }
        catch
        {
            return false;
        }

        return true;
    }
}
