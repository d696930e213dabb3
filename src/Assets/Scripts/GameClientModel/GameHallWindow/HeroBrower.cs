/*
 * Fills one hero entry in a browsing list with its portrait, name and skill icons. For an owned
 * hero it also shows the worn weapon and body icons, each with a marker when the item has no time
 * limit. An unowned hero gets a gray name, and either a buy button that opens the shop panel or,
 * for ids 1 and 3, the equipment node.
 */
using UnityEngine;

public class HeroBrower : MonoBehaviour
{

    public UITexture img;
    public UILabel heroName;
    public UITexture[] skills;
    public UITexture weapon;
    public UITexture body;
    public GameObject foreverWeapon;
    public GameObject foreverBody;
    public GameObject eqNode;
    public GameObject buyBtn;
    private void Awake()
    {

    }
    #region data
    public void SetRoleData(HeroAttrDefault heroAtt)
    {
        img.mainTexture = Resources.Load("GUI/Icon/" + heroAtt.iconName + "_head_red") as Texture2D;
        // Only ids 1 and 3 count as normal roles. Their name gets a suffix built from the LVL and
        // GIVE tips, for example id 1 gives name + "   (5" + LVL + GIVE + ")".
        bool isNormalRole = true;
        if (heroAtt.id == 1)
        {
            heroName.text = heroAtt.name + "   (5" + GameTip.GetTip("LVL") + GameTip.GetTip("GIVE") + ")";
        }
        else if (heroAtt.id == 3)
        {
            heroName.text = heroAtt.name + "   (13" + GameTip.GetTip("LVL") + GameTip.GetTip("GIVE") + ")";
        }
        else
        {
            heroName.text = heroAtt.name;
            isNormalRole = false;
        }
        // Ownership is looked up in openAvator by the hero's RoleAct.
        if (UserDataHelper.GetPrivateUserData().openAvator.ContainsKey((StaticData.RoleAct)heroAtt.id))
        {
            AvatarEquipItem myAvator = AvatorItemHelper.GetAvatorEquipByEquipPostion((StaticData.RoleAct)heroAtt.id, GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN);
            // When no weapon is worn, both the icon and the no-time-limit marker are hidden.
            if (myAvator == null)
            {
                weapon.gameObject.SetActive(false);
                foreverWeapon.SetActive(false);
            }
            else
            {
                weapon.mainTexture = Resources.Load("GUI/Icon/" + PropItemHelper.GetGamePropItem(myAvator.propId).iconName) as Texture2D;
                weapon.gameObject.SetActive(true);
                // A timeLimit of 0 shows the marker.
                foreverWeapon.SetActive(myAvator.timeLimit == 0);
            }
            myAvator = AvatorItemHelper.GetAvatorEquipByEquipPostion((StaticData.RoleAct)heroAtt.id, GameValueDefine.ROLE_EQUIP.EQUIP_BODY);
            if (myAvator == null)
            {
                body.gameObject.SetActive(false);
                foreverBody.SetActive(false);
            }
            else
            {
                body.mainTexture = Resources.Load("GUI/Icon/" + PropItemHelper.GetGamePropItem(myAvator.propId).iconName) as Texture2D;
                body.gameObject.SetActive(true);
                foreverBody.SetActive(myAvator.timeLimit == 0);
            }
        }
        else
        {            
            // This branch runs only for heroes the player does not own, so the buy button and gray
            // name never appear on owned heroes.
            buyBtn.SetActive(!isNormalRole);
            eqNode.SetActive(isNormalRole);
            UIEventListener.Get(buyBtn).onClick = OnBuyClick;
            heroName.color = Color.gray;
        }
        

        // skills needs at least as many texture slots as the hero has skills, or the indexing
        // throws.
        for (int i = 0; i < heroAtt.skills.Length; i++)
        {
            SkillItem skill = SkillItemHelper.GetGameSkill(heroAtt.skills[i]);
            skills[i].mainTexture = Resources.Load("GUI/Icon/skill/" + skill.icon) as Texture2D;
        }
    }
    #endregion

    #region 英雄购买
    public void OnBuyClick(GameObject obj)
    {        
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.SHOP_PANEL);
    }
    #endregion
}
