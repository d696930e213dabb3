/*
 * Sub-tab that hides its normal background and shows a highlight on open, and reverses this on
 * close; either object may be left unassigned.
 */
using UnityEngine;

public class DefaultSubTab : SubTabAction
{
	public GameObject tabBG;
	public GameObject hightBG;

	public override void OnTabOpen()
	{
		if (tabBG)
		{
			tabBG.SetActive(false);
		}
		if (hightBG)
		{
			hightBG.SetActive(true);
		}
	}

	public override void OnTabClose()
	{
		if (tabBG)
		{
			tabBG.SetActive(true);
		}
		if (hightBG)
		{
			hightBG.SetActive(false);
		}
	}
}
