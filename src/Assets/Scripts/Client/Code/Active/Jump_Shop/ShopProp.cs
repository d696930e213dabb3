/*
 * Shows one shop item priced in gold, RMB or both, with a single selection shared by all entries.
 * The static cache holds the selected entry. A click clears the previous entry's highlight,
 * highlights this one and sends a hero-info refresh with the object name, which SetData sets to
 * the prop id. The buy button sends the stored shop id to the equipment or prop purchase,
 * depending on the flag given to SetData.
 */
using UnityEngine;

public class ShopProp : PropShow
{
    public UILabel name;
    public UILabel desc;
    public UILabel sellPriceGold;
    public UILabel sellPriceRMB;
    public GameObject buyBtn;
    int shopId;
    bool isEquip;
    /// <summary>
    /// Shared by every ShopProp, so only one entry is highlighted at a time.
    /// </summary>
    static ShopProp cache = null;
    void Start()
    {
        UIEventListener.Get(buyBtn).onClick = OnBuyClick;
    }

    public override void OnThisClick(GameObject obj)
    {
        if (cache != null)
        {
            // Clicking the entry that is already selected sends no second refresh.
            if (cache == this)
                return;
            cache.select.SetActive(false);
        }
        select.SetActive(true);
        cache = this;
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_HERO_INFO, null, new object[1] { transform.name });
    }

    public void OnBuyClick(GameObject obj)
    {
        if (isEquip)
        {
            ShopBuy.BuyEquip(shopId);
        }
        else
        {
            ShopBuy.BuyProp(shopId);
        }
    }
    public void SetData(ShopItem item, bool isEquip)
    {
        this.isEquip = isEquip;
        shopId = item.shopId;
        transform.name = item.propId.ToString();
        PropItem prop = PropItemHelper.GetGamePropItem(item.propId);
        name.text = prop.propName;
        icon.mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
        desc.text = prop.MergeDescAttribute(prop.propDesc);
        int price = item.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
        // A price of zero or less hides the label's parent object rather than just the label; the
        // RMB price below follows the same rule.
        if (price > 0)
        {
            sellPriceGold.text = price.ToString();
            sellPriceGold.cachedTransform.parent.gameObject.SetActive(true);
        }
        else
        {
            sellPriceGold.cachedTransform.parent.gameObject.SetActive(false);
        }
        price = item.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
        if (price > 0)
        {
            sellPriceRMB.text = price.ToString();
            sellPriceRMB.cachedTransform.parent.gameObject.SetActive(true);
        }
        else
        {
            sellPriceRMB.cachedTransform.parent.gameObject.SetActive(false);
        }
    }
}
