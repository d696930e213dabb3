/*
 * Ticks registered TaskTimers once a second from a System.Timers.Timer, whose Elapsed handler runs
 * on a pool thread rather than Unity's main thread. Each tick removes timers whose OverTimer is
 * true and adds one second to the rest. AddCheckData ignores a timer that is already listed.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.Timers;
using System.Collections.Generic;

public class TimerThread : MonoBehaviour
{
	private Timer timer;
	private bool isRun = false; // 标示线程是否在运行对list操作 防止多次操作 true正在执行逻辑

	private static TimerThread inst;
	public static TimerThread Instance
	{
		get{
			return inst;
		}
	}
	
	List<TaskTimer> checkList = new List<TaskTimer>();

	void Awake()
	{
		inst = this;
		timer = new Timer(1000);
		timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
		timer.Start();
	}

	public void AddCheckData(TaskTimer data)
	{
		lock(checkList)
		{
			if (!checkList.Contains(data))
			{
				checkList.Add(data);
			}
		}
	} 

	void timer_Elapsed(object sender, ElapsedEventArgs e)
	{
		if (isRun || checkList.Count == 0)
		{
			return;
		}

		lock(checkList)
		{
			isRun = true;
			for (int i = 0; i < checkList.Count; i++)
			{
				TaskTimer data = checkList[i];
				if (data.OverTimer())
				{
					// The i-- keeps the loop from skipping the element that shifts into the
					// removed slot.
					checkList.RemoveAt(i--);
				}
				else
				{
					data.AddSecond((int)(timer.Interval/1000));
				}
			}
			
			isRun = false;
		}
	}

	void OnApplicationQuit()
	{
		timer.Stop();
		timer.Close();
	}
}
