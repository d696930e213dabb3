/// <summary>
/// 头像信息
/// </summary>
public class IconInfo
{
    /// <summary>
    /// 类型
    /// </summary>
    public int type { set; get; }

    /// <summary>
    /// Id
    /// </summary>
    public int id { set; get; }

    /// <summary>
    /// 名称
    /// </summary>
    public string name { set; get; }

    /// <summary>
    /// 头像名
    /// </summary>
    public string iconName { set; get; }
}
