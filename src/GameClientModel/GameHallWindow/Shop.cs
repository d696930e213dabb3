/*
 * A shop entry showing an item's name, icon and gold and RMB prices. A static cache keeps one
 * highlighted entry. Clicking moves the highlight and opens the equip popup for the prop id stored
 * in the GameObject name.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{


    public UITexture img;
    public UILabel shopName;
    public UISprite highLight;
    public UILabel jb;
    public UILabel zjb;

    public static Shop cache;
    EquipPopupTip equipPopupTip;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickObj;
    }

    void OnClickObj(GameObject obj)
    {
        if (null != cache)
        {
            cache.highLight.enabled = false;
        }
        highLight.enabled = true;
        cache = this;
        equipPopupTip.SetEquip(null, true, name, StaticData.RoleAct.AnyOne, img.mainTexture);
    }

    #region data
    public void SetData(ShopItem item, EquipPopupTip equipPopupTip)
    {
        // The GameObject name holds the prop id that OnClickObj passes to the popup.
        name = item.propId.ToString();
        this.equipPopupTip = equipPopupTip;
        PropItem propItem = PropItemHelper.GetGamePropItem(item.propId);
        
        shopName.text = propItem.propName;
        img.mainTexture = Resources.Load("GUI/Icon/" + propItem.iconName) as Texture2D;
        int moneyGold = item.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
        int moneyRmb = item.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
        // A gold price below 1 hides the gold row and moves the RMB row into its place; for
        // example, gold 0 and RMB 50 shows only the RMB row, where the gold row was.
        if (moneyGold < 1)
        {
            jb.transform.parent.gameObject.SetActive(false);
            zjb.transform.parent.transform.localPosition = jb.transform.parent.transform.localPosition;
        }
        if (moneyRmb < 1)
        {
            zjb.transform.parent.gameObject.SetActive(false);
        }
        jb.text = moneyGold.ToString();
        zjb.text = moneyRmb.ToString();


    }
    #endregion
}
