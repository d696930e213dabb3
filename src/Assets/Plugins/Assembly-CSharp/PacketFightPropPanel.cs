/*
 * Drives a packet-panel page where the player picks which props each hero takes into battle, while
 * that hero's equipment and model are shown alongside. SetPanelData wires the buttons, reads the
 * tab's prop class types into types, resolves the hero through ShowHeroEquip, then fills the item
 * grid (LoadFightUseProp) and the battle slots (ShowFightUseProp). The static role field and the
 * per-role fightUseProp lists in the private user data are the shared state every method reads.
 * Each slot change is sent with PersonAction.SendFightUseProp and mirrored locally by
 * SetFightPropClt, which then refreshes the grid's equiped flags and the slots. OnCloseContent
 * undoes the wiring and sets closed, so late slot callbacks are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JALMENO.RPC;
using GameEnum;

public class PacketFightPropPanel : PacketPanel
{
    public GameObject avatorPanel;
    public UILabel avatorName;

    public AvatorEquipSlot[] avatorEquips;
    public AvatorFightPropSlot[] avatorFightProps;

    public GameObject next;
    public GameObject prev;
    public GameObject equipBtn;
    public GameObject unEquipBtn;
    public EquipComparPanel equipComparPanel;

    /// <summary>
    /// Static, so every instance sees the same hero; NoOne means no hero has been picked yet and
    /// makes ShowHeroEquip pick one. OnInit and OnCloseContent reset it, so each opening starts
    /// from CharactarSwitch's current hero.
    /// </summary>
    static StaticData.RoleAct role = StaticData.RoleAct.NoOne;

    /// <summary>
    /// Hides the equipment slots and redraws the battle slots for the just-reset role; SetPanelData
    /// later turns the page on.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        role = StaticData.RoleAct.NoOne;

        foreach (AvatorEquipSlot slot in avatorEquips)
        {
            slot.SetEnable(false);
        }
        ShowFightUseProp();
    }

    /// <summary>
    /// Cleared by SetPanelData and set by OnCloseContent; OnClickFightPropSlot and
    /// OnUnSelectFightPropSlot return early while it is true.
    /// </summary>
    bool closed;

    /// <summary>
    /// Mirrors SetPanelData in reverse: each widget is hidden and its click handler removed before
    /// the base close runs.
    /// </summary>
    public override void OnCloseContent()
    {
        role = StaticData.RoleAct.NoOne;
  
        closed = true;

        if (avatorPanel)
        {
            avatorPanel.SetActive(false);
        }
        if (next)
        {
            UIEventListener.Get(next).onClick = null;
            next.SetActive(false);
        }
        if (prev)
        {
            UIEventListener.Get(prev).onClick = null;
            prev.SetActive(false);
        }
        if (equipBtn)
        {
            equipBtn.gameObject.SetActive(false);
            UIEventListener.Get(equipBtn).onClick = null;
        }
        if (unEquipBtn)
        {
            unEquipBtn.gameObject.SetActive(false);
            UIEventListener.Get(unEquipBtn).onClick = null;
        }
        if (equipComparPanel)
        {
            equipComparPanel.gameObject.SetActive(false);
        }

        foreach (AvatorFightPropSlot slot in avatorFightProps)
        {
            slot.SetEnable(false);
        }

        base.OnCloseContent();
    }

    /// <summary>
    /// Next and prev share this handler and are told apart by name. Keys come from openAvator, a
    /// sorted dictionary, so heroes cycle in key order and wrap at both ends: with keys [A, B, C],
    /// next from C gives index 3, which is not below 3, so A; prev from A gives index -1, so C.
    /// </summary>
    public void OnNextBeforeClick(GameObject obj)
    {
        LobbyUserInfo data = UserDataHelper.GetPrivateUserData();
        StaticData.RoleAct[] keys = new StaticData.RoleAct[data.openAvator.Count];
        data.openAvator.Keys.CopyTo(keys, 0);
        // AnyOne marks that the current role was not found among the open heroes.
        StaticData.RoleAct nextRole = StaticData.RoleAct.AnyOne;
        if (obj.name == next.name)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == role)
                {
                    nextRole = keys[(i + 1 < keys.Length) ? (i + 1) : 0];
                }
            }
        }
        else
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == role)
                {
                    nextRole = keys[(i - 1 < 0) ? (keys.Length - 1) : (i - 1)];
                }
            }
        }

        // Also stops when only one hero is open, since wrapping lands back on the same role.
        if (nextRole == role || nextRole == StaticData.RoleAct.AnyOne)
        {
            return;
        }

#region 禁用鼠标事件 防止切换激活状态引起的button的状态变化
        prev.collider.enabled = next.collider.enabled = false;
#endregion

        // The two colliders are turned back on by the callback ShowHeroEquip hands to
        // CharactarSwitch.SwitchCharactar; this path always passes a role different from the
        // current one, so that callback is set.
        ShowHeroEquip(nextRole, new Collider[] { prev.collider, next.collider });

        // Grid flags and battle slots are rebuilt because both depend on the new role.
        FlushFightProp();
        ShowFightUseProp();
    }

    protected override void OnClickPacketItem(GameObject go)
    {
        base.OnClickPacketItem(go);

        if (!Packet.Select)
        {
            return;
        }

        if (!Packet.Select.PacketItem.equiped)
        {
            //查看道具与装备详细
            ShowFightPropComparPanel(Packet.Select.PacketItem);
        }
    }

    /// <summary>
    /// fightUseProp stays null when the role has no list yet, and the compare panel gets that null
    /// as is.
    /// </summary>
    void ShowFightPropComparPanel(AbsPacketItem item)
    {
        List<AbsPacketItem> fightUseProp = null;

        UserDataHelper.GetPrivateUserData().fightUseProp.TryGetValue((int)role, out fightUseProp);

        if (equipComparPanel)
        {
            equipComparPanel.ShowCompar(this, fightUseProp, item);
        }
    }

    /// <summary>
    /// Clearing a filled slot sends item id 0 for that position, then writes null into the local
    /// list; clicks on empty slots do nothing.
    /// </summary>
    public void OnClickFightPropSlot(AvatorFightPropSlot afpSlot)
    {
        if (closed)
        {
            return;
        }
        if (afpSlot.PacketItem != null)
        {
            int pos = GetSPos(afpSlot);
            PersonAction.SendFightUseProp(pos, 0, (int)role);
            SetFightPropClt(pos, null);
        }
    }

    /// <summary>
    /// Writes item at pos in the role's list, creating the list first and padding with nulls if it
    /// is too short. Example: list [x] and pos 3 adds null at 1 and 2, then item at 3, giving [x,
    /// null, null, item]. Passing null clears a position without shrinking the list.
    /// </summary>
    void SetFightPropClt(int pos, AbsPacketItem item)
    {
        if (!UserDataHelper.GetPrivateUserData().fightUseProp.ContainsKey((int)role))
        {
            UserDataHelper.GetPrivateUserData().fightUseProp.Add((int)role, new List<AbsPacketItem>());
        }
        if (pos < UserDataHelper.GetPrivateUserData().fightUseProp[(int)role].Count)
        {
            UserDataHelper.GetPrivateUserData().fightUseProp[(int)role][pos] = item;
        }
        else
        {
            for (int i = UserDataHelper.GetPrivateUserData().fightUseProp[(int)role].Count; i < pos + 1; i++)
            {
                if (i == pos)
                {
                    UserDataHelper.GetPrivateUserData().fightUseProp[(int)role].Add(item);
                }
                else
                {
                    UserDataHelper.GetPrivateUserData().fightUseProp[(int)role].Add(null);
                }
            }
        }

        FlushFightProp();

        ShowFightUseProp();
    }

    /// <summary>
    /// Returns the slot's index in avatorFightProps, or 0 when it is not found, so an unknown slot
    /// acts on the first position.
    /// </summary>
    int GetSPos(AvatorFightPropSlot slot)
    {
        for (int i = 0; i < avatorFightProps.Length; i++)
        {
            if (avatorFightProps[i].Equals(slot))
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Shows equip and hides unequip once no battle slot is selected.
    /// </summary>
    public void OnUnSelectFightPropSlot()
    {
        if (closed)
        {
            return;
        }

        if (equipBtn)
        {
            equipBtn.SetActive(true);
        }
        if (unEquipBtn)
        {
            unEquipBtn.SetActive(false);
        }
    }

    //设置装备激活
    public override void SetPanelData(TabPanel tab, PanelContent beforeContent)
    {
        closed = false;

        UpdateMoneyShow();

        if (avatorPanel)
        {
            avatorPanel.SetActive(true);
        }
        if (next)
        {
            next.SetActive(true);
            UIEventListener.Get(next).onClick = OnNextBeforeClick;
        }
        if (prev)
        {
            prev.SetActive(true);
            UIEventListener.Get(prev).onClick = OnNextBeforeClick;
        }
        if (equipBtn)
        {
            equipBtn.gameObject.SetActive(true);
            UIEventListener.Get(equipBtn).onClick = OnEquipBtnClick;

        }
        // The unequip button gets the same handler but is not shown here; OnEquipBtnClick uses the
        // button name to choose the path.
        if (unEquipBtn)
        {
            UIEventListener.Get(unEquipBtn).onClick = OnEquipBtnClick;
        }

        foreach (AvatorFightPropSlot slot in avatorFightProps)
        {
            slot.SetEnable(true);
        }

        if (sellBtn)
        {
            UIEventListener.Get(sellBtn).onClick = OnClickSellBtn;
        }
        if (buyBtn)
        {
            UIEventListener.Get(buyBtn).onClick = OnClickBuyBtn;
        }

        // types must be set before LoadFightUseProp, and ShowHeroEquip must resolve role first,
        // because both loaders read types and role.
        types = (GameValueDefine.PROP_CLASS_TYPE[])tab.GetCurrentTabData();

        ShowHeroEquip(role, null);

        LoadFightUseProp();

        ShowFightUseProp();
    }

    /// <summary>
    /// Equipment goes to the server as an equipment change and its selection highlight is hidden.
    /// Other items are added to or removed from the current hero's battle slots depending on which
    /// button was clicked.
    /// </summary>
    void OnEquipBtnClick(GameObject go)
    {
        if (Packet.Select == null || Packet.Select.PacketItem == null)
        {
            return;
        }

        if (Packet.Select.PacketItem.itemType == GameValueDefine.PROP_GROUP_TYPE.EQUIP)
        {
            PacketAction.SendChangeEquip(Packet.Select.PacketItem.itemUUID, Packet.Select.PacketItem.role);

            packet.select.gameObject.SetActive(false);
        }
        else
        {
            LobbyUserInfo data = UserDataHelper.GetPrivateUserData();
            AbsPacketItem item = Packet.Select.PacketItem;
            if (go.name == equipBtn.name)
            {
                List<AbsPacketItem> roleProps = data.GetFightProps(role);
                // A hero holds at most two non-null battle props; a third is refused with a
                // message.
                if (roleProps == null || roleProps.FindAll(p => p != null).Count < 2)
                {

                }
                else
                {
                    PopupTipInfoMsg.SetMsg("PROP_TO_BATTLE_FULL", 0f);
                    return;
                }
                PopupTipInfoMsg.SetMsg("PROP_TO_BATTLE", 0f);
                if (!item.equiped)
                {
                    // Target position is the first null entry, else the end of the list, else 0
                    // when the hero has no list. Example: [p, null] gives 1; null gives 0.
                    ChangeEquip(roleProps == null ? 0 : roleProps.FindIndex(p => p == null) >= 0 ? roleProps.FindIndex(p => p == null) : roleProps.Count, null, item);
                }
                item.equiped = true;
            }
            else
            {
                if (item.equiped)
                {
                    // The position is found by matching itemUUID, then cleared on the server and
                    // locally like a slot click.
                    int pos = data.GetFightProps(role).FindIndex(p => p != null && p.itemUUID == item.itemUUID);
                    PersonAction.SendFightUseProp(pos, 0, (int)role);
                    SetFightPropClt(pos, null);
                }
                item.equiped = false;
            }

            FlushFightProp();
            ShowFightUseProp();
        }
    }

    /// <summary>
    /// Rebuilds packets from the items of the current types, marks each as equiped when its
    /// itemUUID appears in the hero's battle list, then clones one grid entry per item. With no
    /// items it returns after clearing packets and leaves the grid as it is.
    /// </summary>
    void LoadFightUseProp()
    {
        packets.Clear();

        List<PacketItem> list = PacketItemHelper.GetPacketByClassType(types);
        if (list == null || list.Count <= 0)
        {
            return;
        }
        // ConvertAll only upcasts each PacketItem to AbsPacketItem so the base class's list can
        // hold them.
        packets.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(list.ToArray(), s => s));

        List<AbsPacketItem> fightFpops = UserDataHelper.GetPrivateUserData().GetFightProps(role);
        //设置已经装备的道具
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            list[i].equiped = false;
            if (fightFpops != null && fightFpops.Count > 0)
            {
                for (int j = 0; j < fightFpops.Count; j++)
                {
                    if (list[i] != null && fightFpops[j] != null && list[i].itemUUID == fightFpops[j].itemUUID)
                    {
                        list[i].equiped = true;
                    }
                }
            }
        }

        if (packets != null)
        {
            ContentListHelper.CloneEnumerator<Packet, List<AbsPacketItem>, int>(SetData, packets, this, packet.gameObject, grid, packets.Count, false);
        }
    }

    /// <summary>
    /// Sends the new item's id for position sPos and mirrors it locally; sItem is not read.
    /// </summary>
    public override void ChangeEquip(int sPos, AbsPacketItem sItem, AbsPacketItem tItem)
    {
        PersonAction.SendFightUseProp(sPos, tItem.itemUUID, (int)role);
        //客户端设置
        SetFightPropClt(sPos, tItem);
    }

    /// <summary>
    /// Falls back in order: the given role, CharactarSwitch's current hero, then the first open
    /// hero in key order. The model is switched only when the resolved role differs from role, but
    /// the equipment slots and name label are refreshed every time.
    /// </summary>
    void ShowHeroEquip(StaticData.RoleAct roleAct,  params Collider[] colliders)
    {
        if(roleAct == StaticData.RoleAct.NoOne || roleAct == StaticData.RoleAct.AnyOne)
        {
            roleAct = CharactarSwitch.GetCurRoleAct(true);
            if(roleAct == StaticData.RoleAct.NoOne || roleAct == StaticData.RoleAct.AnyOne)
            {
                LobbyUserInfo data = UserDataHelper.GetPrivateUserData();
                SortedDictionary<StaticData.RoleAct, int>.Enumerator enumrator = data.openAvator.GetEnumerator();
                if (enumrator.MoveNext())
                {
                    roleAct = enumrator.Current.Key;
                }
            }            
        }

        List<AvatarEquipItem> equips = SetAvatorEquipShow(roleAct);
        if (role != roleAct)
        {
            role = roleAct;
            CharactarSwitch.SwitchCharactar(role, equips,
            () =>
            {
                if (colliders != null)
                {
                    foreach (Collider collider in colliders)
                    {
                        collider.enabled = true;
                    }
                }
            }, true, false);
        }

        if (avatorName)
        {
            avatorName.text = HeroAttrHelper.GetHeroAttr((int)role).name;
        }
    }

    /// <summary>
    /// Resets all equipment slots, then gives each item the first still-unused slot with the same
    /// equipPosition. Removing used slots from the copy sends two items with one position to two
    /// slots; an item with no free matching slot is not shown. The full list is returned for the
    /// model switch.
    /// </summary>
    public List<AvatarEquipItem> SetAvatorEquipShow(StaticData.RoleAct role)
    {
        List<AvatarEquipItem> list = AvatorItemHelper.GetHasEquipEffectAvator(role, true);

        foreach (AvatorEquipSlot slot in avatorEquips)
        {
            slot.reset();
        }

        List<AvatorEquipSlot> copy = new List<AvatorEquipSlot>();
        copy.AddRange(avatorEquips);
        foreach (AvatarEquipItem item in list)
        {
            for (int i = 0; i < copy.Count; i++)
            {
                if (copy[i].equipPosition == item.equipPosition)
                {
                    copy[i].SetData(item);
                    copy.RemoveAt(i);
                    break;
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Same flag marking as LoadFightUseProp, but existing grid children are reused instead of
    /// cloned. With more items than children the grid is cleared and rebuilt; otherwise children
    /// are rebound in order and extras hidden. Example: 5 items and 8 children rebinds 0 to 4 and
    /// hides 5 to 7. With no items it returns and keeps both packets and the grid.
    /// </summary>
    void FlushFightProp()
    {
        List<PacketItem> list = PacketItemHelper.GetPacketByClassType(types);
        if (list == null || list.Count <= 0)
        {
            return;
        }
        packets.Clear();
        packets.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(list.ToArray(), s => s));

        List<AbsPacketItem> fightFpops = UserDataHelper.GetPrivateUserData().GetFightProps(role);
        //设置已经装备的道具
        int temp = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            list[i].equiped = false;
            if (fightFpops != null && fightFpops.Count > 0)
            {
                for (temp = 0; temp < fightFpops.Count; temp++)
                {
                    if (list[i] != null && fightFpops[temp] != null && list[i].itemUUID == fightFpops[temp].itemUUID)
                    {
                        list[i].equiped = true;
                    }
                }
            }
        }

        if (packets.Count > grid.transform.childCount)
        {
            ContentListHelper.ClearAll(grid);
            LoadFightUseProp();
            return;
        }
        for (temp = 0; temp < packets.Count; temp++)
        {
            if (temp < grid.transform.childCount)
            {
                grid.transform.GetChild(temp).GetComponent<Packet>().SetData(packets[temp], null, true);
                grid.transform.GetChild(temp).gameObject.SetActive(true);
            }
        }

        // After the rebind loop temp equals packets.Count, so hiding starts at the first surplus
        // child.
        if (temp < grid.transform.childCount)
        {
            for (; temp < grid.transform.childCount; temp++)
            {
                grid.transform.GetChild(temp).gameObject.SetActive(false);
            }
            grid.ResetScroll();
        }
    }

    /// <summary>
    /// Slots are reset first so entries removed since the last draw disappear; list entries beyond
    /// the slot count are ignored, and null entries go to SetData as is.
    /// </summary>
    void ShowFightUseProp()
    {
        foreach (AvatorFightPropSlot slot in avatorFightProps)
        {
            slot.reset();
        }

        List<AbsPacketItem> fightUseProp = UserDataHelper.GetPrivateUserData().GetFightProps(role);

        if (fightUseProp != null && fightUseProp.Count > 0)
        {
            for (int i = 0; i < fightUseProp.Count; i++)
            {
                if (i < avatorFightProps.Length)
                {
                    avatorFightProps[i].SetData(fightUseProp[i], popup, false);
                }
            }
        }
    }

    //由PacketPanel超类引起的刷新
    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, FLUSH_DATA.FLUSH_PACKET)]
    void FlushPacket(PacketPanel.PACKET_PANEL_UPDATE_TYPE type, string itemUUID, char split)
    {
        // Registered through DelegateReg for FLUSH_PACKET while enabled. CLEAR removes only the
        // grid entry for itemUUID; any other type rebuilds the grid, and the battle slots and
        // scroll are refreshed in both cases.
        UpdateMoneyShow();

        if (type == PacketPanel.PACKET_PANEL_UPDATE_TYPE.CLEAR)
        {
            ContentListHelper.Clear(grid, itemUUID, true);
            LobbyUserInfo data = UserDataHelper.GetPrivateUserData();
        }
        else
        {
            FlushFightProp();
        }

        ShowFightUseProp();
        grid.UpdateScroll(false);
    }
}
