/*
 * Static helpers that turn comma-delimited text into numbers, vectors, rectangles and arrays, and
 * back again. The indexed overloads read one field of an already split array and fall back to
 * zero, empty or a caller default when the index is past the end. The single-string parsers
 * swallow parse failures and return zero. Vector and Rect text uses the same comma layout the
 * ToString overloads write, so a value written by ToString(Vector3) reads back through ToVector3.
 */
using System;
using UnityEngine;
using StoneAge;

/// <summary>
/// String转换工具
/// </summary>
class StringTool
{
    /// <summary>
    /// 把数组转换为float
    /// </summary>
    /// <param name="arr"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static float ToFloat(string[] arr, uint index)
    {
        // The uint index is compared against Length, so a negative index cannot reach the array,
        // and an index past the end yields 0 instead of throwing.
        return arr.Length > index ? ToFloat(arr[index]) : 0;
    }
    public static float ToFloat(string[] arr, uint index, float default_value )
    {
        return arr.Length > index ? ToFloat(arr[index]) : default_value;
    }
    public static int ToInt(string[] arr, uint index )
    {
        return arr.Length > index ? ToInt(arr[index]) : 0;
    }
    public static int ToInt(string[] arr, uint index, int default_value)
    {
        return arr.Length > index ? ToInt(arr[index]) : default_value;
    }

    public static bool IsNumber(string[] arr, uint index)
    {
        double result;
        // Returns true only when the field exists and parses as a double, so an empty string or a
        // missing field gives false.
        if (arr.Length > index && double.TryParse(arr[index], out result))
        {
            return true;
        }
        return false;
    }

    public static uint ToUInt(string[] arr, uint index)
    {
        return arr.Length > index ? ToUInt(arr[index]) : 0;
    }
    public static uint ToUInt(string[] arr, uint index, uint default_value)
    {
        return arr.Length > index ? ToUInt(arr[index]) : default_value;
    }
    public static bool ToBool(string[] arr, uint index )
    {
        // A nonzero integer means true, so "1" and "-3" give true, while "true" fails the int
        // parse, becomes 0 and gives false.
        return arr.Length > index ? ToInt(arr[index]) != 0 : false;
    }
    public static bool ToBool(string[] arr, uint index, bool default_value)
    {
        return arr.Length > index ? ToInt(arr[index]) != 0 : default_value;
    }
    public static string ToString(string[] arr, uint index )
    {
        return arr.Length > index ? arr[index] : string.Empty;
    }

    public static string ToString(Vector2 pos)
    {
        return string.Format("{0},{1}",pos.x,pos.y);
    }

    public static Vector2 ToVector2(string text)
    {
        string[] strs = text.Split(new char[] { ',' });
        // The first field is read directly, while missing later fields default to 0, so "3" gives
        // (3,0) and "" gives (0,0).
        return new Vector2(ToFloat(strs[0]), ToFloat(strs, 1));
    }
    public static string ToString(Vector3 pos)
    {
        return string.Format("{0},{1},{2}",pos.x,pos.y,pos.z);
    }
    public static Vector3 ToVector3(string text)
    {
        string[] strs = text.Split(new char[] { ',' });
        return new Vector3(ToFloat(strs[0]), ToFloat(strs, 1), ToFloat(strs, 2));
    }

    public static string ToString(Rect rt)
    {
        return string.Format("{0},{1},{2},{3}",rt.xMin,rt.yMin,rt.width,rt.height);
    }

    public static Rect ToRect(string text)
    {
        string[] strs = text.Split(new char[] { ',' });
        return new Rect(ToFloat(strs[0]), ToFloat(strs,1), ToFloat(strs, 2), ToFloat(strs, 3));
    }
    public static float ToFloat(string text )
    {
        // Empty text returns 0 early; otherwise a failed TryParse leaves result at 0, so "abc"
        // also yields 0.
        if (text.Length == 0)
        {
            return 0;
        }
        double result;
        double.TryParse(text, out result);
        return (float)result;
    }
    public static double ToDouble(string text)
    {
        double result;
        double.TryParse(text, out result);
        return result;
    }
    public static double ToDouble(string[] arr, uint index)
    {
        return arr.Length > index ? ToDouble(arr[index]) : 0;
    }
    public static double ToDouble(string[] arr, uint index, double default_value)
    {
        return arr.Length > index ? ToDouble(arr[index]) : default_value;
    }
    public static int ToInt(string text )
    {
        int result = 0;
        int.TryParse(text, out result);
        return result;
    }
    public static uint ToUInt(string text)
    {
        uint result = 0;
        uint.TryParse(text, out result);
        return result;
    }
    //字节转字符
    public static string ToString(byte[] inputBytes)
    {
        if(inputBytes == null)
            return string.Empty;
        // Decoding uses Encoding.Default, so the result depends on the platform's default code
        // page and matches ToByte only on the same platform.
        return System.Text.Encoding.Default.GetString(inputBytes);
    }

    //字符转字节
    public static byte[] ToByte(string inputString)
    {
        return System.Text.Encoding.Default.GetBytes(inputString);
    }

    public static uint[] ToArrayUInt(string str)
    {
        string[] strs = str.Split(new char[] { ',' });
        uint[] arrUint = new uint[strs.Length];
        // Each comma-separated field is parsed on its own, so "1,,x,4" becomes {1,0,0,4}.
        for (uint i = 0; i < strs.Length; i++)
            arrUint[i] = StringTool.ToUInt(strs, i);
        return arrUint;
    }

    public static int[] ToArrayInt(string str)
    {
        string[] strs = str.Split(new char[] { ',' });
        int[] arrInt = new int[strs.Length];
        for (uint i = 0; i < strs.Length; i++)
            arrInt[i] = StringTool.ToInt(strs, i);
        return arrInt;
    }
}
