/*
 * Runs the equipment tab for one hero. The grid lists the hero's equipped items first, flagged as
 * equipped, then the bag items of the current class types. Around it are the slot icons, the
 * hero's name, the battle-prop slots and next/prev buttons to cycle heroes. Clicking an unequipped
 * item opens EquipComparPanel against the hero's item at the same equip position; confirming there
 * calls ChangeEquip, which sends the change request. FlushPacket runs on the packet flush event
 * and refreshes the grid in place. `role` is static and reset to NoOne on init and close.
 * OnCloseContent undoes the handlers and activation that SetPanelData sets up.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HL.Util;
using JALMENO;
using JALMENO.RPC;

public class PacketEquipPanel : PacketPanel {
    public GameObject avatorPanel;
    public UILabel avatorName;
    public AvatorEquipSlot[] avatorEquips;
    public AvatorFightPropSlot[] avatorFightProps;
    public GameObject next;
    public GameObject prev;
    public GameObject equipBtn;
    public GameObject unEquipBtn;

    public EquipComparPanel equipComparPanel;

    static StaticData.RoleAct role = StaticData.RoleAct.NoOne;

    /// <summary>
    /// The battle-prop slots start disabled.
    /// </summary>
    public override void OnInit() {
        base.OnInit();
        foreach(AvatorFightPropSlot item in avatorFightProps){
            item.SetEnable(false);
        }
        role = StaticData.RoleAct.NoOne;
    }

    /// <summary>
    /// Handlers are removed and buttons hidden, so clicks after closing no longer reach this panel.
    /// The equipment slots are disabled, matching their enabling in SetPanelData.
    /// </summary>
    public override void OnCloseContent() {
        role = StaticData.RoleAct.NoOne;
        if (avatorPanel) {
            avatorPanel.SetActive(false);
        }
      
        if (next) {
            UIEventListener.Get(next).onClick = null;
            next.SetActive(false);
        }
        if (prev) {
            UIEventListener.Get(prev).onClick = null;
            prev.SetActive(false);
        }
        if (equipBtn) {
            equipBtn.gameObject.SetActive(false);
            UIEventListener.Get(equipBtn).onClick = null;
        }
        if (unEquipBtn) {
            unEquipBtn.gameObject.SetActive(false);
            UIEventListener.Get(unEquipBtn).onClick = null;
        }

        if (equipComparPanel) {
            equipComparPanel.gameObject.SetActive(false);
        }

        foreach (AvatorEquipSlot item in avatorEquips) {
            item.SetEnable(false);
        }

        base.OnCloseContent();
    }

    /// <summary>
    /// Cycles heroes the same way as PacketAvatorPanel. The difference is that both arrow colliders
    /// are disabled until the character switch completes.
    /// </summary>
    public void OnNextBeforeClick(GameObject obj) {
        LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
        StaticData.RoleAct[] roles = new StaticData.RoleAct[userInfo.openAvator.Count];
        userInfo.openAvator.Keys.CopyTo(roles, 0);
        StaticData.RoleAct nextRole = StaticData.RoleAct.AnyOne;
        if (obj.name == next.name) {
            for (int i = 0; i < roles.Length; i++) {
                if (roles[i] == role) {
                    nextRole = roles[(i + 1 >= roles.Length)?0:(i + 1)];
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
        if (nextRole == role || nextRole == StaticData.RoleAct.AnyOne) {
            return;
        }
        // Because nextRole differs from role here, ShowHeroEquip takes its switching branch, and
        // the SwitchCharactar callback re-enables these colliders.
        next.collider.enabled = prev.collider.enabled = false;
        LoadHeroEquip(nextRole, types, next.collider, prev.collider);
        ShowFightUseProp();
    }

    /// <summary>
    /// A filled slot sends a request to take off its item by UUID. An empty slot does nothing.
    /// </summary>
    public void OnClickEquipSlot(AvatorEquipSlot aeSlot) {
        if (aeSlot.packetItem != null) {
            PacketAction.SendUnEquipRing(role, aeSlot.packetItem.itemUUID);
        }
    }

    public override void SetPanelData(TabPanel tab, PanelContent beforeContent) {

        UpdateMoneyShow();

        if (avatorPanel) {
            avatorPanel.SetActive(true);
        }
        if (next) {
            next.SetActive(true);
            UIEventListener.Get(next).onClick = OnNextBeforeClick;
        }
        if (prev) {
            prev.SetActive(true);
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

        foreach (AvatorEquipSlot item in avatorEquips) {
            item.SetEnable(true);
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
        PacketAction.SendChangeEquip(Packet.Select.PacketItem.itemUUID, Packet.Select.PacketItem.role);
    }

    /// <summary>
    /// Resolves NoOne or AnyOne to the first unlocked hero, fills the slots and sets the name
    /// label.
    /// </summary>
    List<AvatarEquipItem> ShowHeroEquip(StaticData.RoleAct roleAct, params UnityEngine.Collider[] colliders) {
        if (roleAct == StaticData.RoleAct.NoOne || roleAct == StaticData.RoleAct.AnyOne) {
            if (roleAct == StaticData.RoleAct.NoOne || roleAct == StaticData.RoleAct.AnyOne) {
                LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
                SortedDictionary<StaticData.RoleAct, int>.Enumerator etor = userInfo.openAvator.GetEnumerator();
                if (etor.MoveNext()) {
                    roleAct = etor.Current.Key;
                }
            }
        }
        // Slots are filled for the resolved roleAct before the static role is updated.
        List<AvatarEquipItem> aeis = SetAvatorEquipShow(roleAct);
        if (role != roleAct) {
            role = roleAct;
            // The colliders are re-enabled only from this callback. When the hero is unchanged, no
            // callback is passed and the colliders are left as they are.
            CharactarSwitch.SwitchCharactar(role, aeis, delegate() {
                if (colliders != null) {
                    foreach (UnityEngine.Collider item in colliders) {
                        item.enabled = true;
                    }
                }
            });
        }
        if (avatorName) {
            avatorName.text = HeroAttrHelper.GetHeroAttr((int)role).name;
        }

        return aeis;
    }

    /// <summary>
    /// Equipped items come first, each with equiped set to true, followed by the bag items.
    /// Example: 2 equipped and 3 bag items give 5 cells, and the first 2 skip the comparison in
    /// OnClickPacketItem.
    /// </summary>
    void LoadHeroEquip(StaticData.RoleAct roleAct, GameValueDefine.PROP_CLASS_TYPE[] type, params UnityEngine.Collider[] colliders) {
        List<AvatarEquipItem> aeis = ShowHeroEquip(roleAct, colliders);
        ContentListHelper.ClearAll(grid);
        List<AbsPacketItem> datas = new List<AbsPacketItem>();
        datas.AddRange(Array.ConvertAll<AvatarEquipItem, AbsPacketItem>(aeis.ToArray(), s => s));
        foreach (AbsPacketItem item in datas) {
            item.equiped = true;
        }
        // Reads the static role that ShowHeroEquip has just set, not the roleAct argument.
        List<PacketItem> equipItems = PacketItemHelper.GetPacketByClassType(role, type);
        if (equipItems != null && equipItems.Count > 0) {
            datas.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(equipItems.ToArray(), s => s));
        }
        if (datas != null) {
            ContentListHelper.CloneEnumerator<Packet, List<AbsPacketItem>, int>(this.SetData, datas, this, packet.gameObject, grid, datas.Count);
            grid.ResetScroll();
        }
    }

    /// <summary>
    /// The base call updates the selection. Only an unequipped item opens the comparison popup.
    /// </summary>
    protected override void OnClickPacketItem(GameObject go) {
        base.OnClickPacketItem(go);
        if (!Packet.Select) {
            return;
        }
        if (!Packet.Select.PacketItem.equiped) {
            ShowEquipComparPanel(Packet.Select.PacketItem);
        }
    }

    /// <summary>
    /// Only the candidate is used here; sPos and sItem play no part in the request.
    /// </summary>
    public override void ChangeEquip(int sPos, AbsPacketItem sItem, AbsPacketItem tItem) {
        PacketAction.SendChangeEquip(tItem.itemUUID, tItem.role);
    }

    /// <summary>
    /// Looks up the hero's current item at the candidate's equip position. If the item is null or
    /// its propId is 0 or less, equip stays null and slot 0 of the comparison is empty.
    /// </summary>
    void ShowEquipComparPanel(AbsPacketItem item) {
        AbsPacketItem equip = null;
        if(item!= null && item.propId>0){
            equip = AvatorItemHelper.GetAvatorEquipByEquipPostion(role, PropItemHelper.GetGamePropItem(item.propId).itemEquipType);
        }
        if (equipComparPanel) {
            equipComparPanel.ShowCompar((IChangeEquip)this, equip, item);
        }
    }

    /// <summary>
    /// Builds the same list as LoadHeroEquip but reuses the existing grid cells where it can.
    /// Example: 4 cells and 3 items update cells 0 to 2 and hide cell 3, while 6 items force a full
    /// rebuild.
    /// </summary>
    void FlushHeroEquips() {
        List<AvatarEquipItem> aeis = SetAvatorEquipShow(role);
        List<AbsPacketItem> datas = new List<AbsPacketItem>();
        datas.AddRange(Array.ConvertAll<AvatarEquipItem, AbsPacketItem>(aeis.ToArray(), s => s));
        foreach (AbsPacketItem item in datas) {
            item.equiped = true;
        }
        List<PacketItem> equipItems = PacketItemHelper.GetPacketByClassType(role, types);
        if (equipItems != null && equipItems.Count > 0) {
            datas.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(equipItems.ToArray(), s => s));
        }
        if (datas != null) {
            if (datas.Count > grid.transform.childCount) {
                // Any coroutines on this component are stopped before the grid is cleared and
                // cloned again.
                StopAllCoroutines();
                ContentListHelper.ClearAll(grid);
                ContentListHelper.CloneEnumerator<Packet, List<AbsPacketItem>, int>(this.SetData, datas, this, packet.gameObject, grid, datas.Count);
                grid.ResetScroll();
                return;
            }
            int i = 0;
            for (; i < datas.Count; i++) {
                if (i < grid.transform.childCount) {
                    grid.transform.GetChild(i).GetComponent<Packet>().SetData(datas[i], null, true);
                    grid.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            // Cells beyond the data count are hidden rather than destroyed, so a later flush can
            // reuse them.
            if (i < grid.transform.childCount) {
                for (; i < grid.transform.childCount; i++) {
                    grid.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            grid.ResetScroll();
        }
    }

    /// <summary>
    /// Checks by UUID against the current static role's equipped items. The overload below does the
    /// same for an item.
    /// </summary>
    public bool IsInAvatarEquip(long uuid) {
        List<AvatarEquipItem> aeis = AvatorItemHelper.GetHasEquipEffectAvator(role, true);
        foreach (AvatarEquipItem aeis1 in aeis) {
            if (aeis1.itemUUID == uuid) {
                return true;
            }
        }
        return false;
    }

    public bool IsInAvatarEquip(AbsPacketItem item) {
        List<AvatarEquipItem> aeis = AvatorItemHelper.GetHasEquipEffectAvator(role, true);
        foreach(AvatarEquipItem aeis1 in aeis){
            if(aeis1.itemUUID == item.itemUUID){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The parameter shadows the static role, so the slots show the given hero even before `role`
    /// changes.
    /// </summary>
    public List<AvatarEquipItem> SetAvatorEquipShow(StaticData.RoleAct role) {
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

    /// <summary>
    /// Resets every battle-prop slot, then fills the slots in list order. Props beyond the slot
    /// count are dropped; for example, 3 props and 2 slots leave the third unshown.
    /// </summary>
    void ShowFightUseProp() {
        foreach (AvatorFightPropSlot item in avatorFightProps) {
            item.reset();
        }
        List<AbsPacketItem> fightProps = UserDataHelper.GetPrivateUserData().GetFightProps(role);
        if (fightProps != null && fightProps.Count > 0) {
            for (int i = 0; i < fightProps.Count; i++) {
                if (i < avatorFightProps.Length) {
                    avatorFightProps[i].SetData(fightProps[i], popup, false);
                }
            }
        }
    }

    /// <summary>
    /// The attribute ties this method to the FLUSH_PACKET event with init type ON_ENABLE. Its
    /// arguments are not used; it refreshes the grid and the money display.
    /// </summary>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_PACKET)]
    void FlushPacket(PacketPanel.PACKET_PANEL_UPDATE_TYPE type, string itemUUID, char split) {
        FlushHeroEquips();
        UpdateMoneyShow();
    }
}
