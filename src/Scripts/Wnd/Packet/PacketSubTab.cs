/*
 * A bag sub-tab that swaps its normal and highlighted backgrounds on open and close, and reports
 * its prop class list as its data.
 */
using UnityEngine;

public class PacketSubTab : SubTabAction
{
    public GameObject tabBG;
    public GameObject hightBG;
    public GameValueDefine.PROP_CLASS_TYPE[] propType;

    public override void OnTabOpen()
    {
        if (tabBG)
        {
            tabBG.SetActive(false);
        }
        if (hightBG)
        {
            hightBG.SetActive(true);
        }
    }

    public override void OnTabClose()
    {
        if (tabBG)
        {
            tabBG.SetActive(true);
        }
        if (hightBG)
        {
            hightBG.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the prop class types set in the inspector for this sub-tab.
    /// </summary>
    public override object GetData()
    {
        return propType;
    }
}
