/*
 * Second-level menu button: CjTabSub assigns its menuTabId and label, shows Hover on the selected
 * one, and on click asks pc to load that id.
 */
using UnityEngine;

public class CjTabMenuSub : SubTabAction {
	
	public UnityEngine.GameObject  Hover;
	
	public UILabel   Label;
	
	public int menuTabId = -99;
	
	public UserDataCjList pc;
	
	public CjTabSub cjTabSub = null;
	
	public void showTab2()
	{
		this.Hover.SetActive(true);
	}
	
	public void closeTab2()
	{
		this.Hover.SetActive(false);
	}
	
	public override void OnTabOpen()
	{
		
	}
	
	public override void OnTabClose()
	{
		
	}
	
	public override object GetData()
	{
		return this;
	}
}
