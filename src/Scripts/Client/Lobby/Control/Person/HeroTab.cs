/*
 * Hero tab panel: on awake it turns the resource status notification on, and its tab data is the
 * previous sub-tab's data.
 */
using UnityEngine;
using JALMENO.RPC;

public class HeroTab : TabPanel {

  public enum HERO_TAB_UI {
    HERO = 0,
    SKILL_RUNE,
  };

  public override void OnAwakeTab() {   
    WindowHelper.SendNotifyEvent(PersonResource.RES_STATUS.STATUS, null, true);   
  }

  public override void OnCloseTab() {
  }

  public override object GetCurrentTabData() {
    return beforeSubTab.GetData();
  }

  public override void OnTabClick() {
  }

}
