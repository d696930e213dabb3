/*
 * Keeps the player's bag in memory in one shared instance. Each item is stored once by UUID in
 * items and also listed under its PROP_GROUP_TYPE, its PROP_CLASS_TYPE and, for strong-type items,
 * STRONG_category. Server data arrives as comma-separated strings: AddPacketItem splits them,
 * decodes them with the UnPack methods and fills them from the PropItemHelper table, then
 * SetPacketItem indexes them. Equip swaps move items between the bag and AvatorItemHelper. Adds
 * and removes must go through SetPacketItem and RemoveItem so the indexes stay in step, and some
 * lookups hand back the index lists themselves.
 */
using System.Collections.Generic;
using Common.ClientHandler;
using GameProtocol;
using static StaticData;

/// <summary>
/// 背包物品
/// </summary>
public class PacketItemHelper
{
	private Callback<bool> GET_PACKET_RETURN;

	/// <summary>
	/// 背包物品
	/// </summary>
	private IDictionary<long, PacketItem> items = new Dictionary<long, PacketItem>();

	/// <summary>
	/// 按PropClassType分类
	/// </summary>
	private IDictionary<GameValueDefine.PROP_CLASS_TYPE, List<PacketItem>> itemClassType = new Dictionary<GameValueDefine.PROP_CLASS_TYPE, List<PacketItem>>();

	/// <summary>
	/// 按PropType分类
	/// </summary>
	private IDictionary<GameValueDefine.PROP_GROUP_TYPE, List<PacketItem>> itemType = new Dictionary<GameValueDefine.PROP_GROUP_TYPE, List<PacketItem>>();

	/// <summary>
	/// Reused result buffer for GetAllPacketItem; it is cleared and refilled on each call, so a
	/// list returned earlier changes with the next call.
	/// </summary>
	private List<PacketItem> allItems = new List<PacketItem>();

	/// <summary>
	/// The single instance whose collections every static method reads and writes.
	/// </summary>
	private static readonly PacketItemHelper inst = new PacketItemHelper();

	/// <summary>
	/// Zero-length array used only as the monitor for lock in Clear and AddPacketItem(string[]).
	/// </summary>
	private byte[] lockObj = new byte[0];

	/// <summary>
	/// Indexes a new item under its UUID, its group list and its class list, plus STRONG_category
	/// when isStrongType is set. A UUID already present is ignored, so the first object stays.
	/// Lists are created on first use, and SetSortOrder is called on the item before its lists are
	/// re-sorted with PacketItem.Sort.
	/// </summary>
	private static void SetPacketItem(long itemUUID, PacketItem item)
	{
		if (inst.items.ContainsKey(itemUUID))
		{
			return;
		}
		inst.items.Add(itemUUID, item);
		List<PacketItem> value;
		if (!inst.itemType.TryGetValue(item.itemType, out value))
		{
			value = new List<PacketItem>();
			inst.itemType.Add(item.itemType, value);
		}
		value.Add(item);
		item.SetSortOrder();
		value.Sort(PacketItem.Sort);
		List<PacketItem> value2;
		if (!inst.itemClassType.TryGetValue(item.itemClassType, out value2))
		{
			value2 = new List<PacketItem>();
			inst.itemClassType.Add(item.itemClassType, value2);
		}
		value2.Add(item);
		value2.Sort(PacketItem.Sort);
		// Strong-type items are listed a second time under STRONG_category, and RemoveItem takes
		// them out of that list too.
		if (item.isStrongType)
		{
			if (!inst.itemClassType.TryGetValue(GameValueDefine.PROP_CLASS_TYPE.STRONG_category, out value2))
			{
				value2 = new List<PacketItem>();
				inst.itemClassType.Add(GameValueDefine.PROP_CLASS_TYPE.STRONG_category, value2);
			}
			value2.Add(item);
		}
		value2.Sort(PacketItem.Sort);
	}

	/// <summary>
	/// 获取可以镶嵌的宝石
	/// </summary>
	/// <returns></returns>
	public static List<PacketItem> GetCanMeltingGem()
	{
		// Scans every bag item and keeps those whose prop config has canMelting set. The result is
		// a new list sorted with PacketItem.Sort, empty when none match. Each propId must exist in
		// PropItemHelper, since the returned config is read without a null check.
		List<PacketItem> result = new List<PacketItem>();
		foreach (PacketItem value in inst.items.Values)
		{
			if (PropItemHelper.GetGamePropItem(value.propId).canMelting)
			{
				result.Add(value);
			}
		}
		result.Sort(PacketItem.Sort);
		return result;
	}

