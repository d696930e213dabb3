/*
 * Keeps a singleton cache of equipped items per hero role, split into the local player's own gear
 * and a second set for another player being viewed. Items enter the cache from packed equipment
 * strings (InitAvatorEquip, UpdateEquip) or from NewAvator with addToCache set; SetEquipData
 * stamps each one as equipment and keys its UUID before storing it. Read helpers return either the
 * live cached list or a filtered copy, and the "effect" helpers fill empty visible slots with the
 * hero's default equipment so a full look can always be built. InitAvatorEquip always wipes the
 * other-player set, so a new viewed player replaces the old one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Behave.Runtime;

/// <summary>
/// 装备辅助类
/// </summary>
public class AvatorItemHelper{
    /// <summary>
    /// Own equipment of the local player, keyed by hero role; the only store that RemoveEquip,
    /// ClearEquip, Clear and the position/propId queries read.
    /// </summary>
    private  Dictionary<StaticData.RoleAct, List<AvatarEquipItem>> equips = new Dictionary<StaticData.RoleAct, List<AvatarEquipItem>>();
    /// <summary>
    /// Equipment of another player, filled when InitAvatorEquip runs with initSelf false; cleared
    /// on every InitAvatorEquip call.
    /// </summary>
    private  Dictionary<StaticData.RoleAct, List<AvatarEquipItem>> otherPersonAttribute = new Dictionary<StaticData.RoleAct, List<AvatarEquipItem>>();
    public AvatorItemHelper(){}

    //单例化
    private static readonly AvatorItemHelper inst = new AvatorItemHelper();

    public static List<AvatarEquipItem> NULL_AVATOR = new List<AvatarEquipItem>();
    
    #region 设置装备数据
    /// <summary>
    /// The item's UUID is set to its propId, so later UUID lookups (RemoveEquip, GetAvatorEquip by
    /// UUID) match on prop ID for items stored here. Lists are created lazily per role and items
    /// are appended, so adding the same prop twice gives two entries.
    /// </summary>
    private void SetEquipData(StaticData.RoleAct role, AvatarEquipItem item, Dictionary<StaticData.RoleAct, List<AvatarEquipItem>> data) {

        item.itemUUID = item.propId;
        item.SetRingUUID();
        item.itemType = GameValueDefine.PROP_GROUP_TYPE.EQUIP;

        List<AvatarEquipItem> list ;
        if(data.ContainsKey(role)){
            list = data[role];
        }else{
            list = new List<AvatarEquipItem>();
            data.Add(role, list);
        }
        list.Add(item);
    }
    private static void SetAvatorEquip(StaticData.RoleAct role, AvatarEquipItem item, bool initSelf) {
        inst.SetEquipData(role,item,initSelf ? inst.equips : inst.otherPersonAttribute);        
    }
    #endregion

    /// <summary>
    /// Builds an uncached preview item from the prop table; the role argument is not used to build
    /// it.
    /// </summary>
    public static AvatarEquipItem NewAvatar(StaticData.RoleAct role, int propId) {
        PropItem propItem = PropItemHelper.GetGamePropItem(propId);
        return NewAvatar(role, propItem);
    }

    public static AvatarEquipItem NewAvatar(StaticData.RoleAct role, PropItem prop){
        AvatarEquipItem findItem = new AvatarEquipItem();
            findItem.equipPosition = prop.itemEquipType;
            findItem.propId = prop.propId;
            findItem.level = 0;
            findItem.number = 1;
            findItem.isBand = false;
            findItem.icon = prop.iconName;
        return findItem;
    }

    /// <summary>
    /// Copies level, bind flag, icon and gems from the bag item but takes the slot from the prop
    /// definition; with addToCache true the item joins the player's own equipment under the given
    /// role.
    /// </summary>
    public static AvatarEquipItem NewAvator(StaticData.RoleAct role, PacketItem item, PropItem prop, bool addToCache, long newEquiplimitTime)
    {
        AvatarEquipItem findItem = new AvatarEquipItem();
        findItem.equipPosition = prop.itemEquipType;
        findItem.propId = item.propId;
        findItem.level = item.level;
        findItem.number = 1;
        findItem.isBand = item.isBand;
        findItem.icon = item.icon;
        findItem.timeLimit = newEquiplimitTime;
        findItem.role = role;

        findItem.SetGem(item.GetGems());

        if (addToCache)
            SetAvatorEquip(role, findItem, true);
        return findItem;
    }

    /// <summary>
    /// 卸载装备
    /// </summary>
    /// <param name="itemUUID"></param>
    public static AvatarEquipItem RemoveEquip(StaticData.RoleAct role, long itemUUID)
    {
        // GetAvatorEquip returns the cached list itself when the role exists, so RemoveAt changes
        // the cache; only the first item with a matching UUID is removed, and null means nothing
        // matched.
        List<AvatarEquipItem> list = GetAvatorEquip(role);
        for (int i = 0; i < list.Count; i++)
        {
            AvatarEquipItem item = list[i];
            if (item.itemUUID == itemUUID)
            {
                list.RemoveAt(i);
                return item;
            }
        }
        return null;
    }

    public static List<AvatarEquipItem> GetHasEquipEffectAvator(StaticData.RoleAct role, bool isMyAttribute = true)
    {
        List<AvatarEquipItem> str;
        if (isMyAttribute)
        {
            inst.equips.TryGetValue(role, out str);
        }
        else
        {
            inst.otherPersonAttribute.TryGetValue(role, out str);
        }

        List<AvatarEquipItem> result = new List<AvatarEquipItem>();
        if (str != null)
        {
            foreach (AvatarEquipItem item in str)
            {
                // Skips the secondary weapon slot and every slot value above 5, keeping only the
                // slots that shape the hero's look.
                if (item.equipPosition == GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_SECOND || (int)item.equipPosition > 5)
                {
                    continue;
                }
                result.Add(item);
            }
        }
        return result;
    }

    public static List<AvatarEquipItem> GetEquipEffectAvatarsOrDefault(StaticData.RoleAct role, List<AvatarEquipItem> equips)
    {
        List<AvatarEquipItem> target = new List<AvatarEquipItem>();

        // Indexed by slot number: a non-zero entry marks a slot still needing a default. Slots 1,
        // 3, 4 and 5 start marked; 0 and 2 never get defaults. Example: equips in slots 1 and 3
        // clear those marks, so defaults are added for 4 and 5.
        int[] poss = new int[] { 0, 1, 0, 3, 4, 5 };
        if (equips != null)
        {
            foreach (AvatarEquipItem item in equips)
            {
                if (item.equipPosition == GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_SECOND || (int)item.equipPosition > 5)
                {
                    continue;
                }
                target.Add(item);
                poss[ (int)item.equipPosition ] = 0;
            }
        }

        foreach (int pos in poss)
        {
            if (pos > 0)
            {
                // The array value equals its index, so it is used as the slot to fetch a default
                // for.
                target.Add(GetDefaultEquipEffectAvatar(role, (GameValueDefine.ROLE_EQUIP)pos));
            }
        }

        return target;
    }

    public static AvatarEquipItem GetDefaultEquipEffectAvatar(StaticData.RoleAct role, GameValueDefine.ROLE_EQUIP equipPos)
    {
        // Looks up the hero's base attributes by role number to get the configured default
        // equipment for the slot.
        HeroAttrDefault def = HeroAttrHelper.GetHeroAttr((int)role);
        int defaultEquipID = def.GetDefaultEquipID(equipPos);
        return new AvatarEquipItem()
            {
                propId = defaultEquipID,
                equipPosition = equipPos,
                level = 0
            };
    }

    public static List<AvatarEquipItem> GetEquipEffectAvatars(List<AvatarEquipItem> equips, bool filter = true)
    {
        // With filter false the caller's own list instance is returned, not a copy.
        if(!filter)
            return equips;
        List<AvatarEquipItem> result = new List<AvatarEquipItem>();
        foreach (AvatarEquipItem item in equips)
        {
            if (item.equipPosition == GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_SECOND || (int)item.equipPosition > 5)
            {
                continue;
            }
            result.Add(item);
        }
        return result;
    }
    
    public static List<AvatarEquipItem> GetEquipEffectAvatarsWithPosFilter(StaticData.RoleAct role, List<AvatarEquipItem> equips, GameValueDefine.ROLE_EQUIP[] poss)
    {
        // Null or empty poss yields null rather than an empty list.
        if (poss == null || poss.Length <= 0)
        {
            return null;
        }

        List<AvatarEquipItem> result = new List<AvatarEquipItem>();
        bool select = false;
        // Output keeps the order of poss with exactly one item per requested slot: the first equip
        // in that slot, else the hero's default for it.
        for (int index = 0; index < poss.Length; index++)
        {
             select = false;
            if (equips!= null && equips.Count > 0)
            {
                foreach (AvatarEquipItem item in equips)
                {
                    if (item != null && item.equipPosition == poss[index])
                    {
                        result.Add(item);
                        select = true;
                        break;
                    }
                }
            }
            if (!select)
            {
                result.Add(GetDefaultEquipEffectAvatar(role, poss[index]));
            }
        }
        return result;
    }

    public static List<AvatarEquipItem> GetAvatorEquip(StaticData.RoleAct role, bool isMyAvator = true)
    {
        List<AvatarEquipItem> str;
        if (isMyAvator)
        {
            inst.equips.TryGetValue(role, out str);
        }
        else
        {
            inst.otherPersonAttribute.TryGetValue(role, out str);
        }
        // A missing role gets a new empty list that is not stored, so adding to it does not reach
        // the cache.
        return str == null ? new List<AvatarEquipItem>() : str;
    }

    /// <summary>
    /// Preview for trying on a prop: the new item comes first and any equipped item in the same
    /// slot is left out. Only the player's own equipment is used.
    /// </summary>
    public static List<AvatarEquipItem> GetAvatorEquipView(StaticData.RoleAct hero, int propId)
    {
        List<AvatarEquipItem> avtorList;
        if (inst.equips.TryGetValue(hero, out avtorList))
        {
            AvatarEquipItem showAvator = NewAvatar(hero, propId);       
            List<AvatarEquipItem> copyAvatorList = new List<AvatarEquipItem>();
            copyAvatorList.Add(showAvator);
            foreach (AvatarEquipItem item in avtorList)
            {
                if (item.equipPosition != showAvator.equipPosition)
                {
                    copyAvatorList.Add(item);
                }
            }
            return copyAvatorList;
        }
        else
        {
            avtorList = new List<AvatarEquipItem>();
            avtorList.Add(NewAvatar(hero, propId));
            return avtorList;
        }
    }

    public static AvatarEquipItem GetAvatorEquip(StaticData.RoleAct role, long itemUUID, bool isMyAvator = true)
    {
        List<AvatarEquipItem> list = null;
        if (isMyAvator)
        {
            inst.equips.TryGetValue(role, out list);
        }
        else
        {
            inst.otherPersonAttribute.TryGetValue(role, out list);
        }

        if (list != null)
        {
            foreach (AvatarEquipItem item in list)
            {
                if (item.itemUUID == itemUUID)
                {
                    return item;
                }
            }
        }
        return null;
    }

    public static AvatarEquipItem GetAvatorEquipByEquipPostion(StaticData.RoleAct role, GameValueDefine.ROLE_EQUIP postion)
    {
        if (inst.equips.ContainsKey(role))
        {
            foreach (AvatarEquipItem item in inst.equips[role])
            {
                if (item.equipPosition == postion)
                    return item;
            }
        }
        return null;
    }


    public static int GetAvatorEquipCntByEquipPostion(StaticData.RoleAct role, GameValueDefine.ROLE_EQUIP postion)
    {
        int cnt = 0;
        if (inst.equips.ContainsKey(role))
        {
            foreach (AvatarEquipItem item in inst.equips[role])
            {
                if (item.equipPosition == postion)
                    cnt++;
            }
        }
        return cnt;
    }

    public static bool hasAvatorEquip(StaticData.RoleAct role, int propId)
    {
        if (inst.equips.ContainsKey(role))
        {
            foreach (AvatarEquipItem item in inst.equips[role])
            {
                if (item.propId == propId)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Empties the role's list but keeps the key, so later adds reuse the same list object.
    /// </summary>
    private static void ClearEquip(StaticData.RoleAct role)
    {
        if (inst.equips.ContainsKey(role))
        {
            inst.equips[role].Clear();
        }
    }

    /// <summary>
    /// 初始化装备
    /// </summary>
    /// <param name="equips"></param>
    public static void InitAvatorEquip(string equips, bool initSelf)
    {        
        // The viewed-player set is reset on every call, even when only the player's own equipment
        // is being loaded.
        inst.otherPersonAttribute.Clear();
        if (initSelf)
        {
            inst.equips.Clear();
        }

        // Each ';'-separated segment holds a 3-character header followed by 17-character item
        // blocks. Example: a 37-character segment gives (37-3)/17 = 2 blocks at offsets 3 and 20;
        // any shorter tail is ignored.
        string[] allequips = StringUtil.Split(equips, ';', true);
        int length = allequips.Length;
        for (int indexOfRole = 0; indexOfRole < length; indexOfRole++)
        {
            string item = allequips[indexOfRole];
            if (string.IsNullOrEmpty(item))
                continue;
            for (int i = 0, size = (item.Length - 3) / 17; i < size; i++)
            {
                AvatarEquipItem equip = new AvatarEquipItem();
                PacketItemHelper.UnPackItem16Length(item.Substring(i * 17 + 3, 17), equip);
                equip.icon = PropItemHelper.GetGamePropItem(equip.propId).iconName;
                // The role written by the unpacker, not the segment's position, decides which role
                // list the item joins.
                SetAvatorEquip(equip.role, equip, initSelf);
            }
        }
    }

    /// <summary>
    /// 装备更换
    /// @parm role 英雄的战斗角色ID
    /// @parm equip 需要更换的装备
    /// </summary>
    public static void UpdateEquip(int role, string equip)
    {
        if (string.IsNullOrEmpty(equip))
            return;

        // Only the role passed in is cleared, while each new item is filed under the role decoded
        // from its block.
        ClearEquip((StaticData.RoleAct)role);
        for (int i = 0, size = (equip.Length - 3) / 17; i < size; i++)
        {
            AvatarEquipItem item = new AvatarEquipItem();
            PacketItemHelper.UnPackItem16Length(equip.Substring(i * 17 + 3, 17), item);
            item.icon = PropItemHelper.GetGamePropItem(item.propId).iconName;
            SetAvatorEquip(item.role, item, true);
        }
    }

    /// <summary>
    /// 装备更换镶嵌宝石
    /// @parm mainUUID UUID
    /// @parm role 玩家角色ID
    /// @parm oneOfEquip 需要更换的装备宝石
    /// </summary>
    public static AbsPacketItem UpdateAvatorEquip(int role, int mainUUID, string oneOfEquip)
    {
        // Looks up the item by UUID in the player's own equipment, drops its gems, then unpacks
        // the new block over it so its gems are rebuilt.
        AvatarEquipItem item = GetAvatorEquip((StaticData.RoleAct)role, mainUUID);
        item.ClearGem();
        PacketItemHelper.UnPackItem16Length(oneOfEquip, item);
        return item;
    }
        

    /// <summary>
    /// Parses a second format where each ';' segment is one comma-separated item, appending to
    /// outList grouped by decoded role; outList is not cleared first.
    /// </summary>
    public static void GetAvatorEquipOtherFormat(string otherFormatEquips, Dictionary<StaticData.RoleAct, List<AvatarEquipItem>> outList)
    {
        List<AvatarEquipItem> list = null;
        string[] allequips = StringUtil.Split(otherFormatEquips, ';', true);
        int length = allequips.Length;
        for (int i = 0; i < length; i++)
        {
            string item = allequips[i];
            if (string.IsNullOrEmpty(item))
                continue;
            AvatarEquipItem equip = new AvatarEquipItem();
            PacketItemHelper.UnPackItem12LengthForOtherFormat( StringUtil.Split(item, ',', true) , equip, true);
            try
            {
                StaticData.RoleAct role = equip.role;
                if (outList.ContainsKey(role))
                {
                    list = outList[role];
                }
                else
                {
                    list = new List<AvatarEquipItem>();
                    outList.Add(role, list);
                }

                list.Add(equip);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Clears only the player's own equipment; the viewed-player set stays until the next
    /// InitAvatorEquip.
    /// </summary>
    public static void Clear(){
        inst.equips.Clear();
    }
}
