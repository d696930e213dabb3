/*
 * Runs the shop's pay tab. When the tab opens, it fetches the shop items of UI type 13 and clones
 * one ShopPay row per item under the content grid, filling each row through SetData. While
 * enabled, it listens for the shop pay event to toggle a tip and the mask. A user-center click
 * opens the platform profile view only when the platform start flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPayPanel : TabContent
{
    public ShopPay shopPay;
    public GameObject userCenter;

    public GameObject payTip;

    [DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.SHOP_EVENT.Pay)]
    void PayStatus(bool enable)
    {
        payTip.SetActive(enable);
        // The same enable value shows the pay tip and is passed as the only argument of the mask
        // notification, so the two stay in step.
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, new object[] { enable });
    }

    public override void OnInit()
    {
    }

    public override void OnBeforeCloseContent()
    {
    }

    public override void OnCloseContent()
    {
    }

    public override void OnTabEnable()
    {
    }

    public override void OnTabDisable()
    {
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    public override void OnOpenContent(TabBar tab)
    {
        List<ShopItem> propDatas = ShopItemHelper.GetPropByUIType(13);
        if (propDatas != null)
            ContentListHelper.CloneEnumerator<ShopPay, List<ShopItem>, int>(SetData, propDatas, this, shopPay.gameObject, contentGrid, propDatas.Count, false);
    }

    public void SetData(ShopPay clones, List<ShopItem> shop, int idx)
    {
        clones.SetData(shop[idx]);
    }

    public void OnUserCenterClick(GameObject obj)
    {
        if(GlobalData.g_startPlatform)
            PlatformPlugin.OpenProfileView();
    }
}
