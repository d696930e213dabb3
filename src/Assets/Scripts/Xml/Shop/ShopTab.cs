/*
 * A shop tab bar that hands out its configured shop UI type as its tab data, HERO by default; its
 * awake and close hooks do nothing.
 */
using UnityEngine;

public class ShopTab : TabBar {

	public GameValueDefine.SHOP_UI_TYPE type = GameValueDefine.SHOP_UI_TYPE.HERO;
	public override void OnAwakeTab ()
	{
	}
	
	public override void OnCloseTab ()
	{
	}
	
	public override object GetTabData ()
	{
		return type;
	}
}
