/*
 * Keeps one current UWindow at a time. When another window or null takes its place, the old one is
 * asked to play its close effect. Notifications go to UWindowNotifyCenter under a lock on the
 * shared instance.
 */
using UnityEngine;

public class WindowHelper
{
	private static WindowHelper helper= new WindowHelper();
	private UWindow currnetWindow;

	public static void SetCurrentWindow(UWindow window){
		lock(helper){
			// Setting the same window again leaves it open.
			if(helper.currnetWindow!=null && helper.currnetWindow!=window)
				helper.currnetWindow.OnClosePlayEffect();
			helper.currnetWindow=window;
		}
	}
	
	/// <summary>
	/// A call such as (e, null, true) binds to this overload, since System.Enum is more specific
	/// than object; multiTargetMark is then null and args is [true].
	/// </summary>
	public static void SendNotifyEvent(System.Enum arg,System.Enum multiTargetMark,params object[] args){
		lock(helper){
			UWindowNotifyCenter.SendNotifyEvent(arg,multiTargetMark,args);
		}
	}

	public static void SendNotifyEvent(System.Enum arg){
		SendNotifyEvent(arg,null,new object[0]);
	}

	public static void SendNotifyEvent(System.Enum arg,object arg1,params object[] args){
		// Example: (e, x, a, b) sends [x, a, b] with a null mark.
		object[] all=new object[args.Length+1];
		all[0]=arg1;
		args.CopyTo(all,1);
		SendNotifyEvent(arg,null,all);
	}
}
