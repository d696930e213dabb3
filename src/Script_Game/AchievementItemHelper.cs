/*
 * Loads achievement definitions from XML into a singleton that keeps them both by ID and in four
 * page lists chosen by type. Genetate hands out a page list by page number, and GetAchievement
 * returns one by ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AchievementItemHelper {

    public  Dictionary<int, AchievementItem> achieventDic = new Dictionary<int, AchievementItem>();
    public  Dictionary<int, ArrayList> pageData = new Dictionary<int, ArrayList>();

    public ArrayList page1 = new ArrayList();
    public ArrayList page2 = new ArrayList();
    public ArrayList page3 = new ArrayList();
    public ArrayList page4 = new ArrayList(); 

    public AchievementItemHelper()
    {

    }
    public static AchievementItemHelper inst = new AchievementItemHelper();
    /// <summary>
    /// 初始化成就XML
    /// </summary>
    public static void InitXmlData(int id,String name,String desc,int type,string icon,string bg) {
        AchievementItem item = new AchievementItem();

        item.id = id;
        item.AchiName = name;
        item.Desc = desc;
        item.type = type;
        item.iconName = icon;        
        item.bgName = bg;
        // A repeated ID keeps the first entry in the dictionary, but the page lists below still
        // get each call's item.
        if(!inst.achieventDic.ContainsKey(id)){
            inst.achieventDic.Add(id, item);
        }
        // Only types 1 to 4 land on a page, so other types are reachable only by ID.
        if (type == 1) {
            inst.page1.Add(item);
        }

        if (type == 2)
        {
            inst.page2.Add(item);
        }

        if (type == 3)
        {
            inst.page3.Add(item);
        }

        if (type == 4)
        {
            inst.page4.Add(item);
        }
      
    }

    public static AchievementItem GetAchievement(int id) {
        if (inst.achieventDic.ContainsKey(id))
        {
            return inst.achieventDic[id];
        }
        else {
            return null;
        }
    }


    /// <summary>
    /// Returns the live page list, so changes by callers reach the cache; any index outside 1 to 4
    /// returns null.
    /// </summary>
    public static ArrayList Genetate(int index) {
        if (index == 1)
        {
            return inst.page1;
        }
        else if (index == 2)
        {
            return inst.page2;
        }
        else if (index == 3){
            return inst.page3;
        }
        else if (index == 4){
            return inst.page4;

        }
        return null;
    }
}
