/*
 * Attribute tab of the trap window. OnAwake builds one group widget per trap type from
 * TrapItemHelper and selects the first icon of the first group. An icon click reaches
 * OnSelectTrap, which moves the highlight and fills the name, effect and crystal labels. The
 * upgrade button hands the selected trap to the TrapInfoWnd, and re-enabling the tab reselects the
 * last icon and refreshes the group colours.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapAttributeWnd : AbsNode {
    private TrapInfoGroupWnd[] trapInfoGroups;

    public TrapInfoWnd trapInfoWnd;

    /// <summary>
    /// Currently selected icon. OnClickUpgradeBtn and OnEnableIt rely on it, and InitTrapInfoGroups
    /// sets it through SelectFirst.
    /// </summary>
    private IconInfoWnd selectWndOld = null;

    public UIGrid trapGroupParent;

    private TrapInfoGroupWnd trapInfoGroupPrefab;

    public UILabel trapName;
    public UILabel trapDesc;
    public UILabel trapCrystalValue;
    public GameObject trapUpgradeBtn;

    public override void OnAwake()
    {
        if (!trapInfoGroupPrefab)
            trapInfoGroupPrefab = PrefabSet.GetPrefab<TrapInfoGroupWnd>();

        InitTrapInfoGroups(TrapItemHelper.GetAllTrapInfoByType());

        UIEventListener.Get(trapUpgradeBtn).onClick = OnClickUpgradeBtn; 
	}

    public override void OnEnableIt() {
        if (selectWndOld != null)
            OnSelectTrap(selectWndOld);

        foreach (TrapInfoGroupWnd group in trapInfoGroups)
        {
            group.UpdateInfo();
        }
		}
    public override void OnDisableIt() {

		}
    public override System.Enum GetTargetMark() { return null; }

    public void OnClickUpgradeBtn(GameObject go)
    {
        trapInfoWnd.SelectTrap2Upgrade(selectWndOld.item as TrapItem);
    }

    public void InitTrapInfoGroups(Dictionary<int, List<TrapItem>> trapinfos)
    {
        // Groups are stored in dictionary key order; the array is sized to the key count, and
        // SelectFirst below needs at least one group.
        trapInfoGroups = new TrapInfoGroupWnd[trapinfos.Count];

        int i = 0;
        foreach (int trapType in trapinfos.Keys)
        {
            TrapInfoGroupWnd trapgroup = Instantiate(trapInfoGroupPrefab) as TrapInfoGroupWnd;
            trapgroup.transform.parent = trapGroupParent.transform;
            trapgroup.transform.localScale = new Vector3(1, 1, 1);

            trapInfoGroups[i] = trapgroup.GetComponent<TrapInfoGroupWnd>();
            trapInfoGroups[i].InitTrapList(this, trapinfos[trapType]);

            i++;
        }

        trapInfoGroups[0].SelectFirst();
        trapGroupParent.Reposition();
    }

    public void OnSelectTrap(IconInfoWnd iconInfoWnd)
    {
        if (selectWndOld)
        {
            selectWndOld.Select(false);
        }
        selectWndOld = iconInfoWnd;
        selectWndOld.Select(true);

        ShowTrapInfo(selectWndOld.item as TrapItem);
    }

    private void ShowTrapInfo(TrapItem trap)
    {
        // Owned traps show the user's level and crystal value; a trap the user lacks shows level 1
        // from the static data and keeps the upgrade button hidden.
        TrapItem userTrap = TrapItemHelper.GetUserTrapItem(trap.trapId);
        if (userTrap != null)
        {
            this.trapName.text = userTrap.name + "  [827865]LV[-]." + userTrap.strongLvl;
            this.trapDesc.text = userTrap.TrapEffectValue();
            this.trapCrystalValue.text = userTrap.crystalValue.ToString();
            // Upgrade stays available while strongLvl is not above GetTrapItemCurMaxLv; for
            // example, level 3 with a max of 3 still shows the button.
            if (userTrap.strongLvl > userTrap.GetTrapItemCurMaxLv())
            {
                trapUpgradeBtn.SetActive(false);
            }
            else
            {
                trapUpgradeBtn.SetActive(true);
            }
        }
        else
        {
            this.trapName.text = trap.name + "  [827865]LV[-].1";
            this.trapDesc.text = trap.TrapEffectValue();
            trapUpgradeBtn.SetActive(false );
        }
        // The crystal value row is shown exactly when the upgrade button is.
        trapCrystalValue.cachedTransform.parent.gameObject.SetActive(trapUpgradeBtn.activeSelf);
    }
}
