/*
 * One selectable hero portrait used in three contexts, chosen by HERO_TYPE. The static cacheCard
 * holds the one selected card across all instances, and the first card filled takes the default
 * selection. A click moves the highlight, then either notifies the hero list, changes skills in
 * the PVP room selector, or flushes the hero info for the card's shopId.
 */
using UnityEngine;

public class HeroCard : MonoBehaviour
{
    public enum HERO_TYPE
    {
        HERO_WND = 0,
        HERO_SHOP = 1,
        PVP_ROOM = 2
    }

    public UITexture img;
    public UILabel heroName;
    public GameObject select;
    public UISprite itHave;
    public UISprite itNew;
    public UISprite itHot;
    HERO_TYPE type = HERO_TYPE.HERO_WND;
    private StaticData.RoleAct roleAct;
    private int shopId;

    /// <summary>
    /// Shared by every HeroCard, so at most one card shows its select marker through these methods.
    /// </summary>
    public static HeroCard cacheCard;
    /// <summary>
    /// Must be assigned before a PVP_ROOM card is clicked, because OnHeroClick calls it without a
    /// null check.
    /// </summary>
    public static SelectHero selectRoomHero;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnHeroClick;        
    }
    #region data
    public void SetRoleData(StaticData.RoleAct roleAct, HERO_TYPE type = HERO_TYPE.HERO_WND, ShopItem shop = null)
    {
        // Without a shop item, shopId keeps its previous value.
        if (shop != null)
        {
            shopId = shop.shopId;
        }
        this.type = type;
        this.roleAct = roleAct;
        
        HeroAttrDefault myRole = HeroAttrHelper.GetHeroAttr((int)roleAct);
        img.mainTexture = Resources.Load("GUI/Icon/" + myRole.iconName + "_head_red") as Texture2D;
        heroName.text = myRole.name;
        // An owned hero shows the owned marker. Otherwise a sellStatus of 0 shows hot, -1 shows
        // nothing, and any other value shows new.
        if (UserDataHelper.GetPrivateUserData().openAvator.ContainsKey(roleAct))
        {
            itHave.gameObject.SetActive(true);
        }
        else if (shop != null && shop.sellStatus != -1)
        {
            if (shop.sellStatus == 0)
            {
                itHot.gameObject.SetActive(true);
            }
            else
            {
                itNew.gameObject.SetActive(true);
            }
        }

        // Unity's destroyed-object check, so a destroyed earlier card also lets this card take the
        // default selection.
        if (!cacheCard)
        {
            select.SetActive(true);
            cacheCard = this;
        }        
    }
    #endregion

    #region 房间进入
    public void SetDataFromPvpRoom(HeroAttrDefault hero, HERO_TYPE type = HERO_TYPE.PVP_ROOM)
    {
        this.type = type;
        this.roleAct = (StaticData.RoleAct)hero.id;

        HeroAttrDefault myRole = HeroAttrHelper.GetHeroAttr(hero.id);
        img.mainTexture = Resources.Load("GUI/Icon/" + myRole.iconName + "_head_red") as Texture2D;
        heroName.text = myRole.name;
        // The collider must be a BoxCollider or the cast throws; room cards get a 110×100×2 click
        // area.
        Vector3 temp = ((BoxCollider)collider).size;
        ((BoxCollider)collider).size = new Vector3(110, 100, 2);
    }
    #endregion

    #region click
    public void OnHeroClick(GameObject obj)
    {
        if (null != cacheCard)
        {
            // Clicking the card that is already selected returns early, so notifications fire only
            // on a change.
            if (cacheCard == this)
            {
                return;
            }
            cacheCard.select.SetActive(false);
        }
        cacheCard = this;
        select.SetActive(true);
        if (type == HERO_TYPE.HERO_WND)
        {
            WindowHelper.SendNotifyEvent(HeroListInfo.HeroListInfo_Type.INIT_ROLE, null, roleAct);
        }
        else if (type == HERO_TYPE.PVP_ROOM)
        {
            selectRoomHero.changeHeroSkills(roleAct);
        }
        else
        {
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_HERO_INFO, null, shopId);
        }
    }
    #endregion
}
