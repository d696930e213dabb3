/*
 * Upgrade tab of the trap window. InitUpgradeTrapInfos stores the trap list and builds the icon
 * grid at once if the tab is active; otherwise OnEnableIt builds it. Selecting an icon shows the
 * next level's effects and the mojin and gold costs, caching them for the upgrade button.
 * OnClickUpgradeBtn checks both costs, sends the strengthen request, swaps the trap for its next
 * level in the list and on the icon, and reselects to refresh the labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapUpgradeWnd : AbsNode {
    public UIGrid grid;

    public UILabel nextLv;
    public UILabel[] upgradeInfos;

    public GameObject mojinIcon;
    public UILabel curMojin;
    public UILabel needMojin;
    public UILabel needGold;
    /// <summary>
    /// Mojin held, mojin needed and gold needed, as computed by the last ShowTrapInfo;
    /// OnClickUpgradeBtn compares against these cached values.
    /// </summary>
    private int curMj;
    private int needMj;
    private int needGd;

    public GameObject upgradeBtn;

    private IconInfoWnd[] upgradeTrapInfos;

    private IconInfoWnd selectWndOld;

    private TrapItem curTrap;
    private IconInfoWnd upgradeTrapInfoPrefab;

    public override void OnAwake()
    {
        curMojin.gameObject.SetActive(false);
        UIEventListener.Get(upgradeBtn).onClick = OnClickUpgradeBtn;
    }

    public override void OnEnableIt()
    {
        if (!upgradeTrapInfoPrefab)
            upgradeTrapInfoPrefab = PrefabSet.GetPrefab<IconInfoWnd>();

        if (traps != null)
        {
            MakeUpgradeTrapInfo(traps);
		}
		if(selectWndOld)
		{
			selectWndOld.Select(true);
		}
	}
    public override void OnDisableIt() {

		}
    public override System.Enum GetTargetMark() { return null; }

    private List<TrapItem> traps = null;

    public void InitUpgradeTrapInfos(List<TrapItem> traps)
    {
        // An empty list returns before storing anything, so any previous list stays in place.
        if (traps.Count <= 0)
            return;

        this.traps = traps;

        if (!upgradeTrapInfoPrefab)
            upgradeTrapInfoPrefab = PrefabSet.GetPrefab<IconInfoWnd>();

        // When inactive, building waits for OnEnableIt, which rebuilds from the stored list on
        // every enable.
        if (gameObject.activeSelf)
        {
            if (traps == null || traps.Count <= 0)
                return;

            MakeUpgradeTrapInfo(traps);
        }
	}

    private void MakeUpgradeTrapInfo(List<TrapItem> traps)
    {
        if (traps == null) return;

        // Existing grid children are reused first, in sorted position order; only traps beyond
        // them get new icons from the prefab.
        List<Transform> positions = grid.GetSortPositionTrans();
        int count = 0;

        if (upgradeTrapInfos == null || upgradeTrapInfos.Length < traps.Count)
        {
            upgradeTrapInfos = new IconInfoWnd[traps.Count];
        }

        // obj_idx walks the reused children and count counts them. With 5 children and 3 traps, 3
        // are reused and children 3 and 4 are hidden below; with 2 children and 4 traps, 2 are
        // reused, 2 are created and nothing is hidden.
        for (int i = 0, obj_idx = 0; i < traps.Count; ++i)
        {
            // need_select is reset on each pass, so every newly created icon is selected in turn
            // and the last one created stays selected; reused icons are not selected here.
            GameObject need_select = null;
            try
            {
                if (obj_idx + 1 > positions.Count)
                {
                    upgradeTrapInfos[i] = Instantiate(upgradeTrapInfoPrefab) as IconInfoWnd;
                    upgradeTrapInfos[i].transform.parent = grid.transform;
                    upgradeTrapInfos[i].transform.localScale = Vector3.one;
                    grid.RepositionCoordinate(upgradeTrapInfos[i].transform);
                    UIEventListener.Get(upgradeTrapInfos[i].gameObject).onClick += OnSelectTrap;
                    if (need_select == null) need_select = upgradeTrapInfos[i].gameObject;

                    // A failure while filling a new icon is ignored and the icon stays in the
                    // grid; a failure elsewhere in the pass stops the loop.
                    try
                    {
                        IconInfoWnd iconInfo = upgradeTrapInfos[i].GetComponent<IconInfoWnd>();
                        Texture2D texture = Resources.Load("GUI/Icon/Trap/" + traps[i].icon) as Texture2D;
                        iconInfo.icon.mainTexture = texture;
                        iconInfo.lv.text = "Lv:" + traps[i].strongLvl;
                        iconInfo.item = traps[i];
                        iconInfo.Select(false);
                    }
                    catch { }
                }
                else
                {
                    IconInfoWnd iconInfo = positions[obj_idx].GetComponent<IconInfoWnd>();
                    Texture2D texture = Resources.Load("GUI/Icon/Trap/" + traps[i].icon) as Texture2D;
                    iconInfo.icon.mainTexture = texture;
                    iconInfo.lv.text = "Lv:" + traps[i].strongLvl;
                    iconInfo.item = traps[i];
                    if (!iconInfo.gameObject.activeSelf)
                        iconInfo.gameObject.SetActive(true);
                    ++obj_idx;
                    ++count;
                }
            }
            catch { break; }
            if (need_select) OnSelectTrap(need_select);
        }

        for (int i = count; i < positions.Count; ++i)
        {
            positions[i].gameObject.SetActive(false);
        }
        traps = null;
        grid.UpdateScroll(false);
    }

    /// <summary>
    /// Matches by trapType rather than trapId and selects the first grid icon of that type in
    /// sorted order.
    /// </summary>
    public void OnSelectTrap(TrapItem trap)
    {
        List<Transform> positions = grid.GetSortPositionTrans();
        foreach (Transform trans in positions)
        {
            IconInfoWnd iconInfo = trans.GetComponent<IconInfoWnd>();
            if (trap.trapType == (iconInfo.item as TrapItem).trapType)
            {
                OnSelectTrap(iconInfo.gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Registered through the attribute for packet flushes, so the costs and labels of the shown
    /// trap are recomputed whenever the packet changes.
    /// </summary>
    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_PACKET)]
    void FlushPacket(PacketPanel.PACKET_PANEL_UPDATE_TYPE type, string itemUUID, char split)
    {
        if (curTrap == null)
            return;
        ShowTrapInfo(curTrap);
    }

    public void OnSelectTrap(GameObject go)
    {
        if (selectWndOld)
        {
            selectWndOld.Select(false);
        }
        selectWndOld = go.GetComponent<IconInfoWnd>();
        selectWndOld.Select(true);

        ShowTrapInfo(selectWndOld.item as TrapItem);
    }

    private void ShowTrapInfo(TrapItem trap)
    {
        curTrap = trap;

        List <string > nextLvInfo = TrapItemHelper.GetTrapNextEffectStrs(trap);
        int index = 0;
        foreach (UILabel label in upgradeInfos)
        {
            label.text = "";
            if (nextLvInfo.Count > index)
            {
                label.text = nextLvInfo[index];
            }
            index++;
        }
        curMj = PacketItemHelper.GetMoJinOrHighMoJinCnt(GameValueDefine.PROP_CLASS_TYPE.MOJIN);
        TrapItem nextTrap = trap.Clone() as TrapItem;
        needMojin.text = "X/0";
        needGold.text = "0";
        // At the current level cap, the next step is a different trap record read by nextLvlId,
        // and -1 means there is no further level, which hides the button. Below the cap, the clone
        // simply gains one strongLvl.
        if (trap.IsCurMaxLv() == true)
        {
            if (trap.nextLvlId == -1)
            {
                nextLv.text = "-";
                upgradeBtn.SetActive(false); 
                return;
            }
            nextTrap = TrapItemHelper.GetTrapInfoByXml(nextTrap.nextLvlId);
        }
        else
        {
            nextTrap.strongLvl++;
        }
        nextLv.text = "(Lv." + nextTrap.strongLvl.ToString() + ")";

        needMj = nextTrap.GetUseMojin();
        // For example, 5 held and 3 needed gives a green 5 and a near-white /3, while 2 held gives
        // a red 2.
        if (curMj >= needMj)
        {
            needMojin.text = "[00E629]" + curMj + "[FFFFFD]/" + needMj;
        }
        else
        {
            needMojin.text = "[D31D1D]" + curMj + "[FFFFFD]/" + needMj;
        }

        needGd = nextTrap.GetUseGold();
        needGold.text = needGd.ToString();
        upgradeBtn.SetActive(true);
    }

    private void OnClickUpgradeBtn(GameObject go)
    {
        if (needMj > curMj)
        {
            PopupTipInfoMsg.SetMsg("NO_MORE", "%s", "PROP_MOJIN", 0f);
            return;
        }
		
		if(needGd>UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY))
		{
			PopupTipInfoMsg.SetMsg("NO_MORE", "%s", "MONEY_MONEY", 0f);
            return;
		}
		
		// Deducted locally at once; the ShowTrapInfo reached through OnSelectTrap at the end
		// recomputes curMj through PacketItemHelper.
		curMj -= needMj;
		
        JALMENO.RPC.StrongAction.SendStrongTrap(curTrap.trapId);
		
        // Computes the next-level trap the same way as ShowTrapInfo, but clones the record read by
        // nextLvlId; the labels set here are replaced when OnSelectTrap runs below.
        TrapItem nextTrap = curTrap.Clone() as TrapItem;
        needMojin.text = "[D31D1D]" + curMj + "/0";
        needGold.text = "0";
        if (curTrap.IsCurMaxLv() == true)
        {
            if (curTrap.nextLvlId != -1)
            {
                nextTrap = (TrapItemHelper.GetTrapInfoByXml(nextTrap.nextLvlId)).Clone() as TrapItem;
            }
        }
        else
        {
            nextTrap.strongLvl++;
        }

        TrapItemHelper.UpgradeUserTrap(curTrap, nextTrap);

        // The stored list and the selected icon both swap the old trap for the upgraded one, so
        // later rebuilds show the new level.
        traps.Remove(curTrap);
        traps.Add(nextTrap);

        selectWndOld.item = nextTrap;
        Texture2D texture = Resources.Load("GUI/Icon/Trap/" + nextTrap.icon) as Texture2D;
        selectWndOld.icon.mainTexture = texture;
        selectWndOld.lv.text = "Lv:" + nextTrap.strongLvl;
        OnSelectTrap(selectWndOld.gameObject);
    }
}
