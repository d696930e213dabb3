/*
 * A modal message box. ShowMsgBox fills the title and message labels if present, keeps the
 * process, and shows child 0; either button runs the process's ok or cancel action, then clears it
 * and hides the panel. defaultIns points at the most recently awakened instance.
 */
using UnityEngine;

public class MsgBoxWindow : MonoBehaviour {
	
	public static MsgBoxWindow defaultIns;
	public UILabel title;
	public UILabel msg;
	public GameObject okBtn;
	public GameObject cancelBtn;

	private AlertWindowProcess process;
	
	// Use this for initialization
	void Awake () {
		defaultIns = this;
		UIEventListener.Get(okBtn).onClick = BtnClick;
		UIEventListener.Get(cancelBtn).onClick = BtnClick;
	}

	public void ShowMsgBox(string title, string msg, AlertWindowProcess process, bool mode = true)
	{
		if(this.title)
			this.title.text = title;
		if(this.msg)
			this.msg.text = msg;
		
		this.process = process;
		
		// mode decides whether this object's collider ends up enabled; without a collider the flag
		// has no effect.
		if(collider)
		{
			collider.enabled = false;
			if(mode)
			{
				collider.enabled = true;
			}
		}
		transform.GetChild(0).gameObject.SetActive(true);
	}
	
	void BtnClick(GameObject caller)
	{
		if(caller.name == okBtn.name)
		{
			process.OkProcess();
		}
		else
		{
			process.CancelProcess();
		}
		
		process = null;
		transform.GetChild(0).gameObject.SetActive(false);
	}
}
