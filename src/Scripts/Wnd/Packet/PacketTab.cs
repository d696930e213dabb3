/*
 * The bag's main tab: on awake it sends a status notify event, and it passes data requests on to
 * the sub-tab in beforeSubTab.
 */
using UnityEngine;

public class PacketTab : TabPanel
{
    public override void OnAwakeTab()
    {
        WindowHelper.SendNotifyEvent(PersonResource.RES_STATUS.STATUS, null, true);
    }

    public override void OnCloseTab()
    {
    }

    /// <summary>
    /// 得到默认Tab下的Tab的数据
    /// </summary>
    /// <returns></returns>
    public override object GetCurrentTabData()
    {
        // Returns that sub-tab's data, which for a PacketSubTab is its prop class array.
        return beforeSubTab.GetData();
    }

    public override void OnTabClick()
    {

    }
}
