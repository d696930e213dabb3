/*
 * Small string helpers for splitting protocol and table text, parsing integers, reading the
 * current Unix time and checking user input against allowed characters.
 */
using System;
using System.Globalization;

// 字符串工具：协议与配置表的拆分、数字解析，当前时间与输入检查
public static class StringUtil
{
    public enum DateDefine
    {
        Second
    }

    // 协议、配置里作分隔符的字符与界面标记字符，昵称等输入中不允许
    private const string SPECIAL_CHARS = ",;:|~#/\\'\"<>[]&%";

    /// <summary>
    /// 按分隔符拆分；removeEmpty 为 true 时去掉空项。空串得到空数组
    /// </summary>
    public static string[] Split(string str, char separator, bool removeEmpty = false)
    {
        if (string.IsNullOrEmpty(str))
            return new string[0];
        // With None, "a,,b" splits into "a", "" and "b"; with RemoveEmptyEntries it splits into
        // "a" and "b".
        return str.Split(new char[] { separator }, removeEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
    }

    /// <summary>
    /// 逐项转为整数，不是数字的项为 0
    /// </summary>
    public static int[] toInt(string[] strs)
    {
        if (strs == null)
            return new int[0];
        int[] values = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            // TryParse writes 0 on failure, so { "3", "x" } becomes { 3, 0 }.
            int.TryParse(strs[i], out values[i]);
        }
        return values;
    }

    public static string toStrOrEmp(object obj)
    {
        return obj == null ? string.Empty : obj.ToString();
    }

    /// <summary>
    /// [0, max) 的随机整数
    /// </summary>
    public static int randomInt(int max)
    {
        return UnityEngine.Random.Range(0, max);
    }

    /// <summary>
    /// 当前 Unix 时间
    /// </summary>
    public static long CurrentTime(DateDefine define)
    {
        // define is not read; the result is always whole seconds since the Unix epoch.
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 不含分隔符、标记字符与控制字符
    /// </summary>
    public static bool IsNormalPunctuation(string str)
    {
        foreach (char c in str)
        {
            if (char.IsControl(c) || SPECIAL_CHARS.IndexOf(c) >= 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// 账号：只含英文字母、数字与下划线
    /// </summary>
    public static bool IsCorrectPunctuation(string str)
    {
        foreach (char c in str)
        {
            // The 127 bound rejects letters outside ASCII that IsLetterOrDigit would accept, such
            // as Chinese characters.
            if (c > 127 || !(char.IsLetterOrDigit(c) || c == '_'))
                return false;
        }
        return true;
    }

    /// <summary>
    /// 可显示的字符：不含表情（代理对）、私用区、格式与未分配字符
    /// </summary>
    public static bool IsNormalUTF8Char(string str)
    {
        foreach (char c in str)
        {
            UnicodeCategory category = char.GetUnicodeCategory(c);
            // Each half of a character outside the Basic Multilingual Plane, as most emoji are,
            // has category Surrogate, so any such character fails.
            if (category == UnicodeCategory.Surrogate || category == UnicodeCategory.PrivateUse
                || category == UnicodeCategory.Format || category == UnicodeCategory.OtherNotAssigned
                || category == UnicodeCategory.Control)
                return false;
        }
        return true;
    }
}
