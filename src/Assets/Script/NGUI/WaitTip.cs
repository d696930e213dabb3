/*
 * A wait indicator driven by registered events. OpenWait shows the panel and starts a
 * once-a-second check that hides it again after about ten seconds, while OpenWaitNoTime toggles it
 * without a limit. OnApplicationPause ends the log session on pause and, on resume, sends a Pay
 * shop event and restarts logging.
 */
using UnityEngine;

public class WaitTip : UWindowNode {

	public UILabel pauseTxt;
	GameObject panel;
	int waitCnt=0;
	float pauseTime=0;
	
	public override void OnAwake()
	{
		panel = transform.GetChild(0).gameObject;
	}

	public override void OnEnableIt()
	{
	}

	public override void OnDisableIt()
	{
	}
	
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.CLOSE_WAIT_TIP)]
	void OnApplicationPause(bool pause)
	{
		print("++OnApplicationPause+++++++++++++++++++++++++"+pause);
		if (pause)
			LogData.LogEnd();
		else{
			WindowHelper.SendNotifyEvent(GameEnum.SHOP_EVENT.Pay,null, false);
			LogData.LogStart(StaticData.talkingDataAppId, CurrentBundleVersion.channelId);
		}
	}
	
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.OPEN_WAIT_TIP_NO_TIME)]
	void OpenWaitNoTime(bool open)
	{
		panel.SetActive(open);
	}
	
	[DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.OPEN_WAIT_TIP)]
	void OpenWait(bool open)
	{
		if(open)
		{
			if(! panel.activeSelf)
			{
				InvokeRepeating("WaitTimeCheck", 0.1f,1);
			}
			
		}else
		{
			if(! panel.activeSelf)
				return;
			
			waitCnt = 0;
			pauseTime = 0;
			pauseTxt.enabled = false;
			
			CancelInvoke("WaitTimeCheck");
		}
		panel.SetActive(open);
	}
	
	public void WaitTimeCheck()
	{
		// Postfix compare: calls with waitCnt 0 to 9 do nothing, and the 11th call closes the
		// panel, about 10.1 s after opening.
		if(waitCnt++ > 9)
		{
			OpenWait(false);
		}
	}
}
