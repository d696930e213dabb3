/*
 * Drives cooldown overlays for props. Every 25 ms a repeating invoke adds 25 to each running
 * cooldown's elapsed value, sets each registered fill sprite for that id to the remaining
 * fraction, and drops the cooldown once elapsed reaches its length. SetPropCDTime starts a timer,
 * and AddCDTimeComponent attaches sprites to an id. The object survives scene loads, so timers
 * keep running.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;
using System.Security;

public sealed class PropCDTimer: MonoBehaviour {
	
	/// <summary>
	/// Sprite lists are keyed by cooldown id. A list stays after its timer ends and only loses
	/// sprites that have been destroyed.
	/// </summary>
	public Dictionary<int,List<PropCDTimerComponent>> cdTimerFilled = new Dictionary<int, List<PropCDTimerComponent>>();
	public Dictionary<int,PropCDTimerTime> cdTimer = new Dictionary<int, PropCDTimerTime>();
	private List<int> removeCDTimer = new List<int>();
	
	private void Awake()
	{
		InvokeRepeating("StartCDTimer", 0.025f, 0.025f);
		DontDestroyOnLoad(gameObject);
	}
	
	private void StartCDTimer()
	{
		if (cdTimer.Count>0){
			foreach(var item in cdTimer)
			{
				PropCDTimerTime tmrTime = item.Value;
				tmrTime.subCDTime += 25;
				
				List<PropCDTimerComponent> tmrValue = null;
				if(cdTimerFilled.TryGetValue(item.Key, out tmrValue))
				{
					foreach(var sTmr in tmrValue)
					{
						if (sTmr.filled){
							if (sTmr.filled.enabled == false){
								sTmr.filled.enabled = true;
							}
							sTmr.filled.fillAmount = (1-(tmrTime.subCDTime/tmrTime.cdTime));
							if (sTmr.filled.fillAmount <= 0f){
								sTmr.filled.enabled = false;
							}
						}
					}
					
					tmrValue.RemoveAll(x => !x.filled);
				}
				
				if (tmrTime.subCDTime >= tmrTime.cdTime)
				{
					// Removal waits until after the loop because the dictionary is still being
					// enumerated here.
					removeCDTimer.Add(item.Key);
				}
			}
			
			if (removeCDTimer.Count>0){
				foreach(var item in removeCDTimer){
					cdTimer.Remove(item);
				}
				removeCDTimer.Clear();
			}
		}
	}
	
	public void SetPropCDTime(int cdId, long subCDTime, long cdTime)
	{
		// Stores elapsed time, not remaining time. For example, SetPropCDTime(id, 3000, 5000)
		// gives elapsed 2000, so the fill starts at 1 - 2000/5000 = 0.6 and reaches 0 after 120
		// ticks. Add throws if the id is still running.
		cdTimer.Add(cdId, new PropCDTimerTime(){subCDTime=cdTime-subCDTime,cdTime=cdTime});
	}
	
	public void AddCDTimeComponent(int cdId,UIFilledSprite filled)
	{
		List<PropCDTimerComponent> tmrValue = null;
		if(!cdTimerFilled.TryGetValue(cdId, out tmrValue))
		{
			tmrValue = new List<PropCDTimerComponent>();
			cdTimerFilled.Add(cdId,tmrValue);
		}
		
		tmrValue.Add(new PropCDTimerComponent(){filled=filled});
	}
}

public sealed class PropCDTimerTime
{
	public float subCDTime
	{
		get;set;
	}
	
	public float cdTime
	{
		get;set;
	}
}

public sealed class PropCDTimerComponent
{
	public UIFilledSprite filled
	{
		get;set;
	}
}
