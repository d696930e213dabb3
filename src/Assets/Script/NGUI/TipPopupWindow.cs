/*
 * A single static popup used through SetTip and Hidden. SetTip shows the tip text and, optionally,
 * the close button, and stores an action; with autoClose it counts down from five, then hides
 * itself and runs the action. Start shows a disconnection tip when the user data says online but
 * there is no connection.
 */
using UnityEngine;
using System;

public class TipPopupWindow : MonoBehaviour {
	
	public UILabel tip;
	public UILabel closeLabel;
	public GameObject closeBtn;
	private Action doAction;
	private GameObject childNode;
	private string closeTxt;
	private int time = 5;
	static TipPopupWindow window = null;
	
	void Awake()
	{
		window = this;
		
		if (closeBtn)
		{
			UIEventListener.Get(closeBtn).onClick = OnCloseClick;
			closeTxt = closeLabel.text; 
		}
		
		childNode = transform.GetChild(0).gameObject;
	}
	
	// Use this for initialization
	void Start () {
		if (UserDataHelper.GetPrivateUserData().hasOnline && !ConnectService.hasConnection())
		{
			tip.text =  GameTip.GetTip("CONN_DISS");
			childNode.SetActive(true);
		}
	}

	void OnCloseClick(GameObject obj)
	{
		// Setting time to 0 makes the next AutoClose call take the closing branch at once.
		time =0;
		AutoClose();
	}
	
	public static void SetTip(string tipDefine, bool showCloseBtn, bool autoClose, Action action)
	{
		if (window != null && window.tip != null)
		{
			window.tip.text = GameTip.GetTip(tipDefine);
		}
		
		if (window.closeBtn)
		{
			window.closeBtn.SetActive(showCloseBtn);
		}
		
		if (window.childNode)
		{
			window.childNode.SetActive(true);	
		}
		
		window.doAction = action;
		
		if (autoClose)
		{
			if (window.closeLabel)
			{
				window.closeLabel.text = window.closeTxt + "(5)";
			}
			// AutoClose runs each second, so the label shows (4) down to (0). The sixth call drops
			// time below zero, hides the popup, resets time to 5 and runs the action.
			window.InvokeRepeating("AutoClose", 1, 1);
		}
	}
	
	public static void Hidden()
	{
		if (window && window.childNode)
		{
			window.childNode.SetActive(false);
		}
	}
	
	private void AutoClose()
	{
		if (--time < 0)
		{
			CancelInvoke("AutoClose");
			childNode.SetActive(false);
			time = 5;
			
			if (doAction != null)
			{
				doAction();
			}
		}else if(closeLabel)
		{
			closeLabel.text = closeTxt + "(" + time + ")";
		}
	}
}
