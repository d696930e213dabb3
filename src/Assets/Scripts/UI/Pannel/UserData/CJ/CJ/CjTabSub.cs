/*
 * Top-level tab that swaps LightLine and TabButton when opened or closed and manages its row of
 * CjTabMenuSub buttons.
 */
using UnityEngine;

public class CjTabSub : SubTabAction {
	
	public UnityEngine.GameObject  LightLine;
	
	public UnityEngine.GameObject  TabButton;	
	
	public CjTabMenuSub[] subTabs;
	
	public int sgMenuTabId = -99;
	
	public CJTab.CJ_UI tabUI = CJTab.CJ_UI.ZH;
	
	public int tabId = -99;

	public UIGrid grid;
	
	public override void OnTabOpen()
	{
		LightLine.SetActive(true);
		TabButton.SetActive(false);
		
	}
	
	public override void OnTabClose()
	{
		LightLine.SetActive(false);
		TabButton.SetActive(true);
	}
	
	
	public override object GetData()
	{
		return this;
	}
	
	
	/// <summary>
	/// Assigns ids and names to buttons by index, so both arrays need at least subTabs.Length
	/// items; it then highlights dfTabId.
	/// </summary>
	public void initMenuTab(int[] menuTabIs,string[] names,int dfTabId,UIGrid grid)
	{
		sgMenuTabId = -99;
		this.grid = grid;
		if(subTabs != null && subTabs.Length > 0)
		{
			for(int i = 0; i < subTabs.Length; i++)
			{
				subTabs[i].cjTabSub = this;
				subTabs[i].menuTabId = menuTabIs[i];
				subTabs[i].Label.text = names[i];
				UIEventListener.Get(subTabs[i].gameObject).onClick = OnTabSwitch;
			}
		}
		openMenuTab(dfTabId);
	}
	
	
	

	

	
	/// <summary>
	/// Highlights the button whose id equals openId and returns 1; with no buttons it only records
	/// openId in sgMenuTabId and returns 2. The first path leaves sgMenuTabId as it was, which is
	/// −99 right after initMenuTab.
	/// </summary>
	public int openMenuTab(int openId)
	{
		if(subTabs != null && subTabs.Length > 0)
		{
			for(int i = 0; i < subTabs.Length; i++)
			{
				if(openId == subTabs[i].menuTabId)
				{
					subTabs[i].showTab2();
				}
				else
				{
					subTabs[i].closeTab2();
				}
			}
			return 1;
		}
		else
		{
			sgMenuTabId = openId;
			return 2;
		}
	}
	
	
	
	
	public void OnTabSwitch(GameObject tabObj)
    {
        CjTabMenuSub tm = tabObj.GetComponent<CjTabMenuSub>();
		
		// A click on the already selected id does nothing.
		if(tm.menuTabId == sgMenuTabId)
		{
			return;
		}
		sgMenuTabId = tm.menuTabId;
        openMenuTab(sgMenuTabId);
        tm.pc.onClickMenuTab(sgMenuTabId);
    }
	
}
