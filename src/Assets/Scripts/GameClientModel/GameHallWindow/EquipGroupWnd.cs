/*
 * Shows one equipment suit for a hero as four slots (weapon, head, body, leg) with icons,
 * selection marks and prices, and drives the hero's 3D preview from the slots the player picks.
 * SetData fills the slots from the suit's items and must run first, because it stores the hero and
 * the popup. Clicking an icon hands this window, the slot's id and its texture to the popup.
 * TryEquip and OnClickEquipAll mark slots through EquipSet and then rebuild the preview list. The
 * selected sprites and the preview list are static, so all instances share them, and
 * ClearSelectEquipCache, which OnDisable calls, empties both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class EquipGroupWnd : MonoBehaviour
{
    /// <summary>
    /// SetEquipData renames each slot to its prop id, and the other methods parse or compare that
    /// name, so the name serves as the item id.
    /// </summary>
    public UITexture[] equips; // 0 武器, 1 头, 2 身, 3 脚

    public UISprite[] selectEquip; // 0 武器, 1 头, 2 身, 3 脚
    public UILabel[] equipPrice; // 0 武器, 1 头, 2 身, 3 脚
    public GameObject btn_EquipAll;

    /// <summary>
    /// Keyed by slot index 0–3 and shared by every EquipGroupWnd, so marking a slot in one suit
    /// turns off the mark cached for that index by another suit.
    /// </summary>
    public static IDictionary<int, UISprite> selectEquipCache = new Dictionary<int, UISprite>();
    /// <summary>
    /// Change3DEquip keeps at most one entry per equipPosition here, while OnClickEquipAll and
    /// ClearSelectEquipCache rebuild the whole list.
    /// </summary>
    public static List<AvatarEquipItem> showEquips = new List<AvatarEquipItem>();
    /// <summary>
    /// equipColor tints the mark of an item the hero already wears, and selectEquipColor tints
    /// marks chosen in this window.
    /// </summary>
    public Color equipColor, selectEquipColor;
    private EquipPopupTip equipPopupWnd;
    private StaticData.RoleAct hero;
    private void Awake()
    {
        UIEventListener.Get(btn_EquipAll).onClick += OnClickEquipAll;
    }               
    
    void OnDisable()
    {
        // A null grid skips hiding sprites and loading the default suit, so only the two static
        // containers are emptied.
        ClearSelectEquipCache(null, StaticData.RoleAct.NoOne);
    }

    public void OnClickEquipAll(GameObject go)
    {
        // The loop runs over equips.Length but indexes selectEquip, so both arrays need the same
        // length; one mark that is off is enough to apply the whole suit.
        bool isAll = true;
        for (int j = 0; j < equips.Length; j++)
        {
            if (!selectEquip[j].enabled)
            {
                isAll = false;
                break;
            }
        }

        if (!isAll)
        {
            showEquips.Clear();
            foreach (UITexture equip in equips)
            {
                // Relies on SetEquipData having renamed every slot to its numeric id, because
                // Int32.Parse reads the slot name.
                showEquips.Add(AvatorItemHelper.NewAvatar(hero, Int32.Parse(equip.name)));
            }
            CharactarSwitch.SwitchCharactar(hero, showEquips);
            // EquipSet skips slots whose mark is already on, and each call replaces whatever
            // another window cached for that index.
            EquipSet(equips[0].name);
            EquipSet(equips[1].name);
            EquipSet(equips[2].name);
            EquipSet(equips[3].name);
        }
    }
    #region 首次加载
    public void SetData(StaticData.RoleAct hero, EquipPopupTip equipPopupWnd, int suiteId)
    {       
        this.equipPopupWnd = equipPopupWnd;       
        this.hero = hero;
        List<PropItem> suitEquips = PropItemHelper.GetSuiteEquips(hero, suiteId);
        if (suitEquips != null)
        {
            foreach (PropItem item in suitEquips)
            {
                SetEquipData(item.itemClass, item.propId, item.iconName);
            }
        }
    }

    private void SetEquipData(GameValueDefine.PROP_CLASS_TYPE itemClass, long id, string iconName, bool isShop = true)
    {
        UITexture table = null;
        AvatarEquipItem myAvator = null;
        int index = 0;
        switch (itemClass)
        {
            case GameValueDefine.PROP_CLASS_TYPE.WEAPON:
                table = equips[0];
                if (isShop)
                {
                    myAvator = AvatorItemHelper.GetAvatorEquipByEquipPostion(hero, GameValueDefine.ROLE_EQUIP.EQUIP_WEAPON_MAIN);
                }
                break;
            case GameValueDefine.PROP_CLASS_TYPE.HEAD:
                index = 1;
                table = equips[1];
                if (isShop)
                {
                    myAvator = AvatorItemHelper.GetAvatorEquipByEquipPostion(hero, GameValueDefine.ROLE_EQUIP.EQUIP_HEAD);
                }
                break;
            case GameValueDefine.PROP_CLASS_TYPE.BODY:
                index = 2;
                table = equips[2];
                if (isShop)
                {
                    myAvator = AvatorItemHelper.GetAvatorEquipByEquipPostion(hero, GameValueDefine.ROLE_EQUIP.EQUIP_BODY);
                }
                break;
            case GameValueDefine.PROP_CLASS_TYPE.LEG:
                index = 3;
                table = equips[3];
                if (isShop)
                {
                    myAvator = AvatorItemHelper.GetAvatorEquipByEquipPostion(hero, GameValueDefine.ROLE_EQUIP.EQUIP_LEG);
                }
                break;
        }
        if (null != table)
        {
            table.name = id.ToString();
            table.mainTexture = Resources.Load("GUI/Icon/" + iconName) as Texture2D;
            // Plain assignment, so calling SetData again does not stack click handlers.
            UIEventListener.Get(table.gameObject).onClick = OnEquipIconClick;
        }
        if (null != myAvator)
        {            
            // The mark is on only when the item worn in that position is exactly this id.
            selectEquip[index].enabled = myAvator.propId == id;
            selectEquip[index].color = equipColor;
        }
        if (isShop)
        {
            equipPrice[index].text = ShopItemHelper.GetGameShopItemCanSell((int)id).GetEquipPrice(0).ToString();
        }
    }
    #endregion

    #region 装备套已装备载入3d
    /// <summary>
    /// Replaces the entry with the same equipPosition or appends one. Example: [weapon A, body B]
    /// plus weapon C gives [weapon C, body B].
    /// </summary>
    private void Change3DEquip(AvatarEquipItem avatorEquip)
    {
        for (int j = 0; j < showEquips.Count; j++)
        {
            if (showEquips[j].equipPosition == avatorEquip.equipPosition)
            {
                showEquips[j] = avatorEquip;
                return;
            }
        }
        showEquips.Add(avatorEquip);       
    }
    #endregion

    #region 每个装备自己点击
    private void OnEquipIconClick(GameObject obj)
    {
        // Unity's object check, so a missing or destroyed popup makes the click do nothing.
        if (equipPopupWnd)
        {
            equipPopupWnd.SetEquip(this, false, obj.name, hero, obj.GetComponent<UITexture>().mainTexture);
        }
    }
    /// <summary>
    /// Only a newly marked slot triggers a rebuild: every cached selection, from any window, is
    /// parsed from its sprite name, merged by position and sent to the model.
    /// </summary>
    public void TryEquip(string equipId)
    {
        
        if (EquipSet(equipId))
        {
            foreach (KeyValuePair<int, UISprite> item in selectEquipCache)
            {
                PropItem equipItem = PropItemHelper.GetGamePropItem(Int32.Parse(item.Value.name));
                Change3DEquip(AvatorItemHelper.NewAvatar(hero, equipItem));
            }
            CharactarSwitch.SwitchCharactar(hero, showEquips);
        }
    }

    /// <summary>
    /// Marks the first slot named equipId whose mark is off and caches it by index. Returns false
    /// when no slot matches or the match is already marked, for example a worn item.
    /// </summary>
    private bool EquipSet(string equipId)
    {
        bool isNewId = false;
        for (int j = 0; j < equips.Length; j++)
        {
            if (equips[j].name == equipId && !selectEquip[j].enabled)
            {
                selectEquip[j].name = equipId;
                selectEquip[j].enabled = true;
                selectEquip[j].color = selectEquipColor;
                UISprite caceSelect = null;
                if (selectEquipCache.TryGetValue(j, out caceSelect))
                {
                    caceSelect.enabled = false;
                    // Removing first is required, because Dictionary.Add throws on a duplicate
                    // key.
                    selectEquipCache.Remove(j);
                }
                selectEquipCache.Add(j, selectEquip[j]);
                isNewId = true;
                break;
            }
        }
        return isNewId;
    }
    #endregion  

    /// <summary>
    /// With a grid, it hides every cached mark and loads the hero's default suit into showEquips,
    /// but it does not switch the model itself.
    /// </summary>
    public static bool ClearSelectEquipCache(Transform gridTrans = null, StaticData.RoleAct hero = 0)
    {
        if (showEquips.Count > 0)
        {
            showEquips.Clear();
        }       
        try
        {
            if (null != gridTrans)
            {
                for (int i = 0; i < gridTrans.childCount; i++)
                {
                    EquipGroupWnd element = gridTrans.GetChild(i).GetComponent<EquipGroupWnd>();
                    for (int j = 0; j < element.equips.Length; j++)
                    {
                        UISprite caceSelect = null;
                        if (selectEquipCache.TryGetValue(j, out caceSelect))
                        {
                            caceSelect.enabled = false;
                        }
                    }
                }
                List<PropItem> suitEquips = PropItemHelper.GetSuiteEquipDefault(hero);
                foreach (PropItem item in suitEquips)
                {
                    showEquips.Add(AvatorItemHelper.NewAvatar(hero, item.propId));
                }
            }
            // This is evaluated before the finally block clears the cache, so it reports whether
            // any selection existed on entry.
            return selectEquipCache.Count > 0;
        }
        finally
        {
            if (selectEquipCache.Count > 0)
            {
                selectEquipCache.Clear();
            }
        }
    }
}
