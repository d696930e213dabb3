/*
 * Switches the sub-tab between its normal and highlighted backgrounds as it opens or closes.
 */
using UnityEngine;

public class HeroSubTab : SubTabAction {

  public GameObject tabBG;

  public GameObject hightBG;

  public override void OnTabOpen() {
    tabBG.SetActive(false);
    hightBG.SetActive(true);
  }

  public override void OnTabClose() {
    tabBG.SetActive(true);
    hightBG.SetActive(false);
  }
}
