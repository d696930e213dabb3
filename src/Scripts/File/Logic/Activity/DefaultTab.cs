/*
 * Tab panel that sends a resource status notification on wake and reports the data of the sub-tab
 * held in beforeSubTab.
 */
using UnityEngine;

public class DefaultTab : TabPanel
{
    public override void OnAwakeTab()
    {
        WindowHelper.SendNotifyEvent(PersonResource.RES_STATUS.STATUS, null, true);
    }

    public override void OnCloseTab()
    {
    }

    public override object GetCurrentTabData()
    {
        return beforeSubTab.GetData();
    }
    
    public override void OnTabClick()
    {
        
    }
}
