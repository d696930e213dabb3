/*
 * Table of tip texts keyed by define name and loaded from XML. Lookups fall back to the key itself
 * when no text is found.
 */
using System.Collections.Generic;


/// <summary>
///     游戏提示信息工具类
/// </summary>
public class GameTip
{
    private Dictionary<string, string> tips = new Dictionary<string, string>();
    private static GameTip helper = new GameTip();

    public static void InitTipXml(string defineName,string msg)
    {
        // A repeated define name throws, because Dictionary.Add rejects duplicates.
        helper.tips.Add(defineName, msg);
    }

    public static string GetTip(string defineName)
    {
        if (helper.tips.ContainsKey(defineName))
            return helper.tips[defineName];
        return defineName;
    }

}
