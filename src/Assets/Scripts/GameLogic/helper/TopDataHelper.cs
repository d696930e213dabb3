/*
 * Caches leaderboard rows for each leaderboard tab and page, plus each tab's page count, in one
 * static instance. SetTopPage turns a total entry count into pages of 100. SetTopData appends rows
 * one at a time to a tab's page, and SetEmptyTop marks a tab as loaded with no rows. GetTopDatas
 * and GetTopDataSize read the cache back.
 */
using System.Collections.Generic;

public class TopDataHelper 
{
    /// <summary>
    /// Keyed by tab, then by page number; each list holds rows in the order SetTopData received
    /// them.
    /// </summary>
    private Dictionary<TopTab.TOP_UI,Dictionary<int, List<TopData>>> topData = new Dictionary<TopTab.TOP_UI, Dictionary<int, List<TopData>>>();
    private Dictionary<TopTab.TOP_UI, int> topPage = new Dictionary<TopTab.TOP_UI, int>();
    private static readonly TopDataHelper inst = new TopDataHelper();    
    public static void SetTopPage(int type,int allPage)
    { 
        // Rounds allPage / 100 up: 250 entries give 2 + 1 = 3 pages, 200 give exactly 2, and 0
        // gives 0.
        int page = allPage / 100 + ((allPage %100==0)?0:1);
        if (inst.topPage.ContainsKey((TopTab.TOP_UI)type))
        {
            inst.topPage[(TopTab.TOP_UI)type] = page;
        }
        else
	    {
            inst.topPage.Add((TopTab.TOP_UI)type, page);
	    }
    }

    public static void SetTopData(int type, int page, string userName, string userLvl, string rankData, long rankOld, long rankNew)
    {
        TopData data = new TopData();
        data.userName = userName;
        data.userLvl = userLvl;
        data.rankData = rankData;
        data.rankOld = rankOld;
        data.rankNew = rankNew;
        Dictionary<int, List<TopData>> typeData = null;
        // The tab's page map and the page's list are each created the first time a row arrives for
        // them.
        if (inst.topData.TryGetValue((TopTab.TOP_UI)type, out typeData))
        { 
            List<TopData> ds = null;  
            if (!typeData.TryGetValue(page, out ds))
            {
                ds = new List<TopData>();
                typeData.Add(page, ds);
            }
            ds.Add(data);
        }
        else
        {
            typeData = new Dictionary<int, List<TopData>>();
            List<TopData> ds = new List<TopData>();
            ds.Add(data);
            typeData.Add(page, ds);          
            inst.topData.Add((TopTab.TOP_UI)type, typeData);
        }
    }

    public static void SetEmptyTop(int type)
    {
        // Uses Dictionary.Add, so it throws if the tab already has an entry; call it only for a
        // tab not yet in the cache.
        inst.topData.Add((TopTab.TOP_UI)type, new Dictionary<int, List<TopData>>());
    }

    public static List<TopData> GetTopDatas(TopTab.TOP_UI type,int page)
    {
        // null means the tab was never loaded. An empty list means the tab was loaded, possibly by
        // SetEmptyTop, but has no rows on that page.
        if (inst.topData.ContainsKey(type))
        {
            Dictionary<int, List<TopData>> tps = inst.topData[type];
            if (tps.ContainsKey(page))
                return tps[page];
            return new List<TopData>();
        }
        return null;
    }

    public static int GetTopDataSize(TopTab.TOP_UI type)
    {
        // An unknown tab reports 0 pages.
        return inst.topPage.ContainsKey(type) ? inst.topPage[type] : 0;
    }
}
