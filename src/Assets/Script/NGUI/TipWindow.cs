/*
 * A static FIFO of TipArgs shared with AlertWindow. The SetTipWindowMsg overloads enqueue,
 * PeekTipWindowMsg returns the oldest entry, and PeekCleanWindowMsg and RemoveMsg act only on
 * entries without noClean. Despite the names, both Peek methods take the entry out of the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipWindow {

	static TipWindow tip = new TipWindow();

	List<TipArgs> queue = new List<TipArgs>();

	public static void SetTipWindowMsg(AlertWindowProcess process, string title, string msg, bool noClean=false, bool autoClose = false)
	{
		// With no AlertWindow alive, only noClean messages are kept; others are silently dropped.
		if (!noClean && !AlertWindow.isHere)
			return;
		
		lock(tip.queue)
		{
			TipArgs arg = new TipArgs{ process = process, title= title, msg = msg, noClean=noClean, autoClose = autoClose};
			tip.queue.Add(arg);
		}
	}

	public static void SetTipWindowMsg(AlertWindowProcess process, string title, string msg, string okBtnTxt, string cancelBtnTxt, bool noClean=false, bool autoClose = false)
	{
		if (!noClean && !AlertWindow.isHere)
			return;
		
		lock(tip.queue)
		{
			TipArgs arg = new TipArgs{ process = process, title= title, msg = msg, 
				okBtnTxt=okBtnTxt, cancelBtnTxt=cancelBtnTxt, noClean = noClean, autoClose = autoClose};
			tip.queue.Add(arg);
		}
	}
	
	public static TipArgs PeekTipWindowMsg()
	{
		if (tip.queue.Count > 0)
		{
			TipArgs args = tip.queue[0];
			tip.queue.RemoveAt(0);
			return args;
		}
		
		return null;
	}
	
	public static TipArgs PeekCleanWindowMsg()
	{
		if (tip.queue.Count > 0)
		{
			// Returns the first cleanable entry even when noClean entries sit ahead of it, and
			// null once none remain, which ends AlertWindow's OnDestroy loop.
			TipArgs args = tip.queue.Find(r => !r.noClean);
			if (args != null)
				tip.queue.Remove(args);
			return args;
		}
		
		return null;
	}
	
	public static void RemoveMsg()
	{
		lock(tip.queue)
		{
			tip.queue.RemoveAll(r => !r.noClean);
		}
	}
}

public class TipArgs
{
	public string title;
	public string msg; 
	public string okBtnTxt; 
	public string cancelBtnTxt; 
	public bool autoClose;
	public bool noClean;
	public AlertWindowProcess process;
}
