public class ActivityData
{
    public ActivityData()
    {
        hasFinished = false;
    }
    /// <summary>
    /// 活动ID
    /// </summary>
    public int activityId { get; set; }
    /// <summary>
    /// 获取积分
    /// </summary>
    public int point { get; set; }
    /// <summary>
    /// 无效字段
    /// </summary>
    public string awardDesc { get; set; }
    /// <summary>
    /// 活动需求次数
    /// </summary>
    public int taskCnt { get; set; }
    /// <summary>
    /// 循环参数
    /// </summary>
    public int loop { get; set; }
    /// <summary>
    /// 活动描述
    /// </summary>
    public string desc { get; set; }
    /// <summary>
    /// 领取活动需求点数
    /// </summary>
    public int awardPoint { get; set; }
    /// <summary>
    /// 奖金金币
    /// </summary>
    public int topAwardMoney { get; set; }
    /// <summary>
    /// 奖金钻石
    /// </summary>
    public int topAwardGold { get; set; }
    /// <summary>
    /// 奖金经验
    /// </summary>
    public int topAwardExp { get; set; }
    /// <summary>
    /// 奖金物品
    /// </summary>
    public string topAwardPropIds { get; set; }
    /// <summary>
    /// 奖金物品数量
    /// </summary>
    public string topAwardPropCnt { get; set; }
    /// <summary>
    /// 入口产生道具
    /// </summary>
    public int lotteryDropId { get; set; }
    /// <summary>
    /// 可领取奖金金币
    /// </summary>
    public int lotteryAwardMoney { get; set; }
    /// <summary>
    /// 可领取奖金经验
    /// </summary>
    public int lotteryAwardExp { get; set; }
    /// <summary>
    /// 可领取奖金物品
    /// </summary>
    public int[] lotteryAwardPropId { get; set; }
    /// <summary>
    /// 可领取奖金物品数量
    /// </summary>
    public int[] lotteryAwardPropCnt { get; set; }
    public bool hasFinished { get; set; }
    /// <summary>
    /// Copies everything except activityId, taskCnt and hasFinished, which keep this instance's
    /// values.
    /// </summary>
    public void CopyData(ActivityData data)
    {
        point = data.point;
        awardDesc = data.awardDesc;
        loop = data.loop;
        desc = data.desc;
        awardPoint = data.awardPoint;
        topAwardMoney = data.topAwardMoney;
        topAwardGold = data.topAwardGold;
        topAwardExp = data.topAwardExp;
        topAwardPropIds = data.topAwardPropIds;
        topAwardPropCnt = data.topAwardPropCnt;
        lotteryDropId = data.lotteryDropId;
        lotteryAwardMoney = data.lotteryAwardMoney;
        lotteryAwardExp = data.lotteryAwardExp;
        lotteryAwardPropId = data.lotteryAwardPropId;
        lotteryAwardPropCnt = data.lotteryAwardPropCnt;
    }

    /// <summary>
    /// 获得积分
    /// </summary>
    /// <returns></returns>
    public int GetActivityPoint()
    {
        // The static definition must exist for this activityId, or the next line throws.
        ActivityData act = ActivityDataHelper.GetGameAcvitity(activityId);
        // Gives no points until the activity is finished and the count reaches the required
        // amount.
        if (!hasFinished || taskCnt < act.taskCnt) return 0;
        if (loop > 0)
        {
            // This is point * loop for each whole multiple of the required count. Example: point
            // 5, loop 3, taskCnt 7, required 3 gives 15 * 2 = 30. A required count of 0 throws
            // DivideByZeroException.
            return (point + point * (loop - 1)) * (taskCnt / act.taskCnt);
        }
        else
        {
            // With loop 0 or less, extra repeats earn nothing more.
            return point;
        }
    }
}
