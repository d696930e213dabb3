/*
 * Holds the UI text for task type and trap placement labels, reached through the static Instance
 * that Awake sets. Awake calls the virtual Init, so a subclass such as LanguageDef_CN supplies its
 * own texts. The event start and end time labels are static, and this base Init leaves them unset.
 */
using UnityEngine;

public class LanguageDef : MonoBehaviour
{

    private static LanguageDef instance;
    /// <summary>
    /// Returns the most recently awakened instance, or null before any Awake has run.
    /// </summary>
    public static LanguageDef Instance()
    {
        return instance;
    }
    void Awake()
    {
        instance = this;
        Init();
    }

    public string TaskType_MainLine { get; set; }
    public string TaskType_SubLine { get; set; }
    public string TaskType_DayLine { get; set; }
    public string TaskType_MasterLine { get; set; }
    public string TaskType_GuildLine { get; set; }

    public string TrapType_Celling{ get; set; }
    public string TrapType_Ground { get; set; }
    public string TrapType_Wall { get; set; }

    public static string Event_StartTime { get; set; }  //活动开始时间
    public static string Event_EndTime { get; set; }    //活动结束时间

    public virtual void Init()
    {
        TaskType_MainLine = "MainLine";
        TaskType_SubLine = "SubLine";
        TaskType_DayLine = "DayLine";
        TaskType_MasterLine = "MasterLine";
        TaskType_GuildLine = "GuildLine";

        TrapType_Celling = "This trap is set for cell";
        TrapType_Ground = "This trap is set for ground";
        TrapType_Wall = "This trap is set for wall";
    }
}
