
/// <summary>
/// 资源所在位置 (LoadXmlConfig.resLocation 的取值)
/// </summary>
public static class LoaclPath
{
    public const int Local = 0; //本地 Resources
}