	/// <summary>
	/// 获取联动宝石
	/// </summary>
	/// <param name="propId">物品ID</param>
	/// <returns></returns>
	public static List<PacketItem> GetAssociateSelectGem(string propId)
	{
		// propId is parsed as an int, so it must be a decimal number string. A candidate is kept
		// only if its prop can be melted, has the same propLvl as this prop, and
		// MeltingGemItemHelper.HasMeltingGemByGroup accepts the pair of ids; the new list is
		// sorted before return.
		PropItem gamePropItem = PropItemHelper.GetGamePropItem(int.Parse(propId));
		List<PacketItem> list = new List<PacketItem>();
		foreach (PacketItem value in inst.items.Values)
		{
			PropItem gamePropItem2 = PropItemHelper.GetGamePropItem(value.propId);
			if (!gamePropItem2.canMelting || gamePropItem2.propLvl != gamePropItem.propLvl)
			{
				continue;
			}
			if (MeltingGemItemHelper.HasMeltingGemByGroup(propId, value.propId.ToString()))
			{
				list.Add(value);
			}
		}
		list.Sort(PacketItem.Sort);
		return list;
	}

	/// <summary>
	/// 通过UUID获取从服务器传递过来的背包Item
	/// </summary>
	public static PacketItem GetPacketItemByUUID(long itemUUID)
	{
		// Returns null for an unknown UUID instead of throwing.
		return (!inst.items.ContainsKey(itemUUID)) ? null : inst.items[itemUUID];
	}

	public static void SortItem(GameValueDefine.PROP_GROUP_TYPE groupType)
	{
		// The group must already have a list; an unseen group throws KeyNotFoundException from the
		// indexer.
		inst.itemType[groupType].Sort(PacketItem.Sort);
	}

	/// <summary>
	/// 获取所有从服务器传递过来的背包物品
	/// </summary>
	/// <returns></returns>
	public static List<PacketItem> GetAllPacketItem()
	{
		// An empty bag yields null, not an empty list. Otherwise the shared buffer is rebuilt in a
		// fixed group order: EQUIP, STUFF, ARTICLE, RUNE, MISSION, with each group in its own
		// sorted order. Groups absent from itemType are skipped, and any other group value is left
		// out.
		if (inst.items.Count == 0)
		{
			return null;
		}
		inst.allItems.Clear();
		if (inst.itemType.ContainsKey(GameValueDefine.PROP_GROUP_TYPE.EQUIP))
		{
			inst.allItems.AddRange(GetPacketByType(GameValueDefine.PROP_GROUP_TYPE.EQUIP));
		}
		if (inst.itemType.ContainsKey(GameValueDefine.PROP_GROUP_TYPE.STUFF))
		{
			inst.allItems.AddRange(GetPacketByType(GameValueDefine.PROP_GROUP_TYPE.STUFF));
		}
		if (inst.itemType.ContainsKey(GameValueDefine.PROP_GROUP_TYPE.ARTICLE))
		{
			inst.allItems.AddRange(GetPacketByType(GameValueDefine.PROP_GROUP_TYPE.ARTICLE));
		}
		if (inst.itemType.ContainsKey(GameValueDefine.PROP_GROUP_TYPE.RUNE))
		{
			inst.allItems.AddRange(GetPacketByType(GameValueDefine.PROP_GROUP_TYPE.RUNE));
		}
		if (inst.itemType.ContainsKey(GameValueDefine.PROP_GROUP_TYPE.MISSION))
		{
			inst.allItems.AddRange(GetPacketByType(GameValueDefine.PROP_GROUP_TYPE.MISSION));
		}
		return inst.allItems;
	}

