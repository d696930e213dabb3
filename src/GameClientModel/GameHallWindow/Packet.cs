/*
 * An inventory slot: PropShow wires clicks to OnThisClick, and Packet displays one AbsPacketItem
 * with its icon, count, equipped marks, name, description and sell price. A static cache holds the
 * single selected Packet. Selecting a slot deselects the previous one, and destroying the selected
 * slot clears the cache. SetData fills a slot on first load, or resets it on null; FlushData
 * refreshes it from a PacketItem; a click opens the popup with the item, count and icon.
 */
using UnityEngine;

public abstract class PropShow : MonoBehaviour
{
    public UITexture icon;
    public GameObject select;

    void Awake()
    {
        // Plain assignment, so it replaces any earlier click handler on this object.
        UIEventListener.Get(gameObject).onClick = OnThisClick;
    }

    public abstract void OnThisClick(GameObject obj);
}

public class Packet : PropShow
{
    public enum PriceType
    {
        PT_Sell = 0,
        PT_Buy = 1
    }

    #region 视图组件
    public UILabel mark;
    public UILabel cnt;
    public UISprite take;
    public UILabel name;
    public UILabel desc;

    public GameObject goldBuyShow;
    public UILabel buyGold;
    public GameObject rmbBuyShow;
    public UILabel buyRMB;
    public GameObject sellShow;
    public UILabel sellMoney;
    #endregion

    #region 数据
    protected AbsPacketItem packet;
    #endregion

    public PacketPopupTip popup;
    public System.Action destroyAction;

    /// <summary>
    /// Shared by Packet and all its subclasses; Select exposes it to outside code.
    /// </summary>
    protected static Packet cache;
    public bool selected;

    /// <summary>
    /// While false, OnThisClick ignores clicks.
    /// </summary>
    protected bool enable = true;

    public AbsPacketItem PacketItem
    {
        get
        {
            return packet;
        }
    }

    public static Packet Select
    {
        get
        {
            return cache;
        }
        set
        {
            cache = value;
        }
    }

    void OnDestroy()
    {
        if (cache == this)
        {
            cache = null;
        }        
        if (destroyAction != null)
        {
            destroyAction();
        }
    }

    public virtual void reset()
    {
    }

    /// <summary>
    /// Selecting a different slot first calls SelectShow(false, this) on the previous one, then
    /// caches this slot. Deselecting leaves cache unchanged. Example: with A selected, clicking B
    /// hides A's marker and sets cache to B.
    /// </summary>
    public virtual void SelectShow(bool s, object nextObj = null)
    {
        if (s && this != cache)
        {
            if (null != cache)
            {
                cache.SelectShow(!s, this);
            }
            cache = this;
        }
        if (select)
        {
            select.SetActive(s);
        }
        selected = s;
    }

    public virtual void SetEnable(bool en)
    {
        enable = en;
        // Disabling also hides the select marker.
        if (!en)
        {
            SelectShow(false);
        }
    }

    public void ShowPrice(PriceType type)
    {
        switch (type)
        {
            case PriceType.PT_Buy:
                if (sellShow)
                {
                    sellShow.SetActive(false);
                }
                ShopItem item = ShopItemHelper.GetGameShopItem(this.PacketItem.propId);
                break;
            case PriceType.PT_Sell:
            default:
                if (sellShow)
                {                                       
                    // The sell price comes from the prop's sellToSystemPrice and is shown only
                    // when the item can be sold.
                    if (this.PacketItem.canSell)
                    {
                        sellShow.SetActive(true);
                        PropItem propItem = PropItemHelper.GetGamePropItem(this.PacketItem.propId);
                        sellMoney.text = propItem.sellToSystemPrice.ToString();
                    }
                    else
                    {
                        sellShow.SetActive(false); 
                    }
                }
                if (goldBuyShow)
                {
                    goldBuyShow.SetActive(false);
                }
                if (rmbBuyShow)
                {
                    rmbBuyShow.SetActive(false);
                }
                break;
        }
    }

    public override void OnThisClick(GameObject obj)
    {
        if (!enable)
        {
            return;
        }
        SelectShow(true);

        if (popup)
        {
            // Passes the count label's text, or "0" when the slot has no count label.
            popup.SetData(packet, this, cnt ? cnt.text : "0", icon.mainTexture);
        }        
    }
    #region 首次载入
    public void SetData(AbsPacketItem packet, PacketPopupTip popup, bool isEquip = false)
    {
        // A null item calls reset, which is virtual and empty in Packet.
        if (packet == null)
        {
            reset();
            return;
        }
        transform.name = packet.itemUUID.ToString();
        this.popup = popup;
        this.packet = packet;
        PropItem propItem = PropItemHelper.GetGamePropItem(packet.propId);
        icon.mainTexture = Resources.Load("GUI/Icon/" + propItem.iconName) as Texture2D;
        icon.enabled = true;
        if (cnt)
        {
            cnt.text = packet.number.ToString();
            // The count is visible only for stacks above 1.
            cnt.enabled = (packet.number > 1);
        }
        if (take)
        {
            take.enabled = packet.equiped;
        }
        if (mark)
        {
            mark.enabled = packet.equiped;
        }
        if (name)
        {
            name.text = propItem.propName;
        }
        if (desc)
        {
            desc.text = propItem.MergeDescAttribute(propItem.propDesc);
        }
        // First load always uses sell pricing, which also hides both buy displays.
        ShowPrice(PriceType.PT_Sell);
    }
    #endregion

    #region 刷新时载入
    /// <summary>
    /// Unlike SetData, this leaves popup, name, description and price alone, and a null item throws
    /// on packet.propId.
    /// </summary>
    public void FlushData(PacketItem item)
    {
        packet = item;
        PropItem propItem = PropItemHelper.GetGamePropItem(packet.propId);
        icon.mainTexture = Resources.Load("GUI/Icon/" + propItem.iconName) as Texture2D;
        icon.enabled = true;
        if (cnt)
        {
            cnt.text = packet.number.ToString();
            cnt.enabled = (packet.number > 1);
        }
        if (take)
        {
            take.enabled = item.equiped;
        }
        if (mark)
        {
            mark.enabled = item.equiped;
        }
        transform.name = packet.itemUUID.ToString();
    }

    public void SetEquiped(bool p)
    {
        if (take)
        {
            take.enabled = p;
        }
        if (mark)
        {
            mark.enabled = p;
        }
    }
    #endregion
}
