using System;

/// <summary>
/// 活动奖励项 (活动 json 里 awardRequest.item 的一项)
/// </summary>
public interface IGameEventParam
{
}

/// <summary>
/// IGameEventParam has no members, so implementing it only marks this type.
/// </summary>
public class AwardItemInfo : IGameEventParam
{
    public int[] pId { get; set; }   //道具id
    public int[] pCnt { get; set; }  //道具数目
    public int rmb { get; set; }     //元宝
    public int mny { get; set; }     //游戏币
    public int exp { get; set; }     //经验
}
