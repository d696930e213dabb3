using UnityEngine;

/// <summary>
/// 时间处理工具
/// </summary>
public class TimeFormat : MonoBehaviour
{
    /// <summary>
    /// 秒数转换为时间格式H:m：s
    /// </summary>
    /// <param name="newTime"></param>
    /// <returns></returns>
    public static string TimeDisplay(int newTime)
    {
        // Hours do not wrap at 24: 90061 gives "25:01:01". Negative input puts minus signs in each
        // part.
        return (newTime / 3600).ToString().PadLeft(2, '0') + ":" + (newTime % 3600 / 60).ToString().PadLeft(2, '0') + ":" + (newTime % 60).ToString().PadLeft(2, '0');
    }


}
