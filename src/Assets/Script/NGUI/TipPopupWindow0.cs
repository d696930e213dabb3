/*
 * An instance tip panel plus static helpers. SetTip shows the text and activates the object,
 * replacing the button's click handler only when one is given. TipPopupWindowHelper forwards to
 * the static TipPopupWindow without auto-close.
 */
using UnityEngine;

public class TipPopupWindow0 : MonoBehaviour {

	public UILabel tip;
	public GameObject btn;

	public void SetTip(string tipDefine, bool showBtn, UIEventListener.VoidDelegate e)
	{
		tip.text =  GameTip.GetTip(tipDefine);
		btn.SetActive(showBtn);
		
		if(e != null)
		{
			UIEventListener.Get(btn).onClick = e;
		}
		
		gameObject.SetActive(true);
	}
	
	public void Hidden()
	{
		gameObject.SetActive(false);
	}

}

class TipPopupWindowHelper
{
	public static void SetHasBtnWindowMsg(string msg, System.Action action = null)
	{
		TipPopupWindow.SetTip(msg, true, false, action);
	}
	
	public static void SetNoBtnWindowMsg(string msg)
	{
		TipPopupWindow.SetTip(msg, false, false, null);
	}
	
	public static void HideAllTipWindow()
	{
		TipPopupWindow.Hidden();
	}
}
