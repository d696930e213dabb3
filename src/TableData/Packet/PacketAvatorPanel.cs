/*
 * Lists one hero's packet items, filtered by the class types from the current tab, and shows that
 * hero's equipment slots. SetPanelData wires the buttons, reads the tab's types and calls
 * LoadHeroEquip. LoadHeroEquip resolves the hero and refreshes the slots and character model when
 * the hero changes, then rebuilds the grid. The next and prev buttons cycle through the unlocked
 * heroes, and clicking a slot narrows the filter to that slot's class type. `role` is static, so
 * every instance shares it. It is reset to NoOne on init and close, so the next load falls back to
 * the first unlocked hero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HL.Util;
using JALMENO;
using JALMENO.RPC;

public class PacketAvatorPanel : PacketPanel {
    public GameObject avatorPanel;
    public AvatorEquipSlot[] avatorEquips;
    public AvatorFightPropSlot[] avatorFightProps;
    public GameObject next;
    public GameObject prev;
    public GameObject equipBtn;
    public GameObject unEquipBtn;

    /// <summary>
    /// NoOne means no hero is chosen yet. LoadHeroEquip replaces NoOne or AnyOne with the first key
    /// of openAvator.
    /// </summary>
    static StaticData.RoleAct role = StaticData.RoleAct.NoOne;

    public override void OnInit() {
        base.OnInit();
        role = StaticData.RoleAct.NoOne;
    }

    public override void OnCloseContent() {
        role = StaticData.RoleAct.NoOne;
        if (avatorPanel) {
            avatorPanel.SetActive(false);
        }
        if (equipBtn) {
            equipBtn.gameObject.SetActive(false);
        }
        base.OnCloseContent();
    }

    /// <summary>
    /// Copies the unlocked heroes into an array in the dictionary's key order. Next takes index
    /// i+1, wrapping to 0; prev takes i-1, wrapping to the last index. Example: roles [A,B,C] with
    /// role C gives A for next; with role A, prev gives C.
    /// </summary>
    public void OnNextBeforeClick(GameObject obj) {
        LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
        StaticData.RoleAct[] roles = new StaticData.RoleAct[userInfo.openAvator.Count];
        userInfo.openAvator.Keys.CopyTo(roles, 0);
        StaticData.RoleAct nextRole = StaticData.RoleAct.AnyOne;
        // Both buttons share this handler, and the direction is chosen by the clicked object's
        // name, so next and prev need distinct names.
        if (obj.name == next.name) {
            for (int i = 0; i < roles.Length; i++) {
                if (roles[i] == role) {
                    nextRole = roles[(i + 1 >= roles.Length) ? 0 : (i + 1)];
                }
            }
        }
        else {
            for (int i = 0; i < roles.Length; i++) {
                if (roles[i] == role) {
                    nextRole = roles[(i - 1 < 0) ? (roles.Length - 1) : (i - 1)];
                }
            }
        }
        // Nothing reloads in two cases. If the current hero isn't among the keys, nextRole stays
        // AnyOne. If only one hero is unlocked, nextRole wraps back to role.
        if (nextRole == role || nextRole == StaticData.RoleAct.AnyOne) {
            return;
        }
        LoadHeroEquip(nextRole, types);
    }

    public void OnClickEquipSlot(AvatorEquipSlot aeSlot) {
        // The list is already filtered to exactly this slot's class type, so the reload is
        // skipped.
        if (types.Length == 1 && types[0] == PacketItemHelper.GetClassTypeByEquipPosition(aeSlot.equipPosition)) {
            return;
        }
        types = new GameValueDefine.PROP_CLASS_TYPE[] { PacketItemHelper.GetClassTypeByEquipPosition(aeSlot.equipPosition) };
        LoadHeroEquip(role, types);
    }

    public void OnClickFightPropSlot(AvatorFightPropSlot afpSlot) {
    }

    public override void SetPanelData(TabPanel tab, PanelContent beforeContent) {
        UpdateMoneyShow();
        if (avatorPanel) {
            avatorPanel.SetActive(true);
        }
        if (next) {
            UIEventListener.Get(next).onClick = OnNextBeforeClick;
        }
        if (prev) {
            UIEventListener.Get(prev).onClick = OnNextBeforeClick;
        }
        if (equipBtn) {
            equipBtn.gameObject.SetActive(true);
            UIEventListener.Get(equipBtn).onClick = OnEquipBtnClick;
        }
        if (sellBtn) {
            UIEventListener.Get(sellBtn).onClick = OnClickSellBtn;
        }
        if (buyBtn) {
            UIEventListener.Get(buyBtn).onClick = OnClickBuyBtn;
        }
        

        // The tab's data must be a PROP_CLASS_TYPE[]; the cast throws for any other type.
        types = (GameValueDefine.PROP_CLASS_TYPE[])tab.GetCurrentTabData();
        LoadHeroEquip(role, types);
        ShowFightUseProp();
    }

    void OnEquipBtnClick(GameObject go) {
        if (Packet.Select == null) {
            return;
        }
        // Equipment items go straight to a change-equip request. Other items are added to or
        // removed from the hero's battle props.
        if (Packet.Select.PacketItem.itemType == GameValueDefine.PROP_GROUP_TYPE.EQUIP) {
            PacketAction.SendChangeEquip(Packet.Select.PacketItem.itemUUID, Packet.Select.PacketItem.role);
            packet.select.gameObject.SetActive(false);
        }
        else {
            LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
            if (go.name == equipBtn.name) {
                // The request is sent only while the user has fewer than 2 battle props. At 2 or
                // more, the "full" tip is shown and the method returns before sending.
                if (userInfo.fightUseProp.Count < 2) {

                }
                else {
                    PopupTipInfoMsg.SetMsg("PROP_TO_BATTLE_FULL");
                    return;
                }
                PopupTipInfoMsg.SetMsg("PROP_TO_BATTLE");
                ShowFightUseProp();
            }
            else {
                // This branch handles any button other than equipBtn. It clones the packet
                // template into the grid and fills it with the item looked up by the selected
                // UUID, so the item appears in the list again.
                Packet apacket = Instantiate(packet) as Packet;
                apacket.transform.parent = grid.transform;
                apacket.transform.localPosition = Vector3.zero;
                apacket.transform.localScale = Vector3.one;
                grid.RepositionCoordinate(apacket.transform);
                apacket.SetData(PacketItemHelper.GetPacketItemByUUID(Packet.Select.PacketItem.itemUUID), popup, false);
                ShowFightUseProp();
            }
            // Action code 1 is sent for the equip button and 2 for any other button, with the hero
            // passed as an int.
            PersonAction.SendFightUseProp(go.name == equipBtn.name ? 1 : 2, Packet.Select.PacketItem.itemUUID, (int)role);
        }
       
    }

    void ShowFightUseProp() {
        foreach(AvatorFightPropSlot item in avatorFightProps){
            item.reset();
        }
    }

    void LoadHeroEquip(StaticData.RoleAct roleAct, GameValueDefine.PROP_CLASS_TYPE[] type) {
        if (roleAct == StaticData.RoleAct.NoOne || roleAct == StaticData.RoleAct.AnyOne) {
            LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
            SortedDictionary<StaticData.RoleAct, int>.Enumerator etor = userInfo.openAvator.GetEnumerator();
            if (etor.MoveNext()) {
                roleAct = etor.Current.Key;
            }
        }
        // The slot display and character model are updated only when the hero actually changes. A
        // reload that only changes the filter keeps the current model.
        if (role != roleAct) {
            role = roleAct;        
            List<AvatarEquipItem> aeis = SetAvatorEquipShow();
            CharactarSwitch.SwitchCharactar(role, aeis);
        }
        // One Packet cell is cloned per item returned for this role and type filter, and the
        // scroll position is then reset.
        ContentListHelper.ClearAll(grid);
        List<AbsPacketItem> datas = new List<AbsPacketItem>();
        datas.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(PacketItemHelper.GetPacketByClassType(role, type).ToArray(), s => s));
        if (datas != null) {
            ContentListHelper.CloneEnumerator<Packet, List<AbsPacketItem>, int>(this.SetData, datas, this, packet.gameObject, grid, datas.Count);
            grid.ResetScroll();
        }
    }

    /// <summary>
    /// First resets every slot. Each equipped item then goes to the first still-unused slot whose
    /// equipPosition matches. A filled slot is removed from the working copy, so two items with the
    /// same position fill two such slots. An item with no free matching slot is not shown. The
    /// items are returned for the character switch.
    /// </summary>
    public List<AvatarEquipItem> SetAvatorEquipShow() {
        List<AvatarEquipItem> aeis = AvatorItemHelper.GetHasEquipEffectAvator(role, true);
        foreach (AvatorEquipSlot slot in avatorEquips) {
            slot.reset();
        }
        List<AvatorEquipSlot> packets = new List<AvatorEquipSlot>();
        packets.AddRange(avatorEquips);
        foreach (AvatarEquipItem aei in aeis) {
            for (int i = 0; i < packets.Count; i++) {
                if (packets[i].equipPosition == aei.equipPosition) {
                    packets[i].SetData(aei);
                    packets.RemoveAt(i);
                    break;
                }
            }
        }

        return aeis;
    }
    
}
