/*
 * Keeps the static prop table in one shared instance. InitXmlProp turns a config row into a
 * PropItem, and SetGamePropItem indexes it by propId, by cooldown group and, for equipment, by
 * usable role. Strengthening star settings are kept separately by star level. Lookups return null
 * for unknown keys.
 */
using System.Collections.Generic;
using static StaticData;
using UnityEngine;

public class PropItemHelper
{
    private IDictionary<int, PropItem> gameItems = new Dictionary<int, PropItem>();

    private IDictionary<RoleAct, List<PropItem>> equipItems = new Dictionary<RoleAct, List<PropItem>>();

    private IDictionary<int, List<int>> cdTimeList = new Dictionary<int, List<int>>();

    private IDictionary<int, StrongStarCfg> strongStar = new Dictionary<int, StrongStarCfg>();

    private static readonly PropItemHelper inst = new PropItemHelper();

    /// <summary>
    /// A propId already registered is ignored, so the first definition wins. A propCDId of -1 puts
    /// the prop in no cooldown group, and only EQUIP-group props enter equipItems, keyed by
    /// useRoleLimit.
    /// </summary>
    public static void SetGamePropItem(int propId, PropItem item)
    {
        if (inst.gameItems.ContainsKey(propId))
        {
            return;
        }
        inst.gameItems.Add(propId, item);
        if (item.propCDId != -1)
        {
            List<int> value = null;
            if (!inst.cdTimeList.TryGetValue(item.propCDId, out value))
            {
                value = new List<int>();
                inst.cdTimeList.Add(item.propCDId, value);
            }
            value.Add(item.propId);
        }
        if (item.itemGroupType != GameValueDefine.PROP_GROUP_TYPE.EQUIP)
        {
            return;
        }
        List<PropItem> value2 = null;
        if (!inst.equipItems.TryGetValue(item.useRoleLimit, out value2))
        {
            value2 = new List<PropItem>();
            inst.equipItems.Add(item.useRoleLimit, value2);
        }
        value2.Add(item);
    }

    public static bool HasCDTimeProp(int propCdID, int propId)
    {
        // False when the cooldown group is unknown or does not list the prop.
        return inst.cdTimeList.ContainsKey(propCdID) ? inst.cdTimeList[propCdID].Contains(propId) : false;
    }

    public static PropItem GetGamePropItem(int propId)
    {
        return inst.gameItems.ContainsKey(propId) ? inst.gameItems[propId] : null;
    }

    public static PropItem[] GetAllGamePropItem()
    {
        // Null when no props are loaded; otherwise a new array copied from the values.
        if (inst.gameItems.Count == 0)
        {
            return null;
        }
        PropItem[] array = new PropItem[inst.gameItems.Values.Count];
        inst.gameItems.Values.CopyTo(array, 0);
        return array;
    }

    public static PropItem GetGamePropByClassType(GameValueDefine.PROP_CLASS_TYPE type)
    {
        // Returns the first prop of the class in dictionary enumeration order, or null.
        foreach (KeyValuePair<int, PropItem> gameItem in inst.gameItems)
        {
            if (gameItem.Value.itemClass == type)
            {
                return gameItem.Value;
            }
        }
        return null;
    }

    public static List<PropItem> GetSuiteEquips(RoleAct role, int suiteId)
    {
        // Null when the role has no equipment; otherwise a new list of its equipment in the given
        // suite. GetSuiteEquipDefault does the same for suite 1.
        return inst.equipItems.ContainsKey(role) ? inst.equipItems[role].FindAll((PropItem r) => r.armorSuite == suiteId) : null;
    }

    public static List<PropItem> GetSuiteEquipDefault(RoleAct role)
    {
        return inst.equipItems.ContainsKey(role) ? inst.equipItems[role].FindAll((PropItem r) => r.armorSuite == 1) : null;
    }

    public static bool HasGamePropData()
    {
        return inst.gameItems.Count != 0;
    }

    public static PropItem InitEquipEffect(int propId)
    {
        // A negative id returns null silently, while an unknown non-negative id logs an error
        // before returning null.
        if (propId < 0)
        {
            return null;
        }
        PropItem gamePropItem = GetGamePropItem(propId);
        if (gamePropItem == null)
        {
            UnityEngine.Debug.LogError("InitEquipEffect error, prop can not found, propId:  " + propId);
        }
        return gamePropItem;
    }

    public static void InitXmlProp(string id, string title, string desc, string iconName, string sellPrice, string itemClass, string groupType, string equipType, string holeCnt, string itemStack, string itemLvl, string itemMaxLvl, string useLvl, string useRole, string propCdId, string propOperation)
    {
        // Numeric fields go through int.Parse, so an empty or non-numeric string throws.
        // propOperation needs at least nine chars, and a flag is true only when its char is '1'
        // (code 48 is '0'). For example, "100010000" sets isBinding and canMelting and clears the
        // rest.
        PropItem propItem = new PropItem();
        propItem.propId = int.Parse(id);
        propItem.propName = title;
        propItem.propDesc = (string.IsNullOrEmpty(desc) ? string.Empty : desc);
        propItem.iconName = iconName;
        propItem.propCDId = int.Parse(propCdId);
        propItem.sellToSystemPrice = int.Parse(sellPrice);
        propItem.itemClass = (GameValueDefine.PROP_CLASS_TYPE)int.Parse(itemClass);
        propItem.itemGroupType = (GameValueDefine.PROP_GROUP_TYPE)int.Parse(groupType);
        propItem.itemEquipType = (GameValueDefine.ROLE_EQUIP)int.Parse(equipType);
        propItem.itemHole = int.Parse(holeCnt);
        propItem.stackMaxCnt = int.Parse(itemStack);
        propItem.propLvl = int.Parse(itemLvl);
        propItem.propMaxLvl = int.Parse(itemMaxLvl);
        propItem.useLvl = int.Parse(useLvl);
        propItem.useRoleLimit = (RoleAct)int.Parse(useRole);
        char[] array = propOperation.ToCharArray();
        propItem.isBinding = array[0] - 48 == 1;
        propItem.canDiscard = array[1] - 48 == 1;
        propItem.canUse = array[2] - 48 == 1;
        propItem.canSynthesis = array[3] - 48 == 1;
        propItem.canMelting = array[4] - 48 == 1;
        propItem.canPickAndUse = array[5] - 48 == 1;
        propItem.isUsedDestory = array[6] - 48 == 1;
        propItem.canHitStar = array[7] - 48 == 1;
        propItem.showPacket = array[8] - 48 == 1;
        SetGamePropItem(propItem.propId, propItem);
    }

    public static void InitStrongStarCfg(int starLvl, string gemId, float succRate, float addSuccRate, int needMaxCnt, int needMoney, float attrRaisePer, float attackSpdT)
    {
        // Dictionary.Add throws on a repeated star level; an empty gemId is stored as 0.
        inst.strongStar.Add(starLvl, new StrongStarCfg
        {
            starLvl = starLvl,
            gemId = (string.IsNullOrEmpty(gemId) ? 0 : int.Parse(gemId)),
            succRate = succRate,
            addSuccRate = addSuccRate,
            needMaxCnt = needMaxCnt,
            needMoney = needMoney,
            attrRaisePer = attrRaisePer,
            attackSpdT = attackSpdT
        });
    }

    public static StrongStarCfg GetStrongStarCfg(int starLvl)
    {
        // Null for a star level with no configuration.
        return inst.strongStar.ContainsKey(starLvl) ? inst.strongStar[starLvl] : null;
    }
}
