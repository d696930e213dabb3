/*
 * Describes a monster drop entry and derives concrete drops from it. An entry may list several
 * item ids with matching durations. GetAllCanDropItems splits the entry into one single-item entry
 * per id. The copy constructor picks one id at random and fixes the quantity at a random value in
 * the min-max range.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 怪物掉落
/// </summary>
public class DropItem
{
    /// <summary>
    /// 唯一id
    /// </summary>
    public long uuid = -1;
    /// <summary>
    /// xml中的keyid
    /// </summary>
    public int keyId { get; set; }
    /// <summary>
    /// mapid对应drop表中id
    /// </summary>
    public int dropId { get; set; }
    /// <summary>
    /// 掉落物品类型
    /// </summary>
    public Drop.GoodsType dropType { get; set; }
    /// <summary>
    /// 物品id
    /// </summary>
    public int[] itemId { get; set; }
    /// <summary>
    /// 效果持续时间，只影响buffy物品
    /// </summary>
    public int[] itemTime { get; set; }
    /// <summary>
    /// 掉落道具名
    /// </summary>
    public string itemName { get; set; }
    /// <summary>
    /// 掉落道具机率
    /// </summary>
    public float dropRate { get; set; }
    ///<summary>
    ///掉落最少数量
    ///</summary>
    public int dropNumMin { get; set; }
    ///<summary>
    ///掉落最多数量
    ///</summary>
    public int dropNumMax { get; set; }


    public DropItem() { }


    public DropItem(DropItem item)
    {
        GetOneDropItem(item);
    }

    static long uid = 1;

    public List<DropItem> GetAllCanDropItems(DropItem item)
    {
        List<DropItem> allDropItems = new List<DropItem>();
        // itemTime is indexed in parallel with itemId, so it needs at least as many entries; uuid
        // and keyId are not copied.
        for (int i = 0; i < itemId.Length; i++)
        {
            DropItem tmpItem = new DropItem();
            tmpItem.dropId = dropId;
            tmpItem.dropType = dropType;
            tmpItem.itemId = new int[1];
            tmpItem.itemTime = new int[1];
            tmpItem.itemId[0] = itemId[i];
            tmpItem.itemTime[0] = itemTime[i];
            tmpItem.itemName = itemName;
            tmpItem.dropRate = dropRate;            
            tmpItem.dropNumMin = dropNumMin;
            tmpItem.dropNumMax = dropNumMax;
            allDropItems.Add(tmpItem);
        }
        return allDropItems;
    }


    public static long GetDropItemUID()
    {
        // Returns the counter and then increments it, so the first call gives 1 and the next gives
        // 2.
        long tmp = uid;
        uid++;
        return tmp;
    }   
       

    public void GetOneDropItem(DropItem item)
    {       
        dropId = item.dropId;
        dropType = item.dropType;
        itemId = new int[1];
        itemTime = new int[1];
        /// <summary>
        /// 只取堆中随机的道具
        /// </summary>
        int tmpRandom = UnityEngine.Random.Range(0, item.itemId.Length);
        itemId[0] = item.itemId[tmpRandom];
        itemTime[0] = item.itemTime[tmpRandom];
        itemName = item.itemName;
        dropRate = item.dropRate;
        /// <summary>
        /// 只取随机在最大和最小数之间的数量
        /// </summary>
        dropNumMin = item.dropNumMin + UnityEngine.Random.Range(0, item.dropNumMax - item.dropNumMin + 1);
        dropNumMax = dropNumMin;
    }



}
