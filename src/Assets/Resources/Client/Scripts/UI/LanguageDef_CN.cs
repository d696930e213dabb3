/*
 * Chinese texts for LanguageDef. Its Init also sets the static event time labels, which the base
 * Init does not set.
 */
using UnityEngine;

public class LanguageDef_CN : LanguageDef
{
    public override void Init()
    {
        TaskType_MainLine = "主线任务";
        TaskType_SubLine = "支线任务";
        TaskType_DayLine = "日常任务";
        TaskType_MasterLine = "师徒任务";
        TaskType_GuildLine = "公会任务";

        TrapType_Celling = "该陷阱必须摆放在顶面上！";
        TrapType_Ground = "该陷阱必须摆放在地面上！";
        TrapType_Wall = "该陷阱必须摆放在墙面上！";

        Event_StartTime = "开始时间：";//活动开始时间
        Event_EndTime = "结束时间：";//活动结束时间
    }
}
