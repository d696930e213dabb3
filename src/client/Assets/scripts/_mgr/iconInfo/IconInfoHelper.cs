/*
 * Keeps a static list of icon entries that InitXml fills and that is looked up by type and id
 * together.
 */
using System.Collections.Generic;
using UnityEngine;

public class IconInfoHelper
{
    public IconInfoHelper()
    {
    }


    public static List<IconInfo> IconList = new List<IconInfo>();

    static IconInfoHelper inst = new IconInfoHelper();

    public static IconInfoHelper Instance{ get { return inst; } }  

    void Awake()
    {
        inst = this;
    }

    public static void InitXml(int type,int id, string name, string iconName)
    {
        IconInfo iInfo = new IconInfo();
        iInfo.type = type;
        iInfo.id = id;
        iInfo.name = name;
        iInfo.iconName = iconName;        

        IconList.Add(iInfo);
    }
 

    public static IconInfo GetIconList(int type, int id)
    {
        // Linear scan. When type and id repeat, the first entry added wins; null means no match.
        foreach (var info in IconList)
        {
            if (info.id == id && info.type == type)
            {
                return info;                
            }
        }
        return null;
    }
}
