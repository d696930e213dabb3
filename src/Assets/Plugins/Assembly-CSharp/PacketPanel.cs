/*
 * Lists the player's packet items for the current tab's class types in a grid and handles the use
 * and sell buttons. SetPanelData wires the buttons, reads the types and clones one Packet per item
 * via SetData; the click handler that SetData adds is removed again through destroyAction. A use
 * or sell request disables its button's collider, and the FlushPacket update re-enables it and
 * then removes, updates or adds grid entries by item UUID. PacketFightPropPanel builds on this
 * with battle-prop slots and ChangeEquip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JALMENO.RPC;

public class PacketPanel : PanelContent, IChangeEquip
{
    public UIGrid grid;
    public Transform nodeParent;
    public Packet packet;
    public PacketPopupTip popup;
    public PacketPopupTip sellPopup;

    public GameObject useBtn;
    public GameObject sellBtn;
    public GameObject buyBtn;
    public UILabel goldMoney;
    public UILabel rmbMoney;

    public enum PACKET_PANEL_UPDATE_TYPE
    {
        CLEAR = 0,
        UPDATE = 1,
    }
    /// <summary>
    /// Set from the tab in SetPanelData; subclasses reuse it to reload the same classes.
    /// </summary>
    protected GameValueDefine.PROP_CLASS_TYPE[] types;

    /// <summary>
    /// Items backing the grid, in grid order; rebuilt on each load.
    /// </summary>
    protected List<AbsPacketItem> packets = new List<AbsPacketItem>();

    public override void OnInit()
    {

    }

    public override void OnBeforeCloseContent()
    {

    }

    /// <summary>
    /// Clears the grid and hides the use button; PacketFightPropPanel calls this after its own
    /// cleanup.
    /// </summary>
    public override void OnCloseContent()
    {
        ContentListHelper.ClearAll(grid, true);

        if (useBtn)
        {
            useBtn.SetActive(false);
        }
    }

    public override Enum GetTargetMark()
    {
        return null;
    }

    public void UpdateMoneyShow()
    {
        if (goldMoney)
        {
            goldMoney.text = UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY).ToString();
        }
        if (rmbMoney)
        {
            rmbMoney.text = UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB).ToString();
        }
    }

    public override void SetPanelData(TabPanel tab, PanelContent beforeContent)
    {
        UpdateMoneyShow();

        if (useBtn)
        {
            useBtn.SetActive(true);
            UIEventListener.Get(useBtn).onClick = OnClickUseBtn;
        }
        if (sellBtn)
        {
            UIEventListener.Get(sellBtn).onClick = OnClickSellBtn;
        }
        if (buyBtn)
        {
            UIEventListener.Get(buyBtn).onClick = OnClickBuyBtn;
        }

        types = (GameValueDefine.PROP_CLASS_TYPE[])tab.GetCurrentTabData();

        LoadPacket(types);
    }

    /// <summary>
    /// Replaces packets with the items of the given class types and clones one grid entry per item.
    /// </summary>
    public void LoadPacket(GameValueDefine.PROP_CLASS_TYPE[] classType)
    {
        packets.Clear();

        packets.AddRange(Array.ConvertAll<PacketItem, AbsPacketItem>(PacketItemHelper.GetPacketByClassType(classType).ToArray(), s => s));

        if (packets != null)
        {
            ContentListHelper.CloneEnumerator<Packet, List<AbsPacketItem>, int>(SetData, packets, this, packet.gameObject, grid, packets.Count, false);
        }
    }

    /// <summary>
    /// Callback for each clone: it binds item idx and adds the click handler, and destroyAction
    /// removes that handler when the clone is destroyed.
    /// </summary>
    public void SetData(Packet clones, List<AbsPacketItem> packets, int idx)
    {
        clones.SetData(packets[idx], null, false);
        UIEventListener.Get(clones.gameObject).onClick += OnClickPacketItem;
        clones.destroyAction = () =>
        {
            UIEventListener.Get(clones.gameObject).onClick -= OnClickPacketItem;
        };
    }

    /// <summary>
    /// Shows the use button only when the selected item can be used.
    /// </summary>
    protected virtual void OnClickPacketItem(GameObject go)
    {
        if (!Packet.Select)
        {
            return;
        }

        if (Packet.Select.PacketItem.canUse)
        {
            if (useBtn)
            {
                useBtn.SetActive(true);
            }
        }
        else
        {
            if (useBtn)
            {
                useBtn.SetActive(false);
            }
        }
    }

    protected virtual void OnClickUseBtn(GameObject go)
    {
        if (!Packet.Select)
        {
            return;
        }

        if (!Packet.Select.PacketItem.canUse)
        {
            PopupTipInfoMsg.SetMsg(GameTip.GetTip("CANNOT_USE"), 0f);
            return;
        }

        // Stays disabled until FlushPacket re-enables it, so the request cannot be sent a second
        // time in the meantime.
        useBtn.collider.enabled = false;
        //使用道具
        PacketAction.SendUseProp(Packet.Select.PacketItem.itemUUID, Packet.Select.PacketItem.itemType);
    }

    /// <summary>
    /// With a sell popup, the player confirms the sale there; without one, the sale is sent
    /// directly with -1 and the sell button stays disabled until FlushPacket.
    /// </summary>
    protected void OnClickSellBtn(GameObject go)
    {
        if (!Packet.Select)
        {
            return;
        }

        if (!Packet.Select.PacketItem.canSell)
        {
            PopupTipInfoMsg.SetMsg(GameTip.GetTip("CANNOT_SELL"), 0f);
            return;
        }

        if (sellPopup)
        {
            sellPopup.SetData(Packet.Select.PacketItem, Packet.Select);
            sellPopup.gameObject.SetActive(true);
        }
        else
        {
            sellBtn.collider.enabled = false;
            //出售道具
            PacketAction.SendSellProp(Packet.Select.PacketItem.itemUUID, Packet.Select.PacketItem.itemType, -1);
        }
    }

    protected void OnClickBuyBtn(GameObject go)
    {
    }

    /// <summary>
    /// IChangeEquip hook; it does nothing here and PacketFightPropPanel overrides it.
    /// </summary>
    public virtual void ChangeEquip(int sPos, AbsPacketItem sItem, AbsPacketItem tItem)
    {

    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_PACKET)]
    void FlushPacket(PacketPanel.PACKET_PANEL_UPDATE_TYPE type, string itemUUID, char split)
    {
        // Handles packet updates. CLEAR removes the entry named itemUUID. Otherwise itemUUID holds
        // UUIDs joined by split, and each grid child whose name matches one of them has its count
        // refreshed from PacketItemHelper; the child is removed when the count is 0 or the item no
        // longer exists.
        UpdateMoneyShow();

        //按钮震动时间结束
        if (sellBtn)
        {
            sellBtn.collider.enabled = true;
        }
        if (useBtn)
        {
            useBtn.collider.enabled = true;
        }

        if (type == PacketPanel.PACKET_PANEL_UPDATE_TYPE.CLEAR)
        {
            ContentListHelper.Clear(grid, itemUUID, true);
            LobbyUserInfo data = UserDataHelper.GetPrivateUserData();
        }
        else
        {
            string[] temp = StringUtil.Split(itemUUID, split, true);

            for (int i = 0; i < grid.transform.childCount; i++)
            {
                for (int j = 0; j < temp.Length; j++)
                {
                    if (grid.transform.GetChild(i).name == temp[j])
                    {
                        Packet packet = grid.transform.GetChild(i).GetComponent<Packet>();
                        long uuid = long.Parse(temp[j]);
                        PacketItem packetItem = PacketItemHelper.GetPacketItemByUUID(uuid);
                        int cnt = 0;

                        if(packetItem != null)
                        {
                            cnt = packetItem.number;
                            if (packet.cnt)
                            {
                                packet.cnt.text = cnt.ToString();
                            }
                        }

                        if (cnt <= 0)
                        {
                            ContentListHelper.Clear(grid, temp[j], true);
                            // Steps back so the same index is checked again after the cleared
                            // child.
                            i--;
                            LobbyUserInfo data = UserDataHelper.GetPrivateUserData();
                        }

                        // Marks this UUID as handled so the loop below skips it.
                        temp[j] = string.Empty;
                        break;
                    }
                }
            }

            // UUIDs with no matching child become new entries: for "11,12" where only child "11"
            // exists, 11 is updated and one new entry for 12 is added.
            foreach (string s in temp)
            {
                if (s.Length > 0)
                {
                    Packet cl = (Instantiate(packet) as Packet);
                    cl.transform.parent = grid.transform;
                    cl.transform.localPosition = Vector3.zero;
                    cl.transform.localScale = Vector3.one;
                    grid.RepositionCoordinate(cl.transform, true);
                    cl.SetData(PacketItemHelper.GetPacketItemByUUID(long.Parse(s)), popup, false);
                }
            }
        }

        grid.UpdateScroll(false);
    }

}
