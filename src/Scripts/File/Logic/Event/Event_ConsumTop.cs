/// <summary>
/// Ranking event data that stores nothing and returns true for any parameter string.
/// </summary>
public class Event_ConsumTop : EventBase
{

    public override bool InitEventParam(GameEvent gameEvent, string paramInfos)
    {
        return true;
    }
}
