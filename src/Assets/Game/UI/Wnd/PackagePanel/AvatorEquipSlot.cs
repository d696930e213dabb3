/*
 * Equipment slot in the avatar panel that shows one item's icon and reports clicks to a receiver
 * object by message name. A static reference shared by all slots keeps at most one slot selected.
 * SetData fills the slot from a packet or shop item, reset empties it, and SetEnable(false) blocks
 * clicks and drops the selection.
 */
using UnityEngine;

public class AvatorEquipSlot : PropShow {

	public GameValueDefine.ROLE_EQUIP equipPosition;
	
	public GameObject receiver;
	public string func;
	
	public AvatarEquipItem packetItem;
    public ShopItem shopItem;
	
	public static AvatorEquipSlot Select
	{
		get { return cache; }
		set { cache = value; }
	}
	
	/// <summary>
	/// Shared by every slot. OnDestroy and SelectShow(false) clear it when it points at the slot
	/// going away.
	/// </summary>
	private static AvatorEquipSlot cache;

    public bool selected;
    protected bool enable = true;
	
	void OnDestroy()
	{
		if (cache == this)
		{
			cache = null;
		}
	}

	public void SelectShow(bool s)
	{
		// When selecting, the previously selected slot's marker is turned off before this slot
		// becomes the cached one.
		if(null!=cache)
			if (cache.select) cache.select.SetActive(!s);
		
		if (select) select.SetActive(s);
		
		if (s)
		{
            cache = this;
            selected = true;
		}
		else
		{
            selected = false;
			if (cache == this)
			{
				cache = null;
			}
		}
	}

    public void SetEnable(bool en)
    {
        enable = en;
        if (!en)
            SelectShow(false);
    }
	
	public override void OnThisClick(GameObject obj)
	{
        if (!enable) return;
		SelectShow(true);
		// SendMessage calls the method named by func on the receiver, passing this slot;
		// DontRequireReceiver means a missing method raises no error.
		if (receiver) receiver.SendMessage(func, this, SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetData(AvatarEquipItem equip)
	{
		// Names the GameObject after the item's UUID; the shop overload below does not rename it.
		transform.name = equip.itemUUID.ToString();
		packetItem = equip;
		PropItem staticProp = PropItemHelper.GetGamePropItem(equip.propId);
		icon.mainTexture = Resources.Load("GUI/Icon/" + staticProp.iconName) as Texture2D;
		icon.enabled = true;
	}

    public void SetData(ShopItem item)
    {
        shopItem = item;
		PropItem staticProp = PropItemHelper.GetGamePropItem(item.propId);
		icon.mainTexture = Resources.Load("GUI/Icon/" + staticProp.iconName) as Texture2D;
		icon.enabled = true;
    }
	
	public void reset()
	{
		packetItem = null;
        shopItem = null;
		icon.enabled = false;
		if (select) select.SetActive(false);
	}
}
