/// <summary>
/// Ranking event data that stores nothing and returns false for any parameter string.
/// </summary>
public class Event_PayTop : EventBase
{
    public override bool InitEventParam(GameEvent gameEvent, string paramInfos)
    {
        return false;
    }
}
