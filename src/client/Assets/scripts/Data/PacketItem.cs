/*
 * Models an inventory item on the client. AbsPacketItem carries the item fields, five gem sockets
 * and a read-once existence flag, and PacketItem adds a computed sort key. SetSortOrder looks up
 * the item's static PropItem and builds a layered number from its group, role limit, equipment
 * slot, gem colour and crystal class, so Sort orders items by those layers in that priority.
 * SortCnt orders by stack count instead. SetSortOrder has to run before Sort for the key to mean
 * anything.
 */
using PCEvent;
using System;

public abstract class AbsPacketItem
{
    public AbsPacketItem()
    {
        // Five sockets, all 0; a socket value of 0 means it is empty.
        gemIDs = new int[5];
        isExist = false;
        timeLimit = 0L;
    }

    /// <summary>
    /// 唯一ID
    /// </summary>
    public long itemUUID { get; set; }
    /// <summary>
    /// 物品图鉴ID
    /// </summary>
    public int propId { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 位置
    /// </summary>
    public int postion { get; set; }
    /// <summary>
    /// 实物实绑
    /// </summary>
    public bool isBand { get; set; }
    /// <summary>
    /// 可丢弃
    /// </summary>
    public bool canDrop { get; set; }
    /// <summary>
    /// 可出售
    /// </summary>
    public bool canSell { get; set; }
    /// <summary>
    /// 可使用
    /// </summary>
    public bool canUse { get; set; }
    /// <summary>
    /// 武器职业
    /// </summary>
    public StaticData.RoleAct role { get; set; }
    /// <summary>
    /// 宝石ID
    /// </summary>
    int[] gemIDs { get; set; }
    /// <summary>
    /// 数量
    /// </summary>
    public int number { get; set; }
    /// <summary>
    /// 装备当前等级
    /// </summary>
    public int level { get; set; }
    /// <summary>
    /// 限时时间
    /// </summary>
    public long timeLimit { get; set; }
    //----------------client----------------
    bool _isExist { get; set; }
    /// <summary>
    /// eg:可洗练，第一次true
    /// </summary>
    public bool isExist
    {
        get
        {
            // The getter has a side effect: it returns the previous value and then sets the flag
            // true. The first read after construction or after setting false returns false, and
            // every later read returns true.
            bool pre = _isExist;
            _isExist = true;
            return pre;
        }
        set
        {
            _isExist = value;
        }
    }
    /// <summary>
    /// 道具类型
    /// </summary>
    public GameValueDefine.PROP_GROUP_TYPE itemType { get; set; }
    public GameValueDefine.PROP_CLASS_TYPE itemClassType { get; set; }
    /// <summary>
    /// 图标
    /// </summary>
    public string icon { get; set; }
    /// <summary>
    /// 排序
    /// </summary>
    public int sortOrder { get; set; }
    bool Equiped;
    public bool equiped { get { return Equiped; } set { Equiped = value; } }

    /// <summary>
    /// 设置宝石
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="propId"></param>
    /// <param name="order">true 进行完全宝石合法性检查</param>
    /// <returns></returns>
    public bool SetGem(int idx, int propId, bool order)
    {
        // Fills only an empty socket. An occupied socket returns false and is left unchanged. An
        // idx outside the array throws IndexOutOfRangeException.
        if (gemIDs[idx] == 0)
        {
            gemIDs[idx] = propId;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 设置宝石
    /// </summary>
    /// <param name="ids"></param>
    public void SetGem(int[] ids)
    {
        // Stores the caller's array reference itself, so its length may differ from five and later
        // writes through either reference are shared. A null array makes GetGemCnt and ClearGem
        // throw.
        gemIDs = ids;
    }
    public int[] GetGems()
    {
        // Returns the internal array, not a copy, so writes by the caller change the sockets.
        return gemIDs;
    }
    /// <summary>
    /// 宝石镶嵌多少
    /// </summary>
    /// <returns></returns>
    public int GetGemCnt()
    {
        // Counts the non-zero sockets; for example {3,0,7,0,0} gives 2.
        int cnt = 0;
        foreach (int id in gemIDs)
        {
            if (id != 0)
            {
                cnt++;
            }
        }
        return cnt;
    }
    /// <summary>
    /// 清除所有宝石
    /// </summary>
    public void ClearGem()
    {
        for (int i = 0; i < gemIDs.Length; i++)
        {
            gemIDs[i] = 0;
        }
    }
}
public class PacketItem : AbsPacketItem
{
    public PacketItem()
    {
        // Items are sellable unless changed after construction.
        canSell = true;
    }

    /// <summary>
    /// 不存储
    /// </summary>
    public int getCnt { get; set; }

    /// <summary>
    /// 是否为宝石或者蔓晶或魔晶
    /// </summary>
    public bool isStrongType
    {
        get
        {
            // True only for the GEM, HIGH_MOJIN and MOJIN class types.
            return itemClassType == GameValueDefine.PROP_CLASS_TYPE.GEM || itemClassType == GameValueDefine.PROP_CLASS_TYPE.HIGH_MOJIN || itemClassType == GameValueDefine.PROP_CLASS_TYPE.MOJIN;
        }
    }

    /// <summary>
    /// Layer weights: item group in hundred-thousands, role in ten-thousands, equipment slot in
    /// thousands, gem colour and crystal class in hundreds. Each is added on top of propId.
    /// </summary>
    enum SORT_ORDER
    {
        ONE_EQUIP = 100000,
        ONE_STUFF = 200000,
        ONE_ARTICLE = 300000,
        ONE_RUNE = 400000,
        ONE_OTHER = 500000,

        TWO_MAN = 10000,
        TWO_BOY = 20000,
        TWO_GIRL = 30000,
        TWO_CAT = 40000,
        TWO_ANY = 50000,

        THIRD_WEAPON = 1000,
        THIRD_HEAD = 2000,
        THIRD_BODY = 3000,
        THIRD_LEG = 4000,
        THIRD_FOOT = 5000,
        THIRD_BELT = 6000,
        THIRD_RING = 7000,

        FOUR_GEM_RED = 100,
        FOUR_GEM_YELLO = 150,
        FOUR_GEM_BULE = 200,
        FOUR_GEM_GREEN = 250,
        FOUR_GEM_PURPLE = 300,
        FOUR_GEM_ORANGE = 350,
        FOUR_MOJIN_HIGH = 400,
        FOUR_MOJIN = 500,
        FOUR_MAGIC_STUFF = 600,
    }

    public void SetSortOrder()
    {
        // Starts from propId, so items that share every layer still sort by id. For example,
        // propId 1234 as equipment (+100000) for FireGirl (+30000) on the body slot (+3000) with
        // max level 10 and level 3 (+7) gives 134241.
        int sortOrder = propId;
        PropItem item = PropItemHelper.GetGamePropItem(propId);
        //第一排序以类型为主
        switch (item.itemGroupType)
        {
            case GameValueDefine.PROP_GROUP_TYPE.EQUIP:
                sortOrder += (int)SORT_ORDER.ONE_EQUIP;
                break;
            case GameValueDefine.PROP_GROUP_TYPE.STUFF:
                sortOrder += (int)SORT_ORDER.ONE_STUFF;
                break;
            case GameValueDefine.PROP_GROUP_TYPE.ARTICLE:
                sortOrder += (int)SORT_ORDER.ONE_ARTICLE;
                break;
            case GameValueDefine.PROP_GROUP_TYPE.RUNE:
                sortOrder += (int)SORT_ORDER.ONE_RUNE;
                break;
            default:
                sortOrder += (int)SORT_ORDER.ONE_OTHER;
                break;
        }
        // Role limits not listed add nothing at this layer.
        switch (item.useRoleLimit)
        {
            case StaticData.RoleAct.CannonMan:
                sortOrder += (int)SORT_ORDER.TWO_MAN;
                break;
            case StaticData.RoleAct.CrossbowBoy:
                sortOrder += (int)SORT_ORDER.TWO_BOY;
                break;
            case StaticData.RoleAct.FireGirl:
                sortOrder += (int)SORT_ORDER.TWO_GIRL;
                break;
            case StaticData.RoleAct.KungfuAnima:
                sortOrder += (int)SORT_ORDER.TWO_CAT;
                break;
            case StaticData.RoleAct.AnyOne:
                sortOrder += (int)SORT_ORDER.TWO_ANY;
                break;
        }

        switch (item.itemEquipType)
        {
            case GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN:
                // Adds max level minus current level, so a higher-level item in the same slot gets
                // a smaller key and sorts first.
                sortOrder += (int)SORT_ORDER.THIRD_WEAPON + (item.propMaxLvl - item.propLvl);
                break;
            case GameValueDefine.ROLE_EQUIP.EQUIP_HEAD:
                sortOrder += (int)SORT_ORDER.THIRD_HEAD + (item.propMaxLvl - item.propLvl);
                break;
            case GameValueDefine.ROLE_EQUIP.EQUIP_BODY:
                sortOrder += (int)SORT_ORDER.THIRD_BODY + (item.propMaxLvl - item.propLvl);
                break;
            case GameValueDefine.ROLE_EQUIP.EQUIP_BELT:
                sortOrder += (int)SORT_ORDER.THIRD_BELT + (item.propMaxLvl - item.propLvl);
                break;
            case GameValueDefine.ROLE_EQUIP.EQUIP_LEG:
                sortOrder += (int)SORT_ORDER.THIRD_LEG + (item.propMaxLvl - item.propLvl);
                break;
            case GameValueDefine.ROLE_EQUIP.EQUIP_FOOT:
                sortOrder += (int)SORT_ORDER.THIRD_FOOT + (item.propMaxLvl - item.propLvl);
                break;
            case GameValueDefine.ROLE_EQUIP.EQUIP_RING:
                sortOrder += (int)SORT_ORDER.THIRD_RING + (item.propMaxLvl - item.propLvl);
                break;
        }

        // Gems add their colour weight plus level, so within one colour a higher-level gem sorts
        // later.
        if (item.gemColor != GameValueDefine.GEM_COLOR.NULL)
        {
            switch (item.gemColor)
            {
                case GameValueDefine.GEM_COLOR.RED:
                    sortOrder += (int)SORT_ORDER.FOUR_GEM_RED + item.propLvl;
                    break;
                case GameValueDefine.GEM_COLOR.YELLOW:
                    sortOrder += (int)SORT_ORDER.FOUR_GEM_YELLO + item.propLvl;
                    break;
                case GameValueDefine.GEM_COLOR.BLUE:
                    sortOrder += (int)SORT_ORDER.FOUR_GEM_BULE + item.propLvl;
                    break;
                case GameValueDefine.GEM_COLOR.GREEN:
                    sortOrder += (int)SORT_ORDER.FOUR_GEM_GREEN + item.propLvl;
                    break;
                case GameValueDefine.GEM_COLOR.PURPLE:
                    sortOrder += (int)SORT_ORDER.FOUR_GEM_PURPLE + item.propLvl;
                    break;
                case GameValueDefine.GEM_COLOR.ORANGE:
                    sortOrder += (int)SORT_ORDER.FOUR_GEM_ORANGE + item.propLvl;
                    break;
            }
        }
        // Crystal classes add their own weights, which share the hundreds layer with gem colours.
        switch (item.itemClass)
        {
            case GameValueDefine.PROP_CLASS_TYPE.HIGH_MOJIN:
                sortOrder += (int)SORT_ORDER.FOUR_MOJIN_HIGH;
                break;
            case GameValueDefine.PROP_CLASS_TYPE.MOJIN:
                sortOrder += (int)SORT_ORDER.FOUR_MOJIN;
                break;
        }
        // The local sortOrder shadows the property, so this.sortOrder is needed to store the
        // result.
        this.sortOrder = sortOrder;
    }


    public static int Sort(AbsPacketItem item1, AbsPacketItem item2)
    {
        // Ascending by the key from SetSortOrder; fits Comparison<AbsPacketItem>, for example for
        // List.Sort.
        return item1.sortOrder.CompareTo(item2.sortOrder);
    }

    public static int SortCnt(AbsPacketItem item1, AbsPacketItem item2)
    {
        // Ascending by stack count.
        return item1.number.CompareTo(item2.number);
    }
}
