/// <summary>
/// Login award data: tick comes from the parameter string, and setting tick also sets isReceived,
/// which is false only when tick is 0.
/// </summary>
public class Event_LoginAward : EventBase
{
    int _tick;
    public int tick
    {
        get
        {
            return _tick;
        }
        set
        {
            _tick = value;
            // Any non-zero tick counts as received, including the -1 stored for an empty
            // parameter: "0" gives false, while "5" or an empty string gives true.
            isReceived = _tick == 0 ? false : true;
        }
    }

    public bool isReceived
    {
        get;
        set;
    }

    public Event_LoginAward()
    {

    }
    public Event_LoginAward(GameEvent gameEvent)
    {
        this.gameEvent = gameEvent;
    }
    public override bool InitEventParam(GameEvent gameEvent, string paramInfos)
    {
        this.gameEvent = gameEvent;
        if(string.IsNullOrEmpty(paramInfos))
        {
            tick = -1;
        }
        else
        {
            tick = int.Parse(paramInfos);
        }
        return true;
    }

    /// <summary>
    /// Same parsing as the override but without setting gameEvent, for objects built with the
    /// GameEvent constructor.
    /// </summary>
    public bool InitEventParam(string paramInfos)
    {
        if(string.IsNullOrEmpty(paramInfos))
        {
            tick = -1;
        }
        else
        {
            tick = int.Parse(paramInfos);
        }
        return true;
    }
}
