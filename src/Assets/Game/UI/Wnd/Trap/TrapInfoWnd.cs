/*
 * Trap screen with two tabs, attributes and upgrade. OnAwake wires the attribute tab and the back
 * button and fills the upgrade tab with the user's top-level traps. The attribute tab's state
 * change swaps which sub-window and highlight background are visible.
 */
using UnityEngine;

public class TrapInfoWnd : UWindowNode {
    public UICheckbox trapAttributeTab;
    public UICheckbox trapUpgradTab;
    public TrapAttributeWnd trapAttributeWnd;
    public TrapUpgradeWnd trapUpgradeWnd;
    public GameObject hightBG1 ;
    public GameObject highBG2;

    public GameObject backBtn;

    public override void OnAwake()
    {
        if (trapAttributeTab != null)
        {
            trapAttributeTab.onStateChange = SelectAttributeTab;
		}
        if (backBtn != null)
            UIEventListener.Get(backBtn).onClick = OnBackBtnClick;

        trapUpgradeWnd.InitUpgradeTrapInfos(TrapItemHelper.GetUserTopLvTraps());

        WindowHelper.SendNotifyEvent(PersonResource.RES_STATUS.STATUS, null, true);
	}

    public override void OnEnableIt() {
		}
    public override void OnDisableIt() {

		}

    private void OnBackBtnClick(GameObject obj)
    {
        // Leaving destroys this window through the model pool, loads the lobby and notifies
        // listeners with DEL_3D.
        ModelPools.Destroy(this.gameObject);

        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY);

        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DEL_3D);
    }

    void SelectAttributeTab(bool state)
    {
        if (state)
        {
            trapAttributeWnd.gameObject.SetActive(true);
            trapUpgradeWnd.gameObject.SetActive(false);

            hightBG1.SetActive(true );
            highBG2.SetActive(false);
        }
        else
        {
            trapAttributeWnd.gameObject.SetActive(false);
            trapUpgradeWnd.gameObject.SetActive(true);

            hightBG1.SetActive(false  );
            highBG2.SetActive(true);
        }
    }

    /// <summary>
    /// Checks the upgrade tab and selects the matching trap there. The visible panel switches only
    /// through SelectAttributeTab firing with false on the attribute tab.
    /// </summary>
    public void SelectTrap2Upgrade(TrapItem trapItem)
    {
        trapUpgradTab.isChecked = true;

        trapUpgradeWnd.OnSelectTrap(trapItem);
    }
}