	/// <summary>
	/// 通过ItemClassType获取背包物品
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static List<PacketItem> GetPacketByClassType(params GameValueDefine.PROP_CLASS_TYPE[] type)
	{
		// With exactly one type, the index list itself is returned (or null if that class has
		// none), so callers must not modify it. With several types, a new list joins each present
		// class list in argument order and is never null; WEAPON plus RING gives all weapons, then
		// all rings. An item in two requested lists, such as a strong-type item asked for with
		// both its own class and STRONG_category, appears twice, and no types gives an empty list.
		if (type.Length == 1)
		{
			List<PacketItem> value2 = null;
			inst.itemClassType.TryGetValue(type[0], out value2);
			return value2;
		}
		List<PacketItem> list = new List<PacketItem>();
		foreach (GameValueDefine.PROP_CLASS_TYPE key in type)
		{
			List<PacketItem> value = null;
			if (inst.itemClassType.TryGetValue(key, out value))
			{
				list.AddRange(value);
			}
		}
		return list;
	}

	public static List<PacketItem> GetPacketByClassType(RoleAct role, params GameValueDefine.PROP_CLASS_TYPE[] type)
	{
		List<PacketItem> packetByClassType = GetPacketByClassType(type);
		// Keeps items bound to the given role or usable by RoleAct.AnyOne. FindAll makes a new
		// list, so this overload never hands back the index list itself.
		return (packetByClassType != null) ? packetByClassType.FindAll((PacketItem r) => r.role == role || r.role == RoleAct.AnyOne) : null;
	}

	/// <summary>
	/// 通过装备穿着位置获取PropClassType
	/// </summary>
	/// <returns>The class type by equip position.</returns>
	public static GameValueDefine.PROP_CLASS_TYPE GetClassTypeByEquipPosition(GameValueDefine.ROLE_EQUIP equipPos)
	{
		// Both weapon slots map to WEAPON; any slot not listed here falls back to
		// FIGHT_Consumables.
		switch (equipPos)
		{
		case GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN:
		case GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_SECOND:
			return GameValueDefine.PROP_CLASS_TYPE.WEAPON;
		case GameValueDefine.ROLE_EQUIP.EQUIP_HEAD:
			return GameValueDefine.PROP_CLASS_TYPE.HEAD;
		case GameValueDefine.ROLE_EQUIP.EQUIP_BODY:
			return GameValueDefine.PROP_CLASS_TYPE.BODY;
		case GameValueDefine.ROLE_EQUIP.EQUIP_BELT:
			return GameValueDefine.PROP_CLASS_TYPE.BELT;
		case GameValueDefine.ROLE_EQUIP.EQUIP_FOOT:
			return GameValueDefine.PROP_CLASS_TYPE.FOOT;
		case GameValueDefine.ROLE_EQUIP.EQUIP_LEG:
			return GameValueDefine.PROP_CLASS_TYPE.LEG;
		case GameValueDefine.ROLE_EQUIP.EQUIP_RING:
			return GameValueDefine.PROP_CLASS_TYPE.RING;
		default:
			return GameValueDefine.PROP_CLASS_TYPE.FIGHT_Consumables;
		}
	}

	/// <summary>
	/// 获取某种颜色的宝石
	/// </summary>
	/// <param name="type">物品类型</param>
	/// <param name="color">颜色</param>
	/// <returns></returns>
	public static List<PacketItem> GetGemByColor(GameValueDefine.PROP_CLASS_TYPE type, GameValueDefine.GEM_COLOR color)
	{
		// Null when the class has no list; otherwise a new list of items whose prop gemColor
		// equals color, sorted with PacketItem.Sort.
		List<PacketItem> packetByClassType = GetPacketByClassType(type);
		if (packetByClassType == null)
		{
			return null;
		}
		List<PacketItem> list = new List<PacketItem>();
		foreach (PacketItem item in packetByClassType)
		{
			if (PropItemHelper.GetGamePropItem(item.propId).gemColor == color)
			{
				list.Add(item);
			}
		}
		list.Sort(PacketItem.Sort);
		return list;
	}

	/// <summary>
	/// 通过物品类型获取背包物品
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static List<PacketItem> GetPacketByType(GameValueDefine.PROP_GROUP_TYPE type)
	{
		// Returns the stored group list itself, kept sorted by SetPacketItem and SortItem, or null
		// for a group never seen.
		if (inst.itemType.ContainsKey(type))
		{
			return inst.itemType[type];
		}
		return null;
	}

	public static List<PacketItem> GetPacketByType(GameValueDefine.PROP_GROUP_TYPE type, RoleAct role)
	{
		// Unlike the class-type overload, this matches the role exactly, so items with
		// RoleAct.AnyOne are included only when role is AnyOne.
		return (!inst.itemType.ContainsKey(type)) ? null : inst.itemType[type].FindAll((PacketItem r) => r.role == role);
	}

