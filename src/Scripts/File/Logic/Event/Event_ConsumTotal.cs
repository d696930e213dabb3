// 累计消费
public class Event_ConsumTotal : EventBase
{
    public int consumTotal
    {
        get;
        set;
    }

    /// <summary>
    /// A null or empty parameter means a total of 0; other text must parse as an int. Non-numeric
    /// or overflowing text returns false and leaves consumTotal unchanged, although gameEvent is
    /// already stored.
    /// </summary>
    public override bool InitEventParam(GameEvent gameEvent, string paramInfos)
    {
        this.gameEvent = gameEvent;
        try
        {
            if (string.IsNullOrEmpty(paramInfos))
            {
                consumTotal = 0;
            }
            else
            {
                consumTotal = int.Parse(paramInfos);
            }
        }
        catch
        {
            return false;
        }
        
        return true;
    }
}
