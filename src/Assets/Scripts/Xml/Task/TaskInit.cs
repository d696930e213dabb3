/*
 * Task entry node. On awake it requests the active task list and activity info if task data isn't
 * loaded yet, and otherwise refreshes the new-task tip at once. The FLUSH_TASK handler shows that
 * tip when any task is complete or an elite-line task waits to be activated.
 */
using UnityEngine;

public class TaskInit : UWindowNode
{
	public enum TaskInitAction
	{
		FlashTask,
	}
	
	public GameObject hasNewTip;

	public override void OnAwake ()
	{
		if (!TaskInfoHelper.IsInited ()) {
			JALMENO.RPC.TaskAction.GetActiveTaskListInfo ();
			JALMENO.RPC.PersonAction.GetActivityInfo ();
		} else
			FlashTask ();
	}

	[DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE,GameEnum.FLUSH_DATA.FLUSH_TASK)]
	void FlashTask ()
	{
		if (TaskInfoHelper.IsInited () && hasNewTip)
			hasNewTip.SetActive (TaskInfoHelper.IsHaveCompleteTask (GameValueDefine.TASK_TYPE.AnyLine) || TaskInfoHelper.IsHaveWaitActiveTask (GameValueDefine.TASK_TYPE.EliteLine));
	}

	public override void OnEnableIt ()
	{
	}

	public override void OnDisableIt ()
	{
	}
}
