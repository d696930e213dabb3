/*
 * Drives the item tip popup in the bag and shop: it fills icon, name, description, price, count
 * and expiry labels from a prop, and wires the equip, use, sell and buy buttons to server
 * requests. SetData4Buy shows a shop preview, the four-argument SetData shows an owned bag item,
 * and the two-argument SetData resets the chosen count and sell price. Holding the add or subtract
 * button steps the count through a coroutine, and ShowTotalMoney recomputes the sell price each
 * step. Send actions disable their button's collider, and the popup closes 0.3 s later through
 * OnCloseTip, which turns the colliders back on.
 */
using JALMENO.RPC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PacketPopupTip : MonoBehaviour
{

    public UITexture propIcon;
    public UILabel propName;
    public UILabel propCnt;
    public UILabel propDesc;
    public UILabel jb, zjb;

    public GameObject closeBtn;
    public GameObject unEquipBtn, equipBtn;
    public GameObject buyBtn;
    public GameObject sellBtn;
    public GameObject useBtn;
    public UILabel sellPrice;
    public UILabel timeLabel;

    public UIInput countInput;
    public GameObject addCnt, subCnt;

    /// <summary>
    /// Color.clear marks "not captured yet"; the two-argument SetData stores the label's own colour
    /// here once, so the red "can't sell" tint can later be undone.
    /// </summary>
    Color sellPriceOldColor = Color.clear;
    /// <summary>
    /// Starting position of the gold price group, kept so the layout can return it after it has
    /// been moved into the other currency's slot.
    /// </summary>
    Vector3 oldJBVec;

    EquipGroupWnd equipWnd;
    AbsPacketItem packetItem;
    PropItem prop;
    ShopItem shopItem;
    Packet packet;


    /// <summary>
    /// Number of items chosen for selling, kept within 1 to packetItem.number by the stepping
    /// coroutine.
    /// </summary>
    private int cnt = 1;

    void Awake()
    {
        // Cached before any SetData call can move the gold group into the other currency's slot.
        if (jb)
        {
            oldJBVec = jb.cachedTransform.parent.localPosition;
        }

        if (closeBtn)
        {
            UIEventListener.Get(closeBtn).onClick = OnCloseTip;
        }
        if (buyBtn)
        {
            UIEventListener.Get(buyBtn).onClick = OnBuyClick;
        }
        if (sellBtn)
        {
            UIEventListener.Get(sellBtn).onClick = OnSellClick;
        }
        // Both equip buttons share one handler, and OnEquipClick tells them apart by comparing the
        // clicked object's name with equipBtn's name.
        if (equipBtn)
        {
            UIEventListener.Get(equipBtn).onClick = OnEquipClick;
        }
        if (unEquipBtn)
        {
            UIEventListener.Get(unEquipBtn).onClick = OnEquipClick;
        }
        if (useBtn)
        {
            UIEventListener.Get(useBtn).onClick = OnUseClick;
        }
        if (addCnt)
        {
            // Holding a button steps the count, and releasing it stops the steps; the direction
            // depends on the two buttons having different names.
            UIEventListener.Get(addCnt).onPress = OnAddSubPress;
        }
        if (subCnt)
        {
            UIEventListener.Get(subCnt).onPress = OnAddSubPress;
        }
    }

    void OnAddSubPress(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            // The coroutine is started by its string name because Unity's StopCoroutine(string)
            // can only stop coroutines started that way; the bool is true only for the add button.
            StartCoroutine("addOrSub", addCnt.name == obj.name);
        }
        else
        {
            StopCoroutine("addOrSub");
        }
    }

    /// <summary>
    /// Steps once at once, clamped to 1..packetItem.number, then waits 0.5 s and repeats on a short
    /// interval until the count leaves the range, which resets it to the limit and ends the loop.
    /// Example: number 3, cnt 3, adding gives 4, clamped to 3; in the loop 4 &gt; 3 gives cnt = 3
    /// and a break. packetItem must already be set by SetData.
    /// </summary>
    IEnumerator addOrSub(bool isAdd)
    {
        cnt = isAdd ? cnt + 1 : cnt - 1;
        cnt = cnt < 1 ? 1 : cnt > packetItem.number ? packetItem.number : cnt;
        countInput.text = cnt.ToString();
        ShowTotalMoney();

        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            yield return new WaitForSeconds(0.0025f);
            cnt = isAdd ? cnt + 1 : cnt - 1;
            if (cnt < 1 || cnt > packetItem.number)
            {
                cnt = isAdd ? packetItem.number : 1;
                break;
            }
            ShowTotalMoney();
            countInput.text = cnt.ToString();
        }
    }

    void OnDestroy()
    {
        equipWnd = null;
        NGUITools.Destroy(this.gameObject);
        // Frees assets no longer referenced, such as icons loaded with Resources.Load in SetData.
        Resources.UnloadUnusedAssets();
    }

    //初始化购买窗口
    void InitBuyWnd()
    {

    }

    public void OnCloseTip(GameObject obj)
    {
        this.gameObject.SetActive(false);
        // Turns back on the colliders that the sell and use handlers turned off to block a repeat
        // send during the close delay.
        sellBtn.collider.enabled = true;
        if (useBtn)
            useBtn.collider.enabled = true;
    }

    public void OnTryClick(GameObject obj)
    {
        equipWnd.TryEquip(shopItem.propId.ToString());
        OnCloseTip(null);
    }

    public void OnBuyClick(GameObject obj)
    {
        OnCloseTip(null);
    }

    public void OnSellClick(GameObject obj)
    {
        sellBtn.collider.enabled = false;
        // Sells the count chosen by the stepper, not the whole stack.
        PacketAction.SendSellProp(packetItem.itemUUID, prop.itemGroupType, cnt);
        DelayClose();
    }

    public void OnUseClick(GameObject obj)
    {
        // A role-limited prop can be used only once that role key is in openAvator; otherwise the
        // tip names the role in place of %s and nothing is sent.
        if (prop.useRoleLimit != StaticData.RoleAct.AnyOne && !UserDataHelper.GetPrivateUserData().openAvator.ContainsKey(prop.useRoleLimit))
        {
            PopupTipInfoMsg.SetMsg("SKILL_BOOK_NO_ROLE", "%s", HeroAttrHelper.GetHeroAttr((int)prop.useRoleLimit).name);
            return;
        }

        useBtn.collider.enabled = false;
        PacketAction.SendUseProp(packetItem.itemUUID, prop.itemGroupType);
        DelayClose();
    }

    void DelayClose()
    {
        // The close is delayed 0.3 s by name through Invoke; DelayCloseIt forwards to OnCloseTip
        // with a null argument, which that method ignores.
        Invoke("DelayCloseIt", 0.3f);
    }

    void DelayCloseIt()
    {
        OnCloseTip(null);
    }

    public void OnEquipClick(GameObject obj)
    {
        // equip zb
        if (packetItem.itemType == GameValueDefine.PROP_GROUP_TYPE.EQUIP)
        {
            // Equipment is swapped on the server for the item's role, and the bag's selection
            // highlight is hidden.
            PacketAction.SendChangeEquip(packetItem.itemUUID, packetItem.role);
            packet.select.SetActive(false);
        }
        else
        {
            // recommend fight
            LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
            if (obj.name == equipBtn.name)
            {
                // Up to two props may be taken into battle; when both slots are used, the handler
                // returns without closing so the "full" message stays readable.
                if (userInfo.fightUseProp.Count < 2)
                {//两个物品位置没有占完
                    PopupTipInfoMsg.SetMsg("PROP_TO_BATTLE");
                    packetItem.equiped = true;
                    packet.mark.enabled = packet.take.enabled = true;
                }
                else
                {
                    PopupTipInfoMsg.SetMsg("PROP_TO_BATTLE_FULL");
                    return;//提示栏满了
                }
            }
            else
            {
                // The unequip button clears the battle mark on the item and hides the bag's mark
                // and take indicators.
                packetItem.equiped = false;
                packet.mark.enabled = packet.take.enabled = false;
            }
        }
        DelayClose();
    }


    /// <summary>
    /// Shop preview without an owned item: packetItem is not set here, so the count stepper is not
    /// meant for this mode. cnt is a ready-made string put in place of %s in the PROP_CNT tip.
    /// </summary>
    public void SetData4Buy(PropItem prop, string cnt, Texture icon)
    {
        this.prop = prop;
        shopItem = ShopItemHelper.GetGameShopItemCanSell(prop.propId);
        timeLabel.cachedTransform.parent.gameObject.SetActive(false);
        if (null != shopItem)
        {
            jb.text = shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY).ToString();
            zjb.text = shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString();
            jb.cachedTransform.parent.gameObject.SetActive(true);
            zjb.cachedTransform.parent.gameObject.SetActive(true);
            // If both prices are 0, only the gold group is hidden, because the else-if is skipped.
            if (shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY) == 0)
            {
                jb.cachedTransform.parent.gameObject.SetActive(false);
            }
            else if (shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB) == 0)
            {
                zjb.cachedTransform.parent.gameObject.SetActive(false);
                // With only gold shown, it moves into the slot of the hidden premium-currency
                // group.
                jb.cachedTransform.parent.localPosition = zjb.cachedTransform.parent.localPosition;
            }
            else
            {
                jb.cachedTransform.parent.localPosition = oldJBVec;
            }
        }
        // The buy button's parent is shown only when a sellable shop entry exists for the prop.
        buyBtn.transform.parent.gameObject.SetActive(null != shopItem);
        useBtn.SetActive(false);
        unEquipBtn.SetActive(false);
        equipBtn.SetActive(false);
        sellPrice.text = "不能出售";
        sellBtn.gameObject.SetActive(false);
        InitBuyWnd();
        propName.text = prop.propName;

        propDesc.text = prop.MergeDescAttribute(prop.propDesc);
        propCnt.text = GameTip.GetTip("PROP_CNT").Replace("%s", cnt);
        propIcon.mainTexture = icon;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Used to reset the popup's count and price for an item; unlike the four-argument overload it
    /// does not show the popup. The icon is loaded from Resources under GUI/Icon plus the prop's
    /// icon name.
    /// </summary>
    public void SetData(AbsPacketItem packetItem, Packet packet)
    {
        this.packet = packet;
        this.packetItem = packetItem;
        prop = PropItemHelper.GetGamePropItem(packetItem.propId);

        propName.text = prop.propName;

        propDesc.text = prop.MergeDescAttribute(prop.propDesc);
        propIcon.mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
        // The count starts at the full stack, so the sell button sells everything unless the
        // player steps it down.
        cnt = packetItem.number;
        countInput.text = cnt.ToString();

        if (sellPriceOldColor == Color.clear)
        {
            sellPriceOldColor = sellPrice.color;
        }
        ShowTotalMoney();
    }

    /// <summary>
    /// Shows an owned bag item. Equipment gets only the equip button, and other props get shop
    /// prices, the buy button and the battle-carry button. The sell price and expiry label are
    /// filled for both kinds.
    /// </summary>
    public void SetData(AbsPacketItem packetItem, Packet packet, string cnt, Texture icon)
    {
        this.packet = packet;
        this.packetItem = packetItem;
        prop = PropItemHelper.GetGamePropItem(packetItem.propId);
        if (packetItem.itemType == GameValueDefine.PROP_GROUP_TYPE.EQUIP)
        {
            buyBtn.SetActive(false);
            unEquipBtn.SetActive(false);
            equipBtn.SetActive(true);
        }
        else
        {
            shopItem = ShopItemHelper.GetGameShopItemCanSell(packetItem.propId);
            if (null != shopItem)
            {
                jb.text = shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY).ToString();
                zjb.text = shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString();

                jb.cachedTransform.parent.gameObject.SetActive(true);
                zjb.cachedTransform.parent.gameObject.SetActive(true);

                if (shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY) == 0)
                {
                    jb.cachedTransform.parent.gameObject.SetActive(false);
                }
                else if (shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB) == 0)
                {
                    zjb.cachedTransform.parent.gameObject.SetActive(false);
                    jb.cachedTransform.parent.localPosition = zjb.cachedTransform.parent.localPosition;
                }
                else
                {
                    jb.cachedTransform.parent.localPosition = oldJBVec;
                }
            }
            buyBtn.transform.parent.gameObject.SetActive(null != shopItem);
            // unEquipBtn is not changed in this branch, so its current state decides; the
            // battle-carry button shows only for fight consumables.
            equipBtn.SetActive(unEquipBtn.activeSelf ? false : prop.itemClass == GameValueDefine.PROP_CLASS_TYPE.FIGHT_Consumables);
            InitBuyWnd();
        }

        useBtn.SetActive(prop.canUse);

        // The bag's mark and take indicators follow whether the unequip button is showing.
        packet.take.enabled = packet.mark.enabled = unEquipBtn.activeSelf;
        propName.text = prop.propName;

        propDesc.text = prop.MergeDescAttribute(prop.propDesc);
        propCnt.text = GameTip.GetTip("PROP_CNT").Replace("%s", cnt);
        propIcon.mainTexture = icon;
        // Full-stack price, for example a sell price of 20 with 5 items gives 100; props that
        // can't be sold show the fixed "can't sell" text in red.
        sellPrice.text = prop.canSell ? (prop.sellToSystemPrice * packetItem.number).ToString() : "不能出售";
        sellPrice.color = prop.canSell ? sellPriceOldColor : Color.red;
        sellBtn.gameObject.SetActive(prop.canSell);

        this.gameObject.SetActive(true);

        if (packetItem.timeLimit > 0)
        {
            // timeLimit is divided by 1000 and compared with the current time in seconds, giving
            // the seconds left.
            float sec = packetItem.timeLimit / 1000 - StringUtil.CurrentTime(StringUtil.DateDefine.Second);
            if (sec >= 86400)
            {
                // Days are rounded up unless the fraction is at most 0.1: 100000 s gives 1.157 +
                // 0.9, so 2 days; exactly 86400 s gives 1.9, so 1 day.
                timeLabel.text = (int)(sec / 86400f + 0.9) + GameTip.GetTip("DAY") + "]";
            }
            else if (sec <= 3600)
            {
                // Under an hour the label is red and set to a fixed step of 5, 10 or 30 minutes or
                // 1 hour; for example 400 s shows 10 minutes. A negative value, meaning the time
                // has passed, also shows 5 minutes.
                if (sec <= 300)
                {
                    timeLabel.text = "[FF0000]" + 5 + GameTip.GetTip("MIN") + "[-]]";
                }
                else if (sec <= 600)
                {
                    timeLabel.text = "[FF0000]" + 10 + GameTip.GetTip("MIN") + "[-]]";
                }
                else if (sec <= 1800)
                {
                    timeLabel.text = "[FF0000]" + 30 + GameTip.GetTip("MIN") + "[-]]";
                }
                else
                {
                    timeLabel.text = "[FF0000]" + 1 + GameTip.GetTip("HOUR") + "[-]]";
                }
            }
            else
            {
                // Between one hour and one day, the same rounding applies to hours: 5000 s gives
                // 1.389 + 0.9, so 2 hours.
                timeLabel.text = (int)(sec / 3600f + 0.9) + GameTip.GetTip("HOUR") + "]";
            }
        }

        timeLabel.cachedTransform.parent.gameObject.SetActive(packetItem.timeLimit > 0);
    }

    /// <summary>
    /// Called at each count step, so the price tracks the chosen count: a price of 20 with cnt 3
    /// shows 60.
    /// </summary>
    void ShowTotalMoney()
    {
        if (sellPrice)
        {
            sellPrice.text = prop.canSell ? (prop.sellToSystemPrice * cnt).ToString() : "不能出售";
            sellPrice.color = prop.canSell ? sellPriceOldColor : Color.red;
        }
        sellBtn.gameObject.SetActive(prop.canSell);
    }
}