	/// <summary>
	/// 根据propId 获取拥有物品的总数
	/// </summary>
	/// <param name="propId"></param>
	/// <returns></returns>
	public static int GetItemAllCnt(int propId)
	{
		// Adds number across every stack of the prop, since several UUIDs can share one propId;
		// stacks of 5 and 3 give 8, and no match gives 0.
		int num = 0;
		foreach (PacketItem value in inst.items.Values)
		{
			if (value.propId == propId)
			{
				num += value.number;
			}
		}
		return num;
	}

	/// <summary>
	/// 根据propId，返回所有物品
	/// </summary>
	/// <param name="propId"></param>
	/// <returns></returns>
	public static List<PacketItem> GetItemByPropId(int propId)
	{
		// Returns a new list of every stack with this propId, empty when there is none, in
		// dictionary enumeration order rather than sort order.
		List<PacketItem> list = new List<PacketItem>();
		foreach (PacketItem value in inst.items.Values)
		{
			if (value.propId == propId)
			{
				list.Add(value);
			}
		}
		return list;
	}

	/// <summary>
	/// 根据propId，返回第一个找到的item
	/// </summary>
	/// <param name="propId"></param>
	/// <returns></returns>
	public static PacketItem GetItem0ByPropId(int propId)
	{
		// Returns whichever matching stack the dictionary enumerates first, which need not be
		// first in the sorted lists; null when none match.
		foreach (PacketItem value in inst.items.Values)
		{
			if (value.propId == propId)
			{
				return value;
			}
		}
		return null;
	}

	/// <summary>
	/// 根据propId和等级，返回第一个找到的item
	/// </summary>
	/// <param name="propId"></param>
	/// <returns></returns>
	public static PacketItem GetItem0ByPropIdAndLv(int propId, int lv)
	{
		// Same search as GetItem0ByPropId, but both propId and level must match.
		foreach (PacketItem value in inst.items.Values)
		{
			if (value.propId == propId && value.level == lv)
			{
				return value;
			}
		}
		return null;
	}

	/// <summary>
	/// 获取魔晶或强化魔晶的总数
	/// </summary>
	/// <param name="type">魔晶(MOJING_STONE)或强化魔晶(STRONG_MOJING_STONE)</param>
	/// <returns></returns>
	public static int GetMoJinOrHighMoJinCnt(GameValueDefine.PROP_CLASS_TYPE type)
	{
		// Only the STUFF group is scanned, so items of the requested class in other groups are not
		// counted. Returns 0 when the bag has no STUFF list.
		List<PacketItem> packetByType = GetPacketByType(GameValueDefine.PROP_GROUP_TYPE.STUFF);
		if (packetByType == null)
		{
			return 0;
		}
		int num = 0;
		foreach (PacketItem item in packetByType)
		{
			// A propId missing from the prop table makes GetGamePropItem return null and the
			// property read throw. The catch logs it and skips that item, so the rest are still
			// counted.
			try
			{
				if (PropItemHelper.GetGamePropItem(item.propId).itemClass == type)
				{
					num += item.number;
				}
			}
			catch
			{
				UnityEngine.Debug.LogError("GetMoJinOrHighMoJinCnt error, no prop id data, prop id:  " + item.propId);
			}
		}
		return num;
	}

	public static void Clear()
	{
		// Empties the UUID map, both category indexes and the shared buffer together under the
		// lock, so no index keeps pointing at removed items.
		lock (inst.lockObj)
		{
			inst.items.Clear();
			inst.itemType.Clear();
			inst.itemClassType.Clear();
			inst.allItems.Clear();
		}
	}

	public static PacketItem AddPacketItem(string equip)
	{
		// Null or empty input returns null; otherwise the comma-separated fields go to the array
		// overload.
		if (string.IsNullOrEmpty(equip))
		{
			return null;
		}
		return AddPacketItem(StringUtil.Split(equip, ',', true));
	}

