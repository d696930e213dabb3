/*
 * Builds and indexes shop entries from raw fields. InitGameShopItem fills a ShopItem, parses its
 * limit days and its coin-type and price pairs, then SetGameShopItem stores it by shopId and
 * appends it to the list for its uiType. It also registers its timer and copies the prop's class
 * and level. Equipment is also added to per-role lists that are re-sorted on each insert. Lookups
 * return the stored lists themselves or null when the key is missing, and ChangeShopItem adjusts
 * the remaining purchase limit.
 */
using System.Collections.Generic;
using UnityEngine;
using static StaticData;

/// <summary>
/// 商城物品
/// </summary>
public class ShopItemHelper
{
    private static readonly ShopItemHelper inst = new ShopItemHelper();

    /// <summary>
    /// All entries by shopId.
    /// </summary>
    private Dictionary<int, ShopItem> gameItems = new Dictionary<int, ShopItem>();

    /// <summary>
    /// Entries grouped by uiType, in insertion order.
    /// </summary>
    private Dictionary<int, List<ShopItem>> itemType = new Dictionary<int, List<ShopItem>>();

    /// <summary>
    /// Equipment grouped by the role allowed to use it, each list kept sorted.
    /// </summary>
    private Dictionary<StaticData.RoleAct, List<ShopItem>> itemRole = new Dictionary<StaticData.RoleAct, List<ShopItem>>();

    private static void SetGameShopItem(int shopId, ShopItem item)
    {
        // Add throws on a repeated shopId; InitGameShopItem returns early for repeats before
        // reaching here.
        inst.gameItems.Add(shopId, item);

        List<ShopItem> uiTypeList;
        if (!inst.itemType.TryGetValue(item.uiType, out uiTypeList))
        {
            uiTypeList = new List<ShopItem>();
            inst.itemType.Add(item.uiType, uiTypeList);
        }
        uiTypeList.Add(item);

        item.AddToTimerTask();

        PropItem propItem = PropItemHelper.GetGamePropItem(item.propId);

        item.propClassType = propItem.itemClass;
        item.propLvl = propItem.propLvl;

        if (propItem.itemGroupType == GameValueDefine.PROP_GROUP_TYPE.EQUIP)
        {
            // Equipment with no role limit (AnyOne or a raw 0) goes into each of the four role
            // lists; limited equipment goes only into its role's list, and non-equipment into
            // none.
            if (propItem.useRoleLimit == RoleAct.AnyOne || (int)(propItem.useRoleLimit) == 0)
            {
                inst.AddToRole(RoleAct.CannonMan, item);
                inst.AddToRole(RoleAct.CrossbowBoy, item);
                inst.AddToRole(RoleAct.FireGirl, item);
                inst.AddToRole(RoleAct.KungfuAnima, item);
            }
            else
            {
                inst.AddToRole(propItem.useRoleLimit, item);
            }
        }
    }

    private void AddToRole(RoleAct role, ShopItem item)
    {
        List<ShopItem> roleList;
        if (this.itemRole.ContainsKey(role))
        {
            roleList = this.itemRole[role];
        }
        else
        {
            roleList = new List<ShopItem>();
            this.itemRole.Add(role, roleList);
        }
        roleList.Add(item);
        // The sort order is set before the whole list is re-sorted, so the list is in
        // ShopItem.Sort order after every insert.
        item.SetSortOrder();
        roleList.Sort(ShopItem.Sort);
    }

    /// <summary>
    /// 通过id获得商店数据
    /// </summary>
    /// <param name="shopId"></param>
    /// <returns></returns>
    public static ShopItem GetGameShopItem(int shopId)
    {
        if (inst.gameItems.ContainsKey(shopId))
        {
            return inst.gameItems[shopId];
        }
        return null;
    }

    /// <summary>
    /// 获取可以出售的物品
    /// </summary>
    public static ShopItem GetGameShopItemCanSell(int propId)
    {
        // Linear scan in dictionary order; returns the first entry for the prop that is not over
        // its timer and is shown, else null.
        foreach (KeyValuePair<int, ShopItem> item in inst.gameItems)
        {
            ShopItem shopItem = item.Value;
            if (shopItem.propId == propId)
            {
                if (!shopItem.OverTimer() && shopItem.isShow())
                {
                    return shopItem;
                }
            }

        }
        return null;
    }

