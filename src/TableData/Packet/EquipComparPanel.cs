/*
 * Shows a popup that compares the items a hero has equipped (the `equiped` slots) with one
 * candidate item (`change`). Either ShowCompar overload fills the slots, stores the caller as
 * `packetPanel` and activates the popup. When a slot calls ChangeEquip, the stored IChangeEquip
 * receives three values: the slot's index, that slot's item and the candidate. The popup then
 * hides. If ShowCompar was never called, ChangeEquip only hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipComparPanel : MonoBehaviour {
    private IChangeEquip packetPanel;
    private SelectHero selectHeroPanel;

    public ComparPropInfo[] equiped;
    public ComparPropInfo change;

    public GameObject closeBtn;

    void Start() {
        if (closeBtn) {
            UIEventListener.Get(closeBtn).onClick = Close;
        }
    }

    public void ShowCompar(IChangeEquip packetPanel, List<AbsPacketItem> items, AbsPacketItem item) {
        this.packetPanel = packetPanel;
        for (int i = 0; i < equiped.Length; i++) {
            if (items != null && i < items.Count) {
                equiped[i].SetData(items[i], this, true);
            }
            else {
                equiped[i].SetData(null, this, true);
            }
        }
        change.SetData(item, this, false);

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only slot 0 receives sItem, and only slot 0 gets true as the third SetData argument. Every
    /// other slot is cleared with false.
    /// </summary>
    public void ShowCompar(IChangeEquip packetPanel, AbsPacketItem sItem, AbsPacketItem tItem) {
        this.packetPanel = packetPanel;
        if (equiped.Length > 0) {
            equiped[0].SetData(sItem, this, true);
        }

        for (int i = 1; i < equiped.Length; i++) {
            equiped[i].SetData(null, this, false);
        }
        change.SetData(tItem, this, false);
        gameObject.SetActive(true);
    }

    internal void ChangeEquip(ComparPropInfo packet) {
        if (packetPanel != null) {
            packetPanel.ChangeEquip(GetSPos(packet), packet.PacketItem, change.PacketItem);
        }
        gameObject.SetActive(false);
    }

    void Close(GameObject go) {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Matches by Equals against each slot in order. A slot that isn't found reports position 0,
    /// the same as the first slot.
    /// </summary>
    int GetSPos(ComparPropInfo item) {
        for (int i = 0; i < equiped.Length; i++) {
            if (equiped[i].Equals(item)) {
                return i;
            }
        }
        return 0;
    }

    public void ShowPanel() {
        gameObject.SetActive(true);
    }
}
