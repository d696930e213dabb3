/*
 * Sub-tab that swaps its normal and highlighted backgrounds on open and close and reports its task
 * types as one combined bit mask.
 */
using UnityEngine;

public class TaskSubTab : SubTabAction {

    public GameObject tabBG;
    public GameObject hightBG;
    public GameValueDefine.TASK_TYPE[] taskType;

    public override void OnTabOpen()
    {
        if (tabBG)
            tabBG.SetActive(false);
        if (hightBG)
            hightBG.SetActive(true);
    }
    public override void OnTabClose()
    {
        if (tabBG)
            tabBG.SetActive(true);
        if (hightBG)
            hightBG.SetActive(false);
    }

    public override object GetData()
    {
        int returnValue = 0;
        foreach (GameValueDefine.TASK_TYPE tt in taskType)
        {
            // The bits are OR-ed, so a repeated type counts once and an empty array gives 0; the
            // boxed int suits the int cast that TaskPanel.SetPanelData applies to tab data.
            returnValue = (int)tt | returnValue;
        }
        return returnValue;
    }
}
