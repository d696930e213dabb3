/*
 * Parses server strings about achievements into shared tables and notifies the UI. action routes a
 * message by number to one of three parsers, which update the summary in mainData or move
 * achievements inside cjData. The entries reached through cjDataIndex and cjData must already
 * exist before these parsers run. Actions 2 and 3 are ignored until mainData.isInit is at least 1.
 * Each parser splits on '@', ',' or ';' and indexes the resulting fields directly.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 成就数据辅助类
/// </summary>
public class CjDataHelper
{
    public CjData mainData = new CjData();

    /// <summary>
    /// 数据
    /// key 10000的倍 1 2 3
    /// value 
    ///     key 1 2 3 4
    ///     value
    ///         类型 
    ///         key 0 1 
    ///         value 对应的数据
    /// </summary>
    public Dictionary<int, Dictionary<int, Dictionary<int, CjDataEasy>[]>> cjData = new Dictionary<int, Dictionary<int, Dictionary<int, CjDataEasy>[]>>();

    /// <summary>
    /// 成就id和真是数据的对应
    /// </summary>
    public Dictionary<int, CjDataEasy> cjDataIndex = new Dictionary<int, CjDataEasy>();

    /// <summary>
    /// 成就名字 id 和 名字
    /// </summary>
    public Dictionary<int, string> cjNameIndex = new Dictionary<int, string>();

    /// <summary>
    /// Records each type id whose tab data has been received, with key and value the same id.
    /// Dictionary.Add throws if the same id comes in twice.
    /// </summary>
    public Dictionary<int, int> dataIsInitMap = new Dictionary<int, int>();


    /// <summary>
    /// 单例
    /// </summary>
    public static readonly CjDataHelper inst = new CjDataHelper();

    /// <summary>
    /// type 成就类型 
    /// </summary>
    /// <param name="typeId"></param>
    public Dictionary<int, CjDataEasy>[] getCjDataEasysByTypeId(int typeId)
    {
        // The outer key drops the last four digits: typeId 20003 gives 20000, and then 20003
        // selects the inner entry. Index 0 of the returned array holds achievements not yet
        // reached and index 1 the reached ones, as the parsers below move them. A missing key
        // throws KeyNotFoundException.
        Dictionary<int, CjDataEasy>[] cjDataDic = inst.cjData[typeId / 10000 * 10000][typeId];
        return cjDataDic;
    }

    /// <summary>
    /// 处理获取的主界面数据
    /// </summary>
    /// <param name="str"></param>
    public void trimGetZlData(string str)
    {
        // Expects three '@' parts. The first is a comma list whose second and third fields are the
        // latest achievement id and its time. The second holds six comma-separated summary values,
        // and the third is the point total.
        string[] strArr = str.Split('@');

        string[] strArrMy = strArr[0].Split(',');
        string[] strArrBody = strArr[1].Split(',');

        CjData data = inst.mainData;

        CjDataEasy cjDataEasy = null;
        // An empty or unknown id leaves mainData.cjDataEasy null instead of failing.
        if (!String.IsNullOrEmpty(strArrMy[1]))
        {
            if (inst.cjDataIndex.ContainsKey(int.Parse(strArrMy[1])))
            {
                cjDataEasy = inst.cjDataIndex[int.Parse(strArrMy[1])];
            }
        }
		
        data.pointNum = long.Parse(strArr[2]);

        if (cjDataEasy != null)
        {
            cjDataEasy.success = 1;
            data.cjDataEasy = cjDataEasy;
            data.cjDataEasy.setTrimTime(strArrMy[2]);
        }
        else
        {
            data.cjDataEasy = null;            
        }

        data.zl = strArrBody[0];
        data.zh = strArrBody[1];
        data.sfjn = strArrBody[2];
        data.pvp = strArrBody[3];
        data.tf = strArrBody[4];
        data.gf = strArrBody[5];
    }


    /// <summary>
    /// 设置已领取的成就
    /// </summary>
    /// <param name="str"></param>
    public void trimSetNewCj(string str)
    {
        string[] strArr = str.Split('@');

        foreach (String v in strArr)
        {
            // Each record is "type,id,time". An id not found among the unreached entries of its
            // type is skipped.
            string[] conmmArr = v.Split(',');
            int cjType = int.Parse(conmmArr[0]);
            int cjId = int.Parse(conmmArr[1]);

            Dictionary<int, CjDataEasy>[] cjDataDic = inst.cjData[cjType / 10000 * 10000][cjType];
            CjDataEasy te = null;

            if (cjDataDic[0].ContainsKey(cjId))
            {
                te = cjDataDic[0][cjId];
            }
            if (te != null)
            {
                te.success = 1;
                te.setTrimTime(conmmArr[2]);
                // Moving the entry from index 0 to index 1 marks it reached. Add throws if the id
                // is already in index 1.
                cjDataDic[0].Remove(cjId);
                cjDataDic[1].Add(cjId, te);
                inst.mainData.setCjCount(cjType);
                // The entry's point string must parse as an int; it is added to the running total
                // that trimGetZlData set.
                inst.mainData.pointNum += int.Parse(te.point);
                inst.mainData.cjDataEasy = te;
            }
        }
    }

    /// <summary>
    /// 处理新手数据
    /// </summary>
    /// <param name="str"></param>
    public void trimGetTabData(string str)
    {

        string[] strArr = str.Split('@');
        
		// The part before the first '@' is the type id. The rest, if present, is a ';'-separated
		// list of "id,second,third" records.
		int t = int.Parse(strArr[0]);
        inst.dataIsInitMap.Add(t, t);

        if (strArr.Length > 1 && !String.IsNullOrEmpty(strArr[1]))
        {
            string[] tableStrs = strArr[1].Split(';');
            Dictionary<int, CjDataEasy>[] cjDataDic = inst.cjData[t / 10000 * 10000][t];


            foreach (String v in tableStrs)
            {
                string[] cjStrs = v.Split(',');
                int cjId = int.Parse(cjStrs[0]);
                // A record such as "id,NULL,a*b*" means the achievement is not reached yet but has
                // progress. For entries whose itemsIsMore is 1, each '*'-separated key found in
                // items gets its first slot set to "success".
                if (cjStrs.Length > 2 && "NULL".Equals(cjStrs[1]) && cjStrs[2].Length > 0 && cjDataDic[0].ContainsKey(cjId))
                {
                    CjDataEasy cde = cjDataDic[0][cjId];
                    if (cde.itemsIsMore == 1)
                    {
                        string[] itemIndex = cjStrs[2].Split('*');
                        foreach (string target in itemIndex)
                        {
                            if (!string.IsNullOrEmpty(target))
                            {
                                if (cde.items.ContainsKey(target))
                                {
                                    string[] cont = cde.items[target];
                                    cont[0] = "success";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise, a second field other than "NULL" is taken as the completion time,
                    // and the entry moves from index 0 to index 1.
                    CjDataEasy te = cjDataDic[0].ContainsKey(cjId) ? cjDataDic[0][cjId] : null;
                    if (te != null && "NULL".Equals(cjStrs[1]) == false)
                    {
                        te.success = 1;
                        te.setTrimTime(cjStrs[1]);
                        cjDataDic[0].Remove(te.id);
                        cjDataDic[1].Add(te.id, te);
                    }
                }
            }
        }
        // The notification fires even when the record part is empty, and carries the type id.
        WindowHelper.SendNotifyEvent(UserDataCjList.USER_CJ_DATA_TYPE.GET_TAB_DATA_RET, null, new object[] { t });
    }

    /// <summary>
    /// 动作
    /// </summary>
    /// <param name="data"></param>
    /// <param name="action"></param>
    public void action(string data, int action)
    {
        // Action 1 parses the summary and always notifies with mainData. Actions 2 and 3 need
        // mainData.isInit at least 1 and otherwise drop the message. Any other number does
        // nothing.
        if (action == 1)
        {
            trimGetZlData(data);
            WindowHelper.SendNotifyEvent(UserDataCjList.USER_CJ_DATA_TYPE.GET_ZL_DATA_RET, null, new object[] { inst.mainData });
        }

        if (action == 2)
        {
            if (inst.mainData.isInit < 1)
            {
                return;
            }
            trimGetTabData(data);
        }


        if (action == 3)
        {
            if (inst.mainData.isInit < 1)
            {
                return;
            }
            trimSetNewCj(data);
        }

    }
}
