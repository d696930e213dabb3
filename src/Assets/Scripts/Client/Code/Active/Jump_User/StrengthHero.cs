/*
 * Shows one hero with icons for its main weapon and body equipment, and keeps a single selection
 * across all heroes. The static selectHero points at the highlighted entry. The first entry to
 * receive SetRoleData while none is selected becomes selected, and a click moves the highlight and
 * sends a hero-info refresh carrying the role.
 */
using UnityEngine;

public class StrengthHero : MonoBehaviour
{
    public UITexture img;
    public UILabel heroName;
    public UITexture weapon;
    public UITexture body;
    /// <summary>
    /// All sprites in this array are shown or hidden together as the selection highlight.
    /// </summary>
    public UISprite[] select;
    StaticData.RoleAct roleAct;
    /// <summary>
    /// Static, so it outlives a list being rebuilt; Unity's boolean test treats a destroyed hero as
    /// no selection.
    /// </summary>
    public static StrengthHero selectHero; //当前选中的英雄

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnHeroClick;
    }

    public void SetRoleData(StaticData.RoleAct roleAct)
    {
        this.roleAct = roleAct;
        var role = HeroAttrHelper.GetHeroAttr((int)roleAct);
        heroName.text = role.name;
        // 使用半身像
        img.mainTexture = Resources.Load("GUI/Icon/" + role.iconName + "_head_red") as Texture2D;
        AvatarEquipItem equip = AvatorItemHelper.GetAvatorEquipByEquipPostion(roleAct, GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN);
        // An empty slot hides its icon object instead of keeping the previous texture.
        if (equip == null)
        {
            weapon.gameObject.SetActive(false);
        }
        else
        {
            weapon.mainTexture = Resources.Load("GUI/Icon/" + PropItemHelper.GetGamePropItem(equip.propId).iconName) as Texture2D;
            weapon.gameObject.SetActive(true);
        }
        equip = AvatorItemHelper.GetAvatorEquipByEquipPostion(roleAct, GameValueDefine.ROLE_EQUIP.EQUIP_BODY);
        if (equip == null)
        {
            body.gameObject.SetActive(false);
        }
        else
        {
            body.mainTexture = Resources.Load("GUI/Icon/" + PropItemHelper.GetGamePropItem(equip.propId).iconName) as Texture2D;
            body.gameObject.SetActive(true);
        }
        // Only the first hero filled while nothing is selected becomes the default selection.
        if (!selectHero)
        {
            SetSelect(true);
            selectHero = this;
        }
    }

    public void SetSelect(bool show)
    {
        foreach (var item in select)
        {
            item.enabled = show;
        }
    }

    /// <summary>
    /// 修改选中角色
    /// </summary>
    /// <param name="obj"></param>
    public void OnHeroClick(GameObject obj)
    {
        if (null != selectHero)
        {
            // Re-clicking the selected hero sends no refresh.
            if (selectHero == this)
                return;
            selectHero.SetSelect(false);
        }
        selectHero = this;
        selectHero.SetSelect(true);
        WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_HERO_INFO, null, new object[] { roleAct });
    }
}
