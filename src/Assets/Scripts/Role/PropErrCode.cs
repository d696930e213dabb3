/// <summary>
/// 战斗道具使用结果, 服务器以 int 发回 (RPC_SyncUsePropRlt)
/// </summary>
public enum PropErrCode
{
    PEC_ok = 0,         //使用成功
    PEC_noProp = 1,     //没有此道具
    PEC_cooling = 2,    //冷却中
}
