/*
 * Fills the shop's prop tab. On open it takes the shop items of UI type 12 and clones one ShopProp
 * row per item into the content grid, and SetData passes each item by index along with false. If
 * the lookup returns null, nothing is cloned.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPropPanel : TabContent
{
    public ShopProp shopProp;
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
        List<ShopItem> propDatas = ShopItemHelper.GetPropByUIType(12);
        if (propDatas != null)
            ContentListHelper.CloneEnumerator<ShopProp, List<ShopItem>, int>(SetData, propDatas, this, shopProp.gameObject, contentGrid, propDatas.Count, false);
    }

    public void SetData(ShopProp clones, List<ShopItem> shop, int idx)
    {
		clones.SetData(shop[idx], false);
    }
}
