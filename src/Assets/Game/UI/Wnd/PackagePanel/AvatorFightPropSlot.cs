/*
 * Fight prop slot that adds receiver notifications to the base packet slot. A click sends
 * funcSelect after the base click handling, and deselection sends funcUnSelect before the base
 * clears its state.
 */
using UnityEngine;

public class AvatorFightPropSlot : Packet {
	 
	public GameObject receiver;
	public string funcSelect;
	public string funcUnSelect;
	
	public override void OnThisClick(GameObject obj)
	{
        if (!enable) return;
		base.OnThisClick(obj);
		if (receiver) receiver.SendMessage(funcSelect, this, SendMessageOptions.DontRequireReceiver);
	}
	
	public override void SelectShow(bool s, object nextObj =null)
	{
		if(!s)
			if (receiver) receiver.SendMessage(funcUnSelect, this, SendMessageOptions.DontRequireReceiver);
		
		base.SelectShow(s,nextObj);
	}
	
	public override void reset()
	{
		if(cnt) cnt.text = string.Empty;
		packet = null;
		icon.enabled = false;
		if (select) select.SetActive(false);
	}
}
