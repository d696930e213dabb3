/*
 * A shop prop for a hero card that holds a RoleAct; SetData does nothing, and clicks go straight
 * to ShopProp.
 */
using UnityEngine;

public class HeroCardProp : ShopProp
{
    public StaticData.RoleAct roleAct;

    public void SetData(StaticData.RoleAct roleAct, ShopItem item) {
    }

    public override void OnThisClick(UnityEngine.GameObject obj)
    {
        base.OnThisClick(obj);
    }
}
