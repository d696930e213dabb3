/// <summary>
/// Plain award record: event id and type, a value, and arrays of item ids and item counts.
/// </summary>
public class EventAward
{
    public int eventId;
    public int eventType;
    public int value;
    public int[] itemIds;
    public int[] itemCounts;
}