    /// <summary>
    /// 获得所有商店数据
    /// </summary>
    public static ShopItem[] GetAllGameShopItem()
    {
        // Returns null, not an empty array, when nothing is loaded.
        if (inst.gameItems.Count == 0)
        {
            return null;
        }
        ShopItem[] items = new ShopItem[ShopItemHelper.inst.gameItems.Values.Count];
        ShopItemHelper.inst.gameItems.Values.CopyTo(items, 0);
        return items;
    }

    /// <summary>
    /// 获得道具
    /// </summary>
    public static List<ShopItem> GetPropByUIType(int uiType)
    {
        // Returns the stored list itself, so changes made by the caller alter the index.
        return inst.itemType.ContainsKey(uiType) ? inst.itemType[uiType] : null;
    }

    /// <summary>
    /// 获取道具通过角色
    /// </summary>
    public static List<ShopItem> GetPropByRole(RoleAct role)
    {
        return inst.itemRole.ContainsKey(role) ? inst.itemRole[role] : null;
    }

    /// <summary>
    /// 存在商城数据
    /// </summary>
    /// <returns></returns>
    public static bool HasGameShopData()
    {
        return (inst.gameItems.Count == 0) ? false : true;
    }

    /// <summary>
    /// 初始化游戏中的商店装备信息
    /// </summary>
    public static void InitGameShopItem(
        int id,
        int sellType,
        string moneyType,
        string sellPrice,
        int propItemId,
        int amount,
        int amountMax,
        int amountLimit,
        string timeStart,
        string timeEnd,
        string serverTime,
        int propEffectValue,
        int propEffectMoney,
        string limitTime,
        int sellStatus)
    {

        // Repeated ids are ignored and the first definition stays.
        if (inst.gameItems.ContainsKey(id))
        {
            return;
        }
        ShopItem shopItem = new ShopItem();

        shopItem.shopId = id;

        shopItem.propEffectValue = propEffectValue;

        shopItem.virtualCurrencyAmount = propEffectMoney;

        shopItem.propId = propItemId;

        shopItem.uiType = sellType;

        shopItem.sellMoneyType = moneyType;

        shopItem.sellPrice = sellPrice;

        shopItem.amount = amount;

        shopItem.amountMax = amountMax;

        shopItem.amountLimit = amountLimit;

        shopItem.sellStartTime = timeStart;

        shopItem.sellEndTime = timeEnd;

        shopItem.serverTime = serverTime;

        shopItem.sellStatus = sellStatus;

        #region 排序相关

        // "1,3" gives limit days [1, 3]; "7" gives [7]; an empty or non-numeric single value makes
        // int.Parse throw.
        if (limitTime.IndexOf(',') != -1)
        {
            shopItem.limitTimeDays.AddRange(StringUtil.toInt(StringUtil.Split(limitTime, ',', true)));
        }
        else
        {
            shopItem.limitTimeDays.Add(int.Parse(limitTime));
        }
        // Types and prices pair by index: types "1,2" with prices "100,20" map coin type 1 to 100
        // and coin type 2 to 20. Empty type entries are skipped, and a price list shorter than the
        // type list throws.
        string[] moneys = StringUtil.Split(shopItem.sellPrice, ',', true);
        string[] monTypes = StringUtil.Split(shopItem.sellMoneyType, ',', true);
        for (int i = 0; i < monTypes.Length; i++)
        {
            if (!string.IsNullOrEmpty(monTypes[i]))
            {
                shopItem.money.Add((GameValueDefine.GAME_COIN_TYPE)(int.Parse(monTypes[i])), int.Parse(moneys[i]));
            }
        }

        ShopItemHelper.SetGameShopItem(shopItem.shopId, shopItem);
        #endregion
    }

    /// <summary>
    /// 改变商品信息
    /// </summary>
    public static void ChangeShopItem(int shopId, int subCnt)
    {
        ShopItem shopItem = GetGameShopItem(shopId);
        if (shopItem != null)
        {
            // A limit of -1 is never changed; otherwise the limit is set to subCnt, not reduced by
            // it.
            if (shopItem.amountLimit != -1)
            {
                shopItem.amountLimit = subCnt;
            }
        }
    }

    /// <summary>
    /// 改变商品信息
    /// </summary>
    /// <param name="shopId"></param>
    public static void ChangeShopItem(int shopId)
    {
        ShopItem shopItem = GetGameShopItem(shopId);
        if (shopItem != null)
        {
            if (shopItem.amountLimit != -1)
            {
                // A limit other than -1 drops by one per call, for example 3 to 2.
                shopItem.amountLimit--;
            }
        }
    }
}
