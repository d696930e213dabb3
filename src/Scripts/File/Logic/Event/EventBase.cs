/// <summary>
/// Base for type-specific event data: subclasses parse a parameter string, keep the owning
/// GameEvent and report success.
/// </summary>
public abstract class EventBase
{
    protected GameEvent gameEvent;

    public abstract bool InitEventParam(GameEvent gameEvent, string paramInfos);
}
