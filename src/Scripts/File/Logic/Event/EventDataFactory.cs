/// <summary>
/// 活动数据工厂
/// </summary>
public class EventDataFactory
{
    /// <summary>
    /// Casts the raw type to GameEventType and returns a new data object: pay total, consume total,
    /// one login-award class shared by normal and VIP login, and one ranking class for seven
    /// ranking types.
    /// </summary>
    public static EventBase CreateEventData(int type)
    {
        switch ((GameEnum.GameEventType)type)
        {
            case GameEnum.GameEventType.EVENTTYPE_PAYTOTAL:
                return new Event_PayTotal();
            case GameEnum.GameEventType.EVENTTYPE_CONSUMETOTAL:
                return new Event_ConsumTotal();
            case GameEnum.GameEventType.EVENTTYPE_LOGINAWARD:
            case GameEnum.GameEventType.EVENTTYPE_VIPLOGINAWARD:
                return new Event_LoginAward();
            case GameEnum.GameEventType.EVENTTYPE_CONSUMTOP:
            case GameEnum.GameEventType.EVENTTYPE_PROPUSEDTOP:
            case GameEnum.GameEventType.EVENTTYPE_PAYTOP:
            case GameEnum.GameEventType.EVENTTYPE_ROLELVTOP:
            case GameEnum.GameEventType.EVENTTYPE_KILLERTOP:
            case GameEnum.GameEventType.EVENTTYPE_ASSISTTOP:
            case GameEnum.GameEventType.EVENTTYPE_MVPTOP:
                return new Event_UserTop();
            case GameEnum.GameEventType.EVENTTYPE_HPMPRESUME:
            case GameEnum.GameEventType.EVENTTYPE_BATTLETIME:
            case GameEnum.GameEventType.EVENTTYPE_DROPLIST:
            case GameEnum.GameEventType.EVENTTYPE_BOXDROPLIST:
            case GameEnum.GameEventType.EVENTTYPE_STRONGRATE:
            case GameEnum.GameEventType.EVENTTYPE_BATTLEMONEYEXPPLUS:
            case GameEnum.GameEventType.EVENTTYPE_THEW:
            case GameEnum.GameEventType.EVENTTYPE_ACTIVITY:
            case GameEnum.GameEventType.EVENTTYPE_BATTLEAWARD:
            case GameEnum.GameEventType.EVENTTYPE_PAYONCE:
            case GameEnum.GameEventType.EVENTTYPE_PAYPLUS:
            case GameEnum.GameEventType.EVENTTYPE_SHOPOFF:
            case GameEnum.GameEventType.EVENTTYPE_MONEYTREE:
                // These types get no data object, so GameEvent.SetEventData leaves eventData null
                // for them.
                return null;
            default:
                break;
        }

        // Values missing from the switch, including numbers outside the enum, also return null, so
        // callers must handle null.
        return null;
    }

}