	public static PacketItem AddPacketItem(string[] content)
	{
		// Field 0 is the UUID and field 1 the packed item string. Field 2 picks the decoder: 16
		// selects UnPackItem16Length, any other value UnPackItem3Length. Field 3 becomes getCnt,
		// and fewer than four fields or non-numeric ones throw. A UUID already in the bag updates
		// that object in place and removes it when its number drops to 0 or below. A new UUID is
		// filled from its prop config, which must exist, before SetPacketItem indexes it.
		lock (inst.lockObj)
		{
			PacketItem packetItem = new PacketItem();
			packetItem.itemUUID = long.Parse(content[0]);
			int num = int.Parse(content[2]);
			int num2 = int.Parse(content[3]);
			if (num == 16)
			{
				UnPackItem16Length(content[1], packetItem);
			}
			else
			{
				UnPackItem3Length(content[1], packetItem);
			}
			PacketItem packetItemByUUID = GetPacketItemByUUID(packetItem.itemUUID);
			if (packetItemByUUID != null)
			{
				packetItemByUUID.getCnt = num2;
				packetItemByUUID.number = packetItem.number;
				packetItemByUUID.level = packetItem.level;
				packetItemByUUID.SetGem(packetItem.GetGems());
				packetItemByUUID.isExist = true;
				if (packetItemByUUID.number <= 0)
				{
					RemoveItem(packetItem.itemUUID);
				}
				return packetItemByUUID;
			}
			PropItem gamePropItem = PropItemHelper.GetGamePropItem(packetItem.propId);
			packetItem.name = gamePropItem.propName;
			packetItem.getCnt = num2;
			packetItem.itemType = gamePropItem.itemGroupType;
			packetItem.itemClassType = gamePropItem.itemClass;
			packetItem.canDrop = gamePropItem.canDiscard;
			packetItem.canSell = gamePropItem.canSell;
			packetItem.canUse = gamePropItem.canUse;
			packetItem.icon = gamePropItem.iconName;
			SetPacketItem(packetItem.itemUUID, packetItem);
			return packetItem;
		}
	}

	public static void SubPacketItem(long id, int cnt, bool isItemUUID)
	{
		// Decrements only the first matching item: by UUID when isItemUUID is true, otherwise by
		// propId. The loop breaks right after the change, so enumeration stops once RemoveItem has
		// altered the dictionary. Taking 5 from a stack of 3 leaves -2, and the item is removed.
		foreach (PacketItem value in inst.items.Values)
		{
			if (isItemUUID)
			{
				if (value.itemUUID != id)
				{
					continue;
				}
			}
			else if (value.propId != id)
			{
				continue;
			}
			value.number -= cnt;
			if (value.number <= 0)
			{
				RemoveItem(value.itemUUID);
			}
			break;
		}
	}

	public static void RemoveItem(long itemUUID)
	{
		// The UUID must be in the bag; the dictionary indexer throws KeyNotFoundException
		// otherwise.
		RemoveItem(inst.items[itemUUID]);
	}

	public static void RemoveItem(PacketItem item)
	{
		// Each list is looked up by indexer, so the item's itemType and itemClassType must still
		// name lists it sits in, or the lookup throws.
		inst.items.Remove(item.itemUUID);
		inst.itemType[item.itemType].Remove(item);
		inst.itemClassType[item.itemClassType].Remove(item);
		if (item.isStrongType)
		{
			inst.itemClassType[GameValueDefine.PROP_CLASS_TYPE.STRONG_category].Remove(item);
		}
	}

	public static void DecreaseItemCount(long itemUUID, int count)
	{
		// The UUID must exist, as the item is dereferenced unchecked. A count equal to or above
		// the stack size removes the stack: 4 from 4 removes it, while 2 from 4 leaves 2.
		PacketItem packetItemByUUID = GetPacketItemByUUID(itemUUID);
		PropItem gamePropItem = PropItemHelper.GetGamePropItem(packetItemByUUID.propId);
		if (count >= packetItemByUUID.number)
		{
			RemoveItem(itemUUID);
		}
		else
		{
			packetItemByUUID.number = packetItemByUUID.number - count;
		}
	}

