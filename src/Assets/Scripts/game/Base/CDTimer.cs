/*
 * Runs cooldowns keyed by an integer id. SetCDTimer adds a clock to that id's Timer and starts a
 * single coroutine that, about every 0.01 seconds, subtracts the elapsed time from every clock. An
 * id stays listed, and CheckCD stays true, until all of its clocks run out or a queued deletion is
 * processed on the next tick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CDTimer : MonoBehaviour
{

	private bool m_bCDCounting = false;
	private Dictionary<int, Timer> m_diTimer = new Dictionary<int, Timer>();
	/// <summary>
	/// Serves as the deletion queue filled by DelCDTimer and as scratch space for expired ids
	/// within each tick.
	/// </summary>
	private ArrayList m_dlList = new ArrayList();

	void OnDestroy()
	{
		m_bCDCounting = false;
		m_diTimer.Clear();
	}

	public void DelCDTimer(Timer t)
	{
		lock(m_dlList)
		{
			m_dlList.Add(t.m_CDID);
		}
	}
	public void DelCDTimer(int cdid)
	{
		lock(m_dlList)
		{
			if(m_diTimer.ContainsKey(cdid))
			{
				m_dlList.Add(cdid);
			}
		}
	}
	public void ResetCDTimer()
	{
		lock(m_dlList)
		{
			foreach(int cdid  in m_dlList)
			{
				m_diTimer.Remove(cdid );
			}
			m_dlList.Clear();
		}
		
		lock(m_diTimer)
		{
			m_diTimer.Clear();
		}
	}
	void StartCDCount()
	{
		if(m_bCDCounting)
			return;

		m_bCDCounting = true;
		StartCoroutine(RunCDCount());
	}

	IEnumerator RunCDCount()
	{
		// The loop ends once the dictionary is empty; the next SetCDTimer then starts a fresh
		// coroutine.
		while(m_diTimer.Count>0)
		{
			// Sampled before the yield so the subtracted amount is the actual wait, not the
			// nominal 0.01 seconds.
			float nowtime = Time.time;
			yield return new WaitForSeconds(0.01f); 
			
			lock(m_dlList)
			{
				foreach( int cdid in m_dlList)
				{
					if(m_diTimer.ContainsKey(cdid))
					{
						m_diTimer[cdid].DelTimer();
						m_diTimer.Remove(cdid);
					}
				}
				m_dlList.Clear();

				
				foreach( Timer t in m_diTimer.Values)
				{
					// A timer expires when its longest remaining clock is at or below zero;
					// removal is deferred because the dictionary cannot change while its values
					// are enumerated.
					if(t.DecreaseTime(Time.time - nowtime) <= 0)
					{
						m_dlList.Add(t.m_CDID);
					}
				}
				
				foreach( int cdid in m_dlList)
				{
					m_diTimer.Remove(cdid);
				}
				m_dlList.Clear();
			}
		}
		m_bCDCounting = false;
	}

	public class Timer
	{
		private ArrayList m_Clock= new ArrayList();
		public int m_CDID;

		public void SetTimer(int cdid , float time , float dis , CDClockEvent e)
		{
			m_CDID = cdid;
			m_Clock.Add(new Clock(time,dis,e));
		}
		
		public void DelTimer()
		{
			m_Clock.Clear();
			m_CDID = 0;
		}
		
		public float DecreaseTime(float time)
		{
			float totaltime = 0;
			float time2 =0;
			for(int clockindex =0; clockindex < m_Clock.Count ;clockindex++)
			{
				// Finished clocks are removed and the index stepped back so the clock shifted into
				// this slot is not skipped.
				time2 = ((Clock)m_Clock[clockindex]).DecreaseTime(time);
				if(time2 <=0)
				{
					m_Clock.RemoveAt(clockindex);
					clockindex--;
				}else
				{
					if(totaltime < time2)
					totaltime = time2;
				}
			}
			return totaltime;
		}
		public class Clock{
			private float m_TimeNow;
			private float m_TimeOld;
			private float m_Distance;
			
			public Clock (float time , float dis , CDClockEvent e)
			{
				m_TimeNow = time;
				m_TimeOld = time;
				m_Distance = dis;
				
				if(e!= null)
				{
					ClockEvent+= e;
				}
			}
			event CDClockEvent ClockEvent;
			public void OnCDClockEvent()
			{
				if(ClockEvent!=null)
				{
					ClockEvent(m_TimeNow);
				}
			}
			/// <summary>
			/// Decreases the time.
			/// </summary>
			/// <returns>
			/// 返回还剩余多少CD结束
			/// </returns>
			/// <param name='time'>
			/// Time.
			/// </param>
			public float DecreaseTime(float time)
			{
				if(m_TimeNow>0)
				{
					m_TimeNow-=time;
					// With time 5 and dis 1, the event fires once just over a second has elapsed,
					// again after each further second, and once more at zero.
					if(m_Distance >0 && m_TimeOld - m_TimeNow > m_Distance)
					{
						OnCDClockEvent();
						m_TimeOld = m_TimeNow;
					}
					if(m_TimeNow<=0)
					{
						OnCDClockEvent();
					}
				}
				return m_TimeNow;
			}
		}
	}
	/// <summary>
	/// 走服务端倒计时  设置pvp亲密度
	/// cdid取类型值*100 加cd索引  例如索引为0的亲密度CD 就为 500
	/// 							 索引为1的局内CD 就为 501
	/// 								索引为2的累积亲密度CD 就为 502
	/// 索引为10的召唤装备CD 就为 1010
	/// 							
	/// </summary>
	public void SetCDTimer(int cdid , float time , float dis )
	{
		SetCDTimer(cdid,time,dis,null);
	}
	public void SetCDTimer(int cdid , float time , float dis,CDClockEvent e)
	{
		if(time<=0)
		{
			return;
		}
		// An existing id gains an extra clock rather than being replaced, so its Timer lasts as
		// long as its longest clock.
		if(m_diTimer.ContainsKey(cdid)){
			m_diTimer[cdid].SetTimer(cdid,time,dis,e);
		}else
		{
			Timer t = new Timer();
			t.SetTimer(cdid,time,dis,e);
			m_diTimer.Add(cdid , t);
		}
		
		StartCDCount();
	}
	public bool CheckCD(int cdid)
	{
		return m_diTimer.ContainsKey(cdid);
	}
}
