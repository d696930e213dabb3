/*
 * Lets each tab GameObject show one PanelContent and swaps the visible panel when a tab is
 * clicked. Init builds a map from tab name to panel and hooks every tab's click to OnTabSwitch.
 * TabOpen then selects the default tab, and OnTabSwitch closes the old panel when it asks to, then
 * activates and opens the new one. When initSelf is true, the node's own enable and disable
 * callbacks drive this cycle; otherwise a caller must run Init before TabOpen.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class TabPanel : UWindowNode{
	public GameObject[] tabs;	
	public PanelContent[] content;
	public Transform defaultTab;
	public bool initSelf=false;//这个变量为true时接管content对象的状态
	internal GameObject currentTab;
	internal SubTabAction beforeSubTab=null;
	/// <summary>
	/// Keyed by tab name, so tabs that share a name share one panel, and the first panel that
	/// claims a name keeps it.
	/// </summary>
	private Dictionary<string,PanelContent> tab_panel_data=new Dictionary<string, PanelContent>();
			
	public override void OnAwake (){
		if(initSelf)
			Init();
	}

	public override void OnEnableIt (){
		if(initSelf)
		{
			TabOpen();
		}
	}

	public override void OnDisableIt (){
		if(initSelf)
		{
			TabBeforeClose();
			TabClose();
		}
	}	
	
	/// <summary>
	/// A panel that names the tab always wins over a public panel, which is only a fallback for
	/// tabs that no panel names.
	/// </summary>
	public void Init(){
		Dictionary<string,PanelContent> public_panel_data=new Dictionary<string, PanelContent> ();
		foreach(GameObject tabObj in tabs){
			foreach(PanelContent panel in content){
				if(!panel)
					continue;
				panel.PanelInit();
				if(defaultTab && panel.tab && panel.tab.name!=defaultTab.name)
					panel.gameObject.SetActive(false);
				if(panel.HasTab(tabObj))
				{
					if(!tab_panel_data.ContainsKey(tabObj.name))
						tab_panel_data.Add(tabObj.name,panel);
				}
				else if(panel.IsPublicPanel())
				{
					if(!public_panel_data.ContainsKey(tabObj.name))
						public_panel_data.Add(tabObj.name,panel);
				}
			}
			// The merge runs after every panel has been checked, so a dedicated panel later in
			// content still beats a public panel found earlier.
			foreach(KeyValuePair<string,PanelContent> kv in public_panel_data)
			{
				if(!tab_panel_data.ContainsKey(kv.Key))
					tab_panel_data.Add(kv.Key,kv.Value);
			}
			UIEventListener.Get (tabObj).onClick += OnTabSwitch;			
		}	
		OnAwakeTab ();
	}
	
	public void TabOpen(){
		if(defaultTab)
			OnTabSwitch (defaultTab.gameObject);
	}				
	
	/// <summary>
	/// Clearing currentTab lets the next TabOpen switch again, even to the same default tab.
	/// </summary>
	public void TabClose(){
		currentTab=null;
		OnCloseTab ();
		foreach(PanelContent panel in content){
			if(!panel)
				continue;
			panel.ClosePanel();
			if(defaultTab && panel.tab && panel.tab.name!=defaultTab.name)
				panel.gameObject.SetActive(false);
		}			
	}
	
	public void TabBeforeClose(){
		foreach(PanelContent panel in content){
			if(!panel)
				continue;
			panel.CloseBeforePanel();
		}
	}
	
	/// <summary>
	/// Clicking the tab that is already current does nothing. Each tab must have an entry in
	/// tab_panel_data, or the dictionary lookup throws KeyNotFoundException.
	/// </summary>
	public void OnTabSwitch(GameObject tabObj){
		if(tabObj!=currentTab){
			OnTabClick ();
			if(beforeSubTab)
				beforeSubTab.OnTabClose();
			SubTabAction tempSub=tabObj.GetComponent<SubTabAction>();
			if(tempSub){
				tempSub.OnTabOpen();
				beforeSubTab=tempSub;
			}
			PanelContent panelNew=null,panelOld=null;
			if(null!=currentTab)
			{
				panelOld=tab_panel_data[currentTab.name];
				if(panelOld.isSwitchTabClearPanelData)
				{
					panelOld.ClosePanel();
					panelOld.gameObject.SetActive(false);
				}
			}
			panelNew=tab_panel_data[tabObj.name];
			if(!panelNew.gameObject.activeSelf)
			{
				// This is set before SetActive(true), because activation runs the panel's enable
				// callbacks at once and they see the flag.
				panelNew.canUseReActive=false;
				panelNew.gameObject.SetActive(true);
			}
			panelNew.PanelOpen();
			currentTab=tabObj;
			// panelOld is null on the first switch after Init or TabClose.
			if(panelNew.isSwitchTabClearPanelData)
				panelNew.SetData(this,panelOld);
		}
	}

    public abstract object GetCurrentTabData();
	public abstract void OnAwakeTab ();
	public abstract void OnCloseTab ();
	public abstract void OnTabClick();
}
