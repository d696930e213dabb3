/*
 * A single alert dialog that consumes TipWindow's queue. CheckInfo polls every half second and,
 * when nothing is shown, dequeues one TipArgs and lays out the buttons through SetTipMessage. A
 * click, or the optional countdown, runs the process's ok or cancel action, restores the button
 * texts and hides the panel; ResetShow clears isShow half a second later so the next message can
 * appear. OnDestroy cancels pending cleanable messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AlertWindow : MonoBehaviour {

	public UILabel messageTitle;
	public UILabel messageLabel;
	public UILabel okTxt;
	public UILabel cancelTxt;
	public UILabel closeTxt;
	public GameObject okBtn;
	public GameObject cancelBtn;
	public GameObject closeBtn;

	private AlertWindowProcess process;
	private string oldOktxt;
	private string oldCancelTxt;
	private string oldCloseTxt;
	private bool isShow = false;
	private int tmpTime;
	private UILabel tmpShowLabel;
	private GameObject tmpObj;
	
	/// <summary>
	/// Read by TipWindow: while false, messages without noClean are dropped instead of queued.
	/// </summary>
	public static bool isHere = true;
	
	void Awake()
	{
		isHere = true;
		
		// Default button texts are saved so BtnClick can undo the countdown suffix and any
		// per-message text.
		oldOktxt = okTxt.text;
		oldCancelTxt = cancelTxt.text;
		oldCloseTxt = closeTxt.text;
		
		messageTitle.text = string.Empty;
		UIEventListener.Get(okBtn).onClick = BtnClick;
		UIEventListener.Get(cancelBtn).onClick = BtnClick;
		UIEventListener.Get(closeBtn).onClick = BtnClick;
		
		TipWindow.RemoveMsg();
		
		StartCoroutine("CheckInfo");
	}
	
	void OnDestroy()
	{
		isHere = false;
		StopCoroutine("CheckInfo");
		
		// Runs the cancel action of each cleanable pending message, then calls RemoveMsg. A
		// message already on screen is cancelled through BtnClick if the panel is active.
		while(true)
		{
			TipArgs arg = TipWindow.PeekCleanWindowMsg();
			if (arg == null)
				break;
			
			if (arg.process != null)
			{
				if (arg.process.CancelProcess != null)
				{
					arg.process.CancelProcess();
				}
			}
		}
		
		TipWindow.RemoveMsg();
		
		if(transform.GetChild(0).gameObject.activeSelf)
		{
			BtnClick(cancelBtn);
		}
	}

	public void SetTipMessage(TipArgs arg)
	{
		if(! string.IsNullOrEmpty(arg.title))
		{
			messageTitle.text = arg.title;
		}
		if(! string.IsNullOrEmpty(arg.msg))
		{
			messageLabel.text =  GameTip.GetTip(arg.msg);
		}
		if(!string.IsNullOrEmpty(arg.okBtnTxt))
		{
			okTxt.text = arg.okBtnTxt;
		}
		if(!string.IsNullOrEmpty(arg.cancelBtnTxt))
		{
			cancelTxt.text = arg.cancelBtnTxt;
		}
		
		process = arg.process;
		// arg.process must not be null here. CLOSE shows only the close button, any other type
		// shows OK and cancel, and the countdown targets the close or cancel button.
		if (process.type == AlertWindowProcess.ProcessType.CLOSE)
		{
			closeBtn.SetActive(true);
			okBtn.SetActive(false);
			cancelBtn.SetActive(false);
			tmpTime = 6;
			tmpShowLabel = closeTxt;
			tmpObj = closeBtn;
			if (arg.autoClose)
			{
				// The red %s marker is replaced by Countdown; the saved text restores the label
				// afterwards.
				closeTxt.text +="([ff0000]%s[-])";
				StartCoroutine("Countdown");
			}
		}
		else
		{
			okBtn.SetActive(true);
			cancelBtn.SetActive(true);
			closeBtn.SetActive(false);
			tmpTime =6;
			tmpShowLabel = cancelTxt;
			tmpObj = cancelBtn;
			if (arg.autoClose)
			{
				
				cancelTxt.text+="([ff0000]%s[-])";
				StartCoroutine("Countdown");
			}
		}
		
		transform.GetChild(0).gameObject.SetActive(true);
	}
	
	void BtnClick(GameObject caller)
	{
		StopCoroutine("Countdown");
		if(caller.name == okBtn.name)
		{
			process.OkProcess();
		}
		else
		{
			process.CancelProcess();
		}
		
		process = null;
		okTxt.text = oldOktxt;
		cancelTxt.text = oldCancelTxt;
		closeTxt.text = oldCloseTxt;
		transform.GetChild(0).gameObject.SetActive(false);
		
		Invoke("ResetShow",0.5f);
	}
	
	void ResetShow()
	{
		isShow = false;
	}
	
	IEnumerator Countdown()
	{
		string txt = tmpShowLabel.text;
		while(tmpTime>0)
		{
			// The postfix decrement shows 6, 5, 4, 3, 2, 1 a second apart, then clicks the button
			// about six seconds after the message appeared.
			tmpShowLabel.text = txt.Replace("%s",(tmpTime--).ToString());
			
			yield return new WaitForSeconds(1);
		}
		
		BtnClick(tmpObj);
	}
	
	IEnumerator CheckInfo()
	{
		while(true)
		{
			if (!isShow)
			{
				TipArgs arg = TipWindow.PeekTipWindowMsg();
				if (arg != null)
				{
					isShow = true;
					SetTipMessage(arg);
				}
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}
}

public class AlertWindowProcess{
	
	public enum ProcessType{
		OK_CANCEL,
		CLOSE
	}

	public AlertWindowProcess.ProcessType type;
	
	public static AlertWindowProcess DefaultCloseProcess = new AlertWindowProcess(AlertWindowProcess.ProcessType.CLOSE,() => {},() => {});
	
	internal System.Action OkProcess;
	internal System.Action CancelProcess;
	
	public AlertWindowProcess(AlertWindowProcess.ProcessType type, System.Action ok, System.Action cancel)
	{
		this.type = type;
		OkProcess = ok;
		CancelProcess = cancel;
	}
}
