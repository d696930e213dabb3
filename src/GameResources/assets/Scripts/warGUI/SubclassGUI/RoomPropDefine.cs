
/// <summary>
/// 房间内道具的定义: 图标表(IconInfo)里的类型
/// </summary>
public static class RoomPropDefine
{
    public static class prop_type
    {
        public const int BUFF = 1;//Buff图标
    }
}