	/// <summary>
	/// 让则上装备上取下，放到背包
	/// </summary>
	/// <returns>The wear for bag.</returns>
	/// <param name="equip">Equip.</param>
	public static PacketItem AddPacketItem(AvatarEquipItem equip)
	{
		// Builds a bag entry from a removed equipment piece as a single unequipped item. The gem
		// array is cloned so the entry and the equipment do not share one array. Display and
		// permission fields come from the prop config for equip.propId, which must exist.
		PacketItem packetItem = new PacketItem();
		PropItem gamePropItem = PropItemHelper.GetGamePropItem(equip.propId);
		packetItem.itemUUID = equip.itemUUID;
		packetItem.timeLimit = equip.timeLimit;
		packetItem.propId = equip.propId;
		packetItem.SetGem(equip.GetGems().Clone() as int[]);
		packetItem.level = equip.level;
		packetItem.itemType = gamePropItem.itemGroupType;
		packetItem.itemClassType = gamePropItem.itemClass;
		packetItem.role = equip.role;
		packetItem.canDrop = gamePropItem.canDiscard;
		packetItem.canSell = gamePropItem.canSell;
		packetItem.canUse = gamePropItem.canUse;
		packetItem.isBand = gamePropItem.isBinding;
		packetItem.name = gamePropItem.propName;
		packetItem.icon = gamePropItem.iconName;
		packetItem.number = 1;
		packetItem.equiped = false;
		packetItem.SetSortOrder();
		SetPacketItem(packetItem.itemUUID, packetItem);
		SortItem(packetItem.itemType);
		return packetItem;
	}

	public static AvatarEquipItem UnEquip(long itemUUID, RoleAct role)
	{
		// Takes the piece off the role through AvatorItemHelper and puts it into the bag; the
		// removed equipment object is what is returned.
		AvatarEquipItem avatarEquipItem = AvatorItemHelper.RemoveEquip(role, itemUUID);
		AddPacketItem(avatarEquipItem);
		return avatarEquipItem;
	}

	public static AvatarEquipItem ChangeEquip(long itemUUID, RoleAct role, int backEquipCnt, long newEquiplimitTime)
	{
		// Equips a bag item, swapping it with whatever the target role wears in the prop's
		// itemEquipType slot. The role is the item's own unless it is RoleAct.AnyOne, in which
		// case the role argument is used.
		PacketItem packetItemByUUID = GetPacketItemByUUID(itemUUID);
		PropItem gamePropItem = PropItemHelper.GetGamePropItem(packetItemByUUID.propId);
		AvatarEquipItem avatarEquipItem = AvatorItemHelper.GetAvatorEquipByEquipPostion((packetItemByUUID.role != RoleAct.AnyOne) ? packetItemByUUID.role : role, gamePropItem.itemEquipType);
		if (avatarEquipItem != null)
		{
			// The old equipment's prop, level, time limit and a clone of its gems are saved first,
			// because the next lines overwrite the equipment object with the bag item's values.
			int propId = avatarEquipItem.propId;
			int level = avatarEquipItem.level;
			long timeLimit = avatarEquipItem.timeLimit;
			int[] array = avatarEquipItem.GetGems().Clone() as int[];
			avatarEquipItem.equipPosition = gamePropItem.itemEquipType;
			avatarEquipItem.itemUUID = packetItemByUUID.itemUUID;
			avatarEquipItem.propId = packetItemByUUID.propId;
			avatarEquipItem.icon = packetItemByUUID.icon;
			avatarEquipItem.level = packetItemByUUID.level;
			avatarEquipItem.timeLimit = packetItemByUUID.timeLimit;
			avatarEquipItem.SetGem(packetItemByUUID.GetGems().Clone() as int[]);
			// With backEquipCnt of 0 or less, the bag item is just removed. Otherwise the same
			// PacketItem object, still keyed by its own UUID, is refilled with the saved equipment
			// data and that prop's config, reset to one unequipped item, and its group list is
			// re-sorted.
			if (backEquipCnt <= 0)
			{
				RemoveItem(itemUUID);
			}
			else
			{
				gamePropItem = PropItemHelper.GetGamePropItem(propId);
				packetItemByUUID.timeLimit = timeLimit;
				packetItemByUUID.propId = propId;
				packetItemByUUID.SetGem(array);
				packetItemByUUID.level = level;
				packetItemByUUID.itemType = gamePropItem.itemGroupType;
				packetItemByUUID.canDrop = gamePropItem.canDiscard;
				packetItemByUUID.canSell = gamePropItem.canSell;
				packetItemByUUID.canUse = gamePropItem.canUse;
				packetItemByUUID.isBand = gamePropItem.isBinding;
				packetItemByUUID.name = gamePropItem.propName;
				packetItemByUUID.icon = gamePropItem.iconName;
				packetItemByUUID.number = 1;
				packetItemByUUID.equiped = false;
				packetItemByUUID.SetSortOrder();
				SortItem(packetItemByUUID.itemType);
			}
		}
		else
		{
			// An empty slot gets a new equipment entry built from the bag item, which then leaves
			// the bag.
			avatarEquipItem = AvatorItemHelper.NewAvator((packetItemByUUID.role != RoleAct.AnyOne) ? packetItemByUUID.role : role, packetItemByUUID, gamePropItem, true, newEquiplimitTime);
			RemoveItem(packetItemByUUID.itemUUID);
		}
		return avatarEquipItem;
	}

