/*
 * Outer tab of this list screen; GetCurrentTabData hands back the selected sub tab's GetData
 * result, which UserDataCjList casts to CjTabSub.
 */
using UnityEngine;

public class CJTab : TabPanel
{
	public static int currentPage = 1;
	
    public enum CJ_UI
	{
		ZL = 1,//全部
		ZH ,//战斗
		SFJN,//计算
		PVP ,//竞技
		TF ,//推翻
		GF ,//公服
		MENU_DT//导图
	}

    public override void OnAwakeTab()
    {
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
