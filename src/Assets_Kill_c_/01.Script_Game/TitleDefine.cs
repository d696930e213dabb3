/*
 * Maps match scores to title strings through a singleton cache of type, then score bucket, then
 * title. Scores are snapped to 50-point buckets between 1200 and 2450 before lookup, so the data
 * needs a row for each bucket used.
 */
using GameProtocol;
using System;
using System.Collections.Generic;

public class TitleDefine
{
    private static TitleDefine inst = new TitleDefine();

    public enum TitleType
    {
        Match = 1
    }

    public TitleDefine.TitleType type { get; set; }

    public int score { get; set; }

    public string title { get; set; }

    public Dictionary<TitleDefine.TitleType, Dictionary<int, string>> titleCache = new Dictionary<TitleDefine.TitleType, Dictionary<int, string>>();

    public static void InitTitle(int type, int score, string title)
    {
        Dictionary<int, string> scoreTitles = null;
        if (!TitleDefine.inst.titleCache.TryGetValue((TitleDefine.TitleType)type, out scoreTitles))
        {
            scoreTitles = new Dictionary<int, string>();
            TitleDefine.inst.titleCache.Add((TitleDefine.TitleType)type, scoreTitles);
        }
        // A repeated score for the same type throws, because Dictionary.Add rejects duplicates.
        scoreTitles.Add(score, title);
    }

    public static string GetTitle(TitleDefine.TitleType type, int score)
    {
        // Throws KeyNotFoundException if the type or the bucket was never loaded.
        return TitleDefine.inst.titleCache[type][TitleDefine.getPieceScore(score)];
    }

    /// <summary>
    /// Rounds down to a 50-point bucket: 1249 gives 1200, 1250 gives 1250 and 2400 gives 2400.
    /// Scores below 1200 map to 1200, and those above 2400 map to 2450.
    /// </summary>
    private static int getPieceScore(int score)
    {
        if (score < 1200)
        {
            return 1200;
        }

        if (score > 2400)
        {
            return 2450;
        }

        float num = (float)score / 100f;
        int hundreds = (int)num;
        return hundreds * 100 + (int)((Math.Abs(hundreds - num) >= 0.5) ? 50 : 0);
    }
}