	public static void UnPackItem16Length(string itemPackage, AbsPacketItem item)
	{
		System.Text.StringBuilder stringBuilder = null;
		// Each char holds one field as its code minus 128, by position: 0 propId, 1 binding flag
		// (1 means bound), 2 level, 3 unused, 4 number, 5 to 9 the gems in order, 10 postion, 11
		// role and 12 to 15 time-limit parts. Position 16 is an equip position, read only when the
		// string is longer than 16 chars and item is an AvatarEquipItem; later chars are ignored.
		char[] array = itemPackage.ToCharArray();
		int num2 = 0;
		for (int i = 0; i < array.Length; i++)
		{
			int num3 = array[i] - 128;
			switch (i)
			{
			case 0:
				item.propId = num3;
				break;
			case 1:
				item.isBand = ((num3 == 1) ? true : false);
				break;
			case 2:
				item.level = num3;
				break;
			case 3:
				break;
			case 4:
				item.number = num3;
				break;
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				item.SetGem(num2++, num3, false);
				break;
			case 10:
				item.postion = num3;
				break;
			case 11:
				item.role = (RoleAct)num3;
				break;
			case 12:
			case 13:
			case 14:
			case 15:
				// The time limit is built only if part 12 is above 0. Each part is appended in
				// decimal, with one '0' in front when below 1000: parts 1, 1234, 5, 0 give "01",
				// "1234", "05", "00" and a timeLimit of 112340500.
				if (i == 12 && num3 > 0)
				{
					stringBuilder = new System.Text.StringBuilder();
				}
				if (stringBuilder != null)
				{
					if (num3 < 1000)
					{
						stringBuilder.Append('0').Append(num3);
					}
					else
					{
						stringBuilder.Append(num3);
					}
				}
				break;
			case 16:
				((AvatarEquipItem)item).equipPosition = (GameValueDefine.ROLE_EQUIP)num3;
				break;
			}
		}
		if (stringBuilder != null)
		{
			item.timeLimit = long.Parse(stringBuilder.ToString());
		}
	}

	public static void UnPackItem12LengthForOtherFormat(string[] itemPackage, AbsPacketItem item, bool orderGem)
	{
		// Uses the same field layout as UnPackItem16Length, but each field is an already split
		// decimal string parsed with int.Parse. Positions 12 to 15 are skipped, so no time limit
		// is set, and position 16 again requires item to be an AvatarEquipItem.
		int num2 = 0;
		for (int i = 0; i < itemPackage.Length; i++)
		{
			int num3 = int.Parse(itemPackage[i]);
			switch (i)
			{
			case 0:
				item.propId = num3;
				break;
			case 1:
				item.isBand = ((num3 == 1) ? true : false);
				break;
			case 2:
				item.level = num3;
				break;
			case 3:
				break;
			case 4:
				item.number = num3;
				break;
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				item.SetGem(num2++, num3, false);
				break;
			case 10:
				item.postion = num3;
				break;
			case 11:
				item.role = (RoleAct)num3;
				break;
			case 12:
			case 13:
			case 14:
			case 15:
				break;
			case 16:
				((AvatarEquipItem)item).equipPosition = (GameValueDefine.ROLE_EQUIP)num3;
				break;
			}
		}
	}

	public static void UnPackItem3Length(string itemPackage, PacketItem item)
	{
		// Short form: char codes minus 128 give propId, number and postion in that order. Extra
		// chars are ignored, and a shorter string leaves the later fields unset.
		char[] array = itemPackage.ToCharArray();
		for (int i = 0; i < array.Length; i++)
		{
			int num = array[i] - 128;
			switch (i)
			{
			case 0:
				item.propId = num;
				break;
			case 1:
				item.number = num;
				break;
			case 2:
				item.postion = num;
				break;
			}
		}
	}
}
