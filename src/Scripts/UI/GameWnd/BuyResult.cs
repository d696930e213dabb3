/*
 * Shows the outcome of a shop purchase. When the BUY_RESULT shop event arrives with a shop id,
 * ShowResult raises the mask tip, looks up the shop item and its prop, fills in the name and
 * either the hero or the prop picture, and then turns on the first child that holds the popup.
 * Closing drops the mask, hides that child and disables the collider, so the node stays alive but
 * stops catching clicks until the next result.
 */
using GameProtocol;
using UnityEngine;
using JALMENO.RPC;

public class BuyResult : UWindowNode
{
    public UILabel propName;

    public UITexture heroImg;

    public UITexture propImg;

    public GameObject closeBtn;

    private int hero;

    private Vector3 closeTransPos;

    private Vector3 closeTransNewPos;

    private Transform closeTrs;

    public override void OnAwake()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseClick;
        closeTrs = closeBtn.transform;
        closeTransPos = closeTrs.localPosition;
        // The alternate position is 90 units left of the close button's starting local position.
        closeTransNewPos = closeTransPos - new Vector3(90, 0, 0);
    }

    public override void OnEnableIt()
    {
    }

    public override void OnDisableIt()
    {
    }

    private void OnActionClick(GameObject obj)
    {
        OnCloseClick(null);
        // The GameObject's name picks the branch: a node named "1" selects the bought hero and
        // jumps to the equipment shop tab, and any other name opens the strength panel.
        if (transform.name == "1")
        {
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.SET_HERO, null, hero);
            TabBar.ToTab(GameValueDefine.SHOP_UI_TYPE.EQUIPS);
        }
        else
        {
            LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.STRENGTH_PANEL, null, true);
        }
    }

    private void OnCloseClick(GameObject obj)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);
        transform.GetChild(0).gameObject.SetActive(false);
        collider.enabled = false;
    }

    /// <summary>
    /// Registered at awake for the buy-result event. The shopId must map to a shop item whose
    /// propId maps to a prop, because both lookups are used directly.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.SHOP_EVENT.BUY_RESULT)]
    void ShowResult(int shopId)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, true);
        WindowHelper.SendNotifyEvent(GameEnum.SHOP_EVENT.BUY_HERO_RET, null);
        collider.enabled = true;
        ShopItem item = ShopItemHelper.GetGameShopItem(shopId);
        PropItem prorp = PropItemHelper.GetGamePropItem(item.propId);
        propName.text = "【" + prorp.propName + "】";
        // Role cards show the hero texture and hide propImg's parent frame; every other prop class
        // does the reverse.
        if (prorp.itemClass == GameValueDefine.PROP_CLASS_TYPE.ROLE_CARD)
        {
            heroImg.mainTexture = Resources.Load("GUI/Icon/" + prorp.iconName) as Texture2D;
            heroImg.gameObject.SetActive(true);
            propImg.cachedTransform.parent.gameObject.SetActive(false);
        }
        else
        {
            propImg.mainTexture = Resources.Load("GUI/Icon/" + prorp.iconName) as Texture2D;
            heroImg.gameObject.SetActive(false);
            propImg.cachedTransform.parent.gameObject.SetActive(true);
        }
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
