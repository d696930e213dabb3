/*
 * One VIP group's sub-tab: opening swaps the plain background for the highlight, and GetData
 * returns the group that VipPanel casts and loads.
 */
using UnityEngine;
using GameProtocol;

public class VipSubTab :SubTabAction
{
    public GameObject tabBG;

    public GameObject hightBG;

    public VipData.VIP_GROUP_TYPE group;

    public override void OnTabOpen()
    {
        tabBG.SetActive(false);
        hightBG.SetActive(true);
    }

    public override void OnTabClose()
    {
        tabBG.SetActive(true);
        hightBG.SetActive(false);
    }

    public override object GetData()
    {
        return group;
    }
}
