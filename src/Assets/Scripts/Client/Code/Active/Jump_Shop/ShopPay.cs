/*
 * Shows one real-money shop entry and starts a platform payment for it. SetData fills the labels
 * from a ShopItem and its PropItem, and keeps the shop id and virtual currency amount in fields.
 * OnPayClick later reads those fields together with the price label, so SetData must run before
 * the button is pressed. The platform answers through the static OnChargeRequest, which maps the
 * payment id back to a shop item and writes a charge log.
 */
using UnityEngine;
using GameProtocol;

public class ShopPay : MonoBehaviour
{
    public UILabel title;
    public UILabel desc;
    public UILabel mny;
    public UITexture icon;
    public GameObject iconFlag;
    public GameObject buyBtn;
    private int shopId;
    private int money;
    void Start()
    {
        UIEventListener.Get(buyBtn).onClick = OnPayClick;
    }

    public void OnPayClick(GameObject obj)
    {
        // Without the platform flag set, the click does nothing.
        if (GlobalData.g_startPlatform)
        {
            WindowHelper.SendNotifyEvent(GameEnum.SHOP_EVENT.Pay, null, new object[] { true });
            LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
            PlatformPlugin.SetGameInfoWhenLoginDone(user.nickName, ServerConfig.Instance.selectServerListInfo.serverName, ServerConfig.Instance.serverId, user.roleId.ToString(), user.roleLevel.ToString());     
            // The price is parsed back from the label that SetData filled with the integer RMB
            // price; shopId and money come from the same SetData call.
            PlatformPlugin.OpenPayCenterView(1, user.nn_uid, user.nickName, ServerConfig.Instance.serverId, ServerConfig.Instance.serverName, ServerListData.instance.tokenId, 0, shopId, "110005", int.Parse(mny.text), title.text, money, OnChargeRequest);
        }
    }

    public static void OnChargeRequest(string orderId,int paymentId, string paymentType)
    {
        string paymentName = paymentId.ToString();
        int cash = 0;
        int amount = 0;

        // paymentId is looked up as a shop item id; when none matches, the log still runs, using
        // the id as the name and zero for cash and amount.
        ShopItem shopItem = ShopItemHelper.GetGameShopItem(paymentId);
        if (shopItem != null)
        {
            PropItem propItem = PropItemHelper.GetGamePropItem(shopItem.propId);
            paymentName = propItem.propName;
            cash = shopItem.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
            amount = shopItem.virtualCurrencyAmount;
        }
        else
        {
            Debug.LogError("Can't find shop item id is [" + paymentId + "]");
        }

        LogData.LogChargeRequest(orderId, paymentName, cash, "CNY", amount, paymentType);
    }

    public void SetData(ShopItem item)
    {
        shopId = item.shopId;
        PropItem prop = PropItemHelper.GetGamePropItem(item.propId);
        title.text = prop.propName;
        desc.text = prop.propDesc;
        mny.text = item.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString();
        money = item.virtualCurrencyAmount;
        // The buy button is hidden only for a month-card item while the user already has the
        // month-pay event; every other item shows it.
        if (UserEventData.userEvents.ContainsKey(GameEvent_new.gameEventMap[GameEnum.GameEventType.EVENTTYPE_PayMonth].id) && prop.itemClass == GameValueDefine.PROP_CLASS_TYPE.MonthCard)
        {
            buyBtn.SetActive(false);
        }
        else
        {
            buyBtn.SetActive(true);
        }

        icon.mainTexture = Resources.Load("GUI/Icon/" + prop.iconName) as Texture2D;
        icon.MakePixelPerfect();
        Vector3 v3 = icon.transform.localPosition;
        // After MakePixelPerfect the icon is moved to z -0.1, keeping its x and y.
        v3.z = -0.1f;
        icon.transform.localPosition = v3;

    }
}
