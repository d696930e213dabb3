using UnityEngine;

public class WindowHelper
{
	private static WindowHelper helper= new WindowHelper();
	private UWindow currnetWindow;

	public static void SetCurrentWindow(UWindow window){
		lock(helper){
			if(helper.currnetWindow!=null && helper.currnetWindow!=window)
				helper.currnetWindow.OnClosePlayEffect();
			helper.currnetWindow=window;
		}
	}
	
	public static void SendNotifyEvent(System.Enum arg,System.Enum multiTargetMark,params object[] args){
		lock(helper){
			UWindowNotifyCenter.SendNotifyEvent(arg,multiTargetMark,args);
		}
	}
}
