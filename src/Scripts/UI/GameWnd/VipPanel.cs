/*
 * Lists the VIP entries of one group. The tab's current data is cast to a group, VipDataHelper
 * supplies the entries, and a Vip prefab clone is made in the grid for each entry. Each clone
 * receives its entry, the user's VIP level and its index, and closing the panel clears the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using GameProtocol;

public class VipPanel : PanelContent
{
    public UIGrid grid;

    private Vip vip;

    private List<VipData> vipDatas;

    LobbyUserInfo uinfo = UserDataHelper.GetPrivateUserData();
    
    public override void OnInit()
    {
        vip = PrefabSet.GetPrefab<Vip>();
    }

    public override void OnBeforeCloseContent()
    {
    }

    public override void OnCloseContent()
    {
        ContentListHelper.ClearAll(grid, true);
    }

    public override void SetPanelData(TabPanel tab, PanelContent beforeContent)
    {
        LoadVip((VipData.VIP_GROUP_TYPE)tab.GetCurrentTabData());
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }


    public void LoadVip(VipData.VIP_GROUP_TYPE group)
    {
        vipDatas = VipDataHelper.GetVipData(group);
        // A null list leaves the grid empty.
        if (vipDatas != null)
            ContentListHelper.CloneEnumerator<Vip, List<VipData>, int>(SetData, vipDatas, this, vip.gameObject, grid, vipDatas.Count, false);
    }

    public void SetData(Vip clone, List<VipData> vipDatas, int idx)
    {
        clone.SetData(vipDatas[idx], uinfo.vipLvl, idx);
    }

}
