/*
 * Keeps a static table of drop packages by id and turns rolls on them into spawned pickups.
 * DropRateList rolls a package DropCount times, and DropInfoList encodes the result as a
 * "uuid,type;uuid,type" string for every player in a group, by direct call or by RPC.
 * RPC_SynDropInfo parses that string, and OnLoadDropResource loads each prefab under the name
 * m_DropXMLList holds for its type and spawns it here a frame later. PVP drops instead make a
 * single weighted pick through DropRateList2 and SortDropList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Drop : MonoBehaviour
{
    /// <summary>
    /// Item kinds as stored in DropItem.dropType. GT_Drop marks an entry whose itemId array holds
    /// nested package ids rather than a real item. The values travel as ints in the transfer
    /// string, so renumbering them changes what clients spawn.
    /// </summary>
    public enum GoodsType
    {
        GT_Drop = -1,       //掉落包
        GT_Prop = 0,        //道具
        GT_BloodBottle = 1, //丢血药物
        GT_Gold = 2,        //金币
        GT_Equip = 3,       //装备
        GT_Gem = 4,         //宝石
        GT_Exp = 5,         //经验
        GT_MagicBottle = 6, //魔法药物
        GT_BossBox = 7,     //boss宝箱
        GT_Farm = 8,        //材料
        GT_Key = 9,         //钥匙
        GT_Reagent = 10,    //试剂
        GT_Nucleus = 11,    //核
        GT_Coin = 15,       //兑换码
        GT_ThewBottle = 12, //体力药物
        GT_TrapBottle = 13, //气劲药物
        GT_CristalEnergy = 14,  //充能水晶
        GT_ThewInfinite = 17,  //无限体力药物
        GT_DoubleProp = 16,  //双倍票
    }

    /// <summary>
    /// 血瓶小中大三种类型(SGT_BloodBig,SGT_BloodMid,SGT_BloodSmall)
    /// 蓝瓶小中大三种类型(SGT_MagicBig,SGT_MagicMid,SGT_MagicSmall)
    /// 精力瓶小中大三种类型(SGT_ThewBig,SGT_ThewMid,SGT_ThewSmall)
    /// </summary>
    public enum SceneGoodType
    {
        /// <summary>
        /// The three families share the values 0 to 3, so a value only gives the size; which family
        /// it belongs to must come from elsewhere.
        /// </summary>
        SGT_BloodSmall = 0,
        SGT_BloodMid = 1,
        SGT_BloodBig = 2,
        SGT_BloodLarge = 3,
        SGT_MagicSmall = 0,
        SGT_MagicMid = 1,
        SGT_MagicBig = 2,
        SGT_MagicLarge = 3,
        SGT_ThewSmall = 0,
        SGT_ThewMid = 1,
        SGT_ThewBig = 2,
        SGT_ThewLarge = 3,
    }

    /// <summary>
    /// Static, so every Drop shares it; each id is filled once, because AddDropListInfo ignores
    /// repeats.
    /// </summary>
    public static Dictionary<int, DropInfo> m_DropList = new Dictionary<int, DropInfo>();
    /// <summary>
    /// Maps the keys used in GetDropBundleNameWithType to prefab names; a key missing from this map
    /// makes the indexer throw KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> m_DropXMLList = new Dictionary<string, string>();

    /// <summary>
    /// 添加掉落包信息
    /// </summary>
    public static void AddDropListInfo(int dropId, int dropKind, List<DropItem> dropitems)
    {
        // The first registration of an id wins, and later calls with the same id are ignored
        // without notice.
        if (!m_DropList.ContainsKey(dropId))
        {
            DropInfo dropinfo = new DropInfo();
            dropinfo.DropId = dropId;
            // dropKind becomes DropCount, the number of rolls DropRateList makes for this package.
            dropinfo.DropCount = dropKind;
            dropinfo.dropList = dropitems;

            m_DropList.Add(dropId, dropinfo);
        }
    }
    public static DropInfo GetDropListInfo(int dropId)
    {
        if (m_DropList.ContainsKey(dropId))
        {
            return m_DropList[dropId];
        }

        // An unknown id logs an error and returns null, so callers that dereference the result
        // need the id registered first.
        Debug.LogError("The has no DropItemList in the m_DropList :dropId = " + dropId);

        return null;
    }
    public static DropInfo[] GetAllDropListInfo()
    {
        if (m_DropList.Count == 0)
        {
            return null;
        }
        DropInfo[] infos = new DropInfo[m_DropList.Count];
        m_DropList.Values.CopyTo(infos, 0);

        return infos;
    }

    public int DropId = 0;

    protected GameObject m_DropPrefab = null;

    /// <summary>
    /// GT_Drop, GT_Exp, GT_Coin and GT_DoubleProp have no case here. Those types, like any
    /// undefined number, log a warning and return an empty string, which OnLoadDropResource treats
    /// as nothing to spawn.
    /// </summary>
    public static string GetDropBundleNameWithType(int dropType)
    {
        switch ((GoodsType)dropType)
        {
            case GoodsType.GT_Prop:
                return m_DropXMLList["prop"];
            case GoodsType.GT_BloodBottle:
                return m_DropXMLList["blood"];
            case GoodsType.GT_Gold:
                return m_DropXMLList["money"];
            case GoodsType.GT_Equip:
                return m_DropXMLList["equip"];
            case GoodsType.GT_Gem:
                return m_DropXMLList["gem"];
            case GoodsType.GT_MagicBottle:
                return m_DropXMLList["magic"];
            case GoodsType.GT_Key:
                return m_DropXMLList["key"];
            case GoodsType.GT_Farm:
                return m_DropXMLList["farm"];
            case GoodsType.GT_Nucleus:
                return m_DropXMLList["nucleus"];
            case GoodsType.GT_Reagent:
                return m_DropXMLList["reagent"];
            case GoodsType.GT_BossBox:
                return m_DropXMLList["bossBox"];
            case GoodsType.GT_ThewBottle:
                return m_DropXMLList["thewBottle"];
            case GoodsType.GT_TrapBottle:
                return m_DropXMLList["trapBottle"];
            case GoodsType.GT_CristalEnergy:
                return m_DropXMLList["cristalEnergy"];
            case GoodsType.GT_ThewInfinite:
                return m_DropXMLList["thewInfinite"];
        }

        Debug.LogWarning("There is no DropBundleName with drop type is " + dropType);
        return string.Empty;
    }

    /// <summary>
    /// 获取掉落物并显示
    /// 依旧绑定在掉落包上
    /// </summary>
    /// <param name="dropType"></param>
    /// <param name="UID"></param>
    public void OnLoadDropResource(int dropType, long UID)
    {
        string dropBundleName = GetDropBundleNameWithType(dropType);
        if (!string.IsNullOrEmpty(dropBundleName))
        {
            GameObject prefab = Resources.Load("assetbundles/DropSceneObj/" + dropBundleName) as GameObject;
            StartCoroutine(OnGetDropObj(prefab, dropType, UID));
        }
        else
        {
            Debug.LogWarning("Get the drop bundle name err." + dropBundleName);
        }
    }

    /// <summary>
    /// 根据所传点返回随机点
    /// </summary>
    /// <param name="dis"></param>
    /// <returns></returns>
    Vector3 GetARandomPosition(float dis)
    {
        // Offsets x and z independently by up to dis either way and keeps y; OnGetDropObj passes
        // 0, so the spawn point is this object's own position.
        return new Vector3(transform.position.x + UnityEngine.Random.Range(-dis, dis),
            transform.position.y,
            transform.position.z + UnityEngine.Random.Range(-dis, dis));
    }

    public IEnumerator OnGetDropObj(GameObject www, int dropType, long UID)
    {
        // Yielding an ordinary object makes the coroutine wait one frame, so the pickup appears on
        // the next frame.
        yield return www;

        m_DropPrefab = www;

        Resources.UnloadUnusedAssets();
        Vector3 pos = GetARandomPosition(0f);
        GameObject go = Instantiate(m_DropPrefab, pos, transform.rotation) as GameObject;
        //装载变量
        go.GetComponent<DropGoods>().m_UID = UID;
    }

    /// <summary>
    /// Joins "uuid,type" pairs with ';'. For items with uuid 7 and type 2, and uuid 8 and type 0,
    /// the result is "7,2;8,0". An empty list gives an empty string, which RPC_SynDropInfo ignores.
    /// </summary>
    public static string DropItemList2String(List<DropItem> dropItemList)
    {
        string result = string.Empty;
        foreach (DropItem item in dropItemList)
        {
            if (string.IsNullOrEmpty(result))
            {
                result = item.uuid + "," + ((int)item.dropType).ToString();
            }
            else
            {
                result = result + ";" + item.uuid + "," + (int)item.dropType;
            }
        }
        return result;
    }
    /// <summary>
    /// Rolls the package and flattens nesting: a GT_Drop result is replaced by a roll of one of its
    /// itemId packages, chosen uniformly and expanded recursively. Package references therefore
    /// must not lead back to themselves.
    /// </summary>
    public static List<DropItem> GetDropInfoList(int dropId)
    {
        List<DropItem> temp = new List<DropItem>();
        List<DropItem> drop_list = DropRateList(dropId);
        foreach (DropItem d in drop_list)
        {
            if (d.dropType == GoodsType.GT_Drop)
            {
                int listIndex = UnityEngine.Random.Range(0, d.itemId.Length);
                temp.AddRange(GetDropInfoList(d.itemId[listIndex]));
            }
            else
            {
                temp.Add(d);
            }
        }

        return temp;
    }

    /// <summary>
    /// Makes no roll: it expands every nested package and gathers every entry's GetAllCanDropItems,
    /// giving everything the id could ever yield.
    /// </summary>
    public static List<DropItem> GetAllCanDropItemList(int dropId)
    {
        List<DropItem> temp = new List<DropItem>();
        List<DropItem> drop_list = GetDropListInfo(dropId).dropList;
        foreach (DropItem d in drop_list)
        {
            if (d.dropType == GoodsType.GT_Drop)
            {
                foreach (int i in d.itemId)
                {
                    temp.AddRange(GetAllCanDropItemList(i));
                }
            }
            else
            {
                temp.AddRange(d.GetAllCanDropItems(d));
            }
        }

        return temp;
    }

    /// <summary>
    /// Each of DropCount rolls draws a rate in [0,1], keeps the entries whose dropRate lies above
    /// it and picks one of them uniformly; a roll with no match adds nothing. Example: rates 0.2
    /// and 0.6 with a draw of 0.4 leave only the 0.6 entry, and a draw of 0.1 leaves both at even
    /// odds.
    /// </summary>
    private static List<DropItem> DropRateList(int dropId)
    {
        List<DropItem> gList = new List<DropItem>();

        if (!m_DropList.ContainsKey(dropId))
        {
            return null;
        }

        DropInfo info = GetDropListInfo(dropId);
        int count = info.DropCount;

  

        if (info != null)
        {
            for (int i = 0; i < count; i++)
            {
                float rate = UnityEngine.Random.Range(0f, 1f);
                List<DropItem> tempList = new List<DropItem>();

                //在这个区间内的物品，存储起来
                foreach (DropItem item in info.dropList)
                {
                    if (rate < item.dropRate)
                    {
                        tempList.Add(item);
                    }
                }

                //当有可掉落物品的时候
                if (tempList.Count > 0)
                {
                    //随机选择出落地的物品
                    DropItem randItem = new DropItem(tempList[UnityEngine.Random.Range(0, tempList.Count)]);
                    //id赋值
                    randItem.uuid = DropItem.GetDropItemUID();
                    gList.Add(randItem);
                }
            }

            return gList;
        }

        return null;
    }


    /// <summary>
    /// 发送掉落信息到服务器
    /// </summary>
    /// <param name="role"></param>
    /// <param name="id"></param>
    /// <param name="monster"></param>
    public void DropInfoList(RoleAttributeBase role, int id, MonsterAttribute monster)
    {
        // Rolls once and sends the same list to every player in the monster's group. Each role
        // records it through SyncDropInfo. The spawn runs locally for the own player, or for every
        // player in stand-alone mode; for other players it goes by an RPC to their objid.
        if (role)
        {
            PlayerInfo[] playerInfos = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(monster.GetRoleGroupID());
            if (playerInfos != null && playerInfos.Length > 0)
            {
                List<DropItem> gList = DropRateList(id);

                if (gList != null && gList.Count > 0)
                {
                    foreach (PlayerInfo p in playerInfos)
                    {
                        p.m_RoleAttribute.SyncDropInfo(gList);
                        if (ConfigSingle.stand_alone || p.objid == RoleInfo.SelfObjID)
                        {
                            RPC_SynDropInfo(DropItemList2String(gList));
                        }
                        else
                        {
                            this.RPC("RPC_SynDropInfo", p.objid, DropItemList2String(gList));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parses the output of DropItemList2String and spawns one pickup per "uuid,type" segment.
    /// Empty segments, such as the one left after a trailing ';', are skipped.
    /// </summary>
    [RPC]
    void RPC_SynDropInfo(string droplist)
    {
        if (droplist == string.Empty)
        {
            return;
        }
        string[] items = droplist.Split(new char[] { ';' });
        if (items.Length > 0)
        {
            foreach (string s in items)
            {
                if (s != string.Empty)
                {
                    string[] itemProp = s.Split(new char[] { ',' });
                    if (itemProp.Length > 0)
                    {
                        long UID = long.Parse(itemProp[0]);
                        int itemType = int.Parse(itemProp[1]);
                        OnLoadDropResource(itemType, UID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 发送掉落信息到服务器
    /// </summary>
    /// <param name="dropid"></param>
    /// <param name="pInfo"></param>
    public void PVPDropList(int dropid, PlayerInfo pInfo)
    {
        List<DropItem> gList = new List<DropItem>();

        int index = -1;
        DropItem d = DropRateList2(dropid, ref index);

        if (d != null)
        {
            //防止重复
            DropItem temp = new DropItem(d);
            if (!gList.Contains(temp))
            {   //在高并发情况下，可能引用到了同一个对象
                gList.Add(temp);
            }

            pInfo.m_PVPDropIndex = index;
            
            this.RPC("RPC_SynGroupDropInfo", pInfo.objid, dropid, DropItemList2String(gList));
            //只针对当前玩家进行发布
            pInfo.m_RoleAttribute.SyncDropInfo(gList);
        }


    }
    [RPC]
    void RPC_SynGroupDropInfo(int dropId, string list)
    {
        warGUIStarting.Instance.SetDropValue(dropId, list);
    }


    /// <summary>
    /// Sums all the rates, draws a number in [0, sum] and lets SortDropList find the band that
    /// holds it. Example: rates 1, 2 and 3 give a sum of 6, and a draw of 2.5 falls in band (1, 3),
    /// which is index 1. The uuid is written onto the registered entry itself, and that entry is
    /// returned.
    /// </summary>
    private static DropItem DropRateList2(int dropId, ref int index)
    {
        if (!m_DropList.ContainsKey(dropId))
        {
            return null;
        }

        DropInfo info = GetDropListInfo(dropId);
        float count = 0;

        for (int i = 0; i < info.dropList.Count; i++)
        {
            count += info.dropList[i].dropRate;
        }

        float rate = UnityEngine.Random.Range(0, count);
        index = SortDropList(info.dropList, rate);
        info.dropList[index].uuid = DropItem.GetDropItemUID();

        return info.dropList[index];



    }

    /// <summary>
    /// Entry i covers the open band (low, high), where low is the sum of the earlier rates and high
    /// adds its own rate. Bounds are exclusive, so with rates 1, 2 and 3 a draw of exactly 1
    /// matches no band and gives -1, as an empty list does.
    /// </summary>
    private static int SortDropList(List<DropItem> list, float randomIndex)
    {
        float low = 0;
        float high = 0;

        for (int i = 0; i < list.Count; i++)
        {
            if (i - 1 < 0)
            {
                low = 0;
                high = low + list[i].dropRate;
            }
            else
            {
                low = low + list[i - 1].dropRate;
                high = low + list[i].dropRate;
            }

            if (randomIndex < high && randomIndex > low)
            {
                return i;
            }
        }

        return -1;
    }
}           
