/*
 * Renders one task row. SetData stores the TaskItem and hides every icon, button and reward slot,
 * then fills in the name, goal, reward icons and award text, the order marker, the state-dependent
 * controls, and finally the progress count. The step argument is the current step of the ordered
 * line: start, reset and the guide arrow appear only on the row whose m_TaskOrder equals it. Start
 * and reset clicks send an activate request, and an award click sends a revert request for the
 * stored task. CompleteTask and ActiveTask switch the status icons and hide start and reset
 * without a full redraw.
 */
using System;
using UnityEngine;

public class TaskItemContent : MonoBehaviour
{
    //奖品部分的标记符号,
    public string awardNumMark;
    /// <summary>
    /// MakeAwardInfoStr puts awardMark between reward entries and awardNumMark between a reward's
    /// name and its amount; the experience entry uses neither.
    /// </summary>
    public string awardMark;
    public UISprite arrowIcon; // 任务指引箭头

    public GameObject orderIcon; // 步数父节点
    public GameObject[] orderNums; // 步数icon

    public UILabel taskName;	// 任务名
    public UILabel taskDest;	// 任务目的
    public UILabel awardExp;	// 奖励的经验
    public UILabel awardMoney;	// 奖励的钱
    public GameObject awardGood;	// 奖励的物品父节点
    public UISprite completeIcon;	// 完成的图标
    public UISprite activeIcon;	// 正在进行中的图标
    public UISprite revertIcon;	// 已经领取过的道具的图标
    public UISprite[] failedIcons; // 失败图标
    public GameObject startBtn;	// 开始任务按钮
    public GameObject resetBtn;	// 重置任务按钮
    public GameObject awardBtn;	// 领取任务按钮
    public UILabel conditionCount; // 条件计数 (1/1000)
	public UITexture awardMainIcon; // 奖励里最大的那个图标, 大部分人看到的是它
    public UILabel awardInfo;		// 任务奖励信息（英雄x1，技能碎片x5）

    public GameObject[] awardGoods; // 奖品的父亲界面
    public UITexture[] awardGoodsIcon; // 道具的图片图标
    public UILabel[] awardGoodNum; // 道具的数量

    public TaskItem taskItem; // 引用的任务数据

    /// <summary>
    /// NGUI color tag placed before a completed task's name.
    /// </summary>
    public string canRevertTaskColor = "[99FF33]";
    /// <summary>
    /// Gets one PropItem per reward row each time SetData reaches the prop branch; SetData itself
    /// never clears it.
    /// </summary>
    private System.Collections.Generic.List<PropItem> awardPropItem = new System.Collections.Generic.List<PropItem>();

    public void SetData(TaskItem taskItem, int type, int step)
    {
        this.taskItem = taskItem;

			// Everything starts hidden so that a reused row shows nothing from its previous task.
			if (completeIcon)
				completeIcon.gameObject.SetActive (false);
			if (activeIcon)
				activeIcon.gameObject.SetActive (false);
			if (revertIcon)
				revertIcon.gameObject.SetActive (false);
			if (startBtn)
				startBtn.SetActive (false);
			if (resetBtn)
				resetBtn.SetActive (false);
			if (awardBtn)
				awardBtn.SetActive (false);

        if (awardGood)
            awardGood.SetActive(false);

        if (arrowIcon)
            arrowIcon.enabled = false;
        if (orderIcon)
            orderIcon.SetActive(false);
        if (awardGoods != null)
        {
            foreach (var obj in awardGoods)
            {
                if (obj)
                    obj.SetActive(false);
            }
        }

        if(taskName)
            taskName.text = taskItem.m_TaskName;

        if(taskDest)
            taskDest.text = taskItem.m_TaskDestination;

        // 设置奖品
		if (awardMainIcon) {
			awardMainIcon.gameObject.SetActive (true);
			// The main icon shows the first reward kind present, in the order experience, money,
			// props; a task giving 100 exp and 2 props shows the exp icon and leaves the prop
			// slots hidden.
			if (taskItem.m_TaskAwardExperience > 0) {
				if (awardGood)
					awardGood.SetActive (true);
				
				awardMainIcon.mainTexture = Resources.Load ("GUI/Icon/Prop/Icon_award_exp") as Texture2D;
			} else if (taskItem.m_TaskAwardMoney > 0) {
				if (awardGood)
					awardGood.SetActive (true);

				awardMainIcon.mainTexture = Resources.Load ("GUI/Icon/Prop/Icon_award_money") as Texture2D;
			} else if (taskItem.m_TaskAwardProps != null && taskItem.m_TaskAwardProps.Length > 0) {
                if (awardGood)
                    awardGood.SetActive(true);

                try
                {
                    // One pass per reward row. Rows beyond the slot arrays only update the main
                    // icon, which ends on the last prop. An exception, such as a failed prop
                    // lookup, is logged and SetData carries on.
                    for (int propIdx = 0; propIdx < taskItem.m_TaskAwardProps.GetLength(0); ++propIdx)
                    {
                        PropItem propItem = PropItemHelper.GetGamePropItem(taskItem.m_TaskAwardProps[propIdx, 0]);
                        awardPropItem.Add(propItem);

                        if (awardGoods != null && awardGoods.Length > propIdx)
                        {
                            awardGoods[propIdx].SetActive(true);
                        }
                        if (awardGoodsIcon != null && awardGoodsIcon.Length > propIdx )
                        {
                            awardGoodsIcon[propIdx].mainTexture = Resources.Load("GUI/Icon/" + propItem.iconName) as Texture2D;
                        }

                        awardMainIcon.mainTexture = Resources.Load("GUI/Icon/" + propItem.iconName) as Texture2D;
                    }
                }catch(System.Exception e)
                {
                    Debug.Log("TaskItemContent setdata error!" + e);
                }
            }
            else
            {
                // A task with no reward of any kind hides the main icon.
                awardMainIcon.gameObject.SetActive(false);
            }
		}

        if (awardInfo)
            awardInfo.text = MakeAwardInfoStr();


        // 设置主线支线任务的顺序
        if (taskItem.GetTaskType() == GameValueDefine.TASK_TYPE.EliteLine)
        {
            if (orderIcon)
                orderIcon.SetActive(true);

            // m_TaskOrder is 1-based and orderNums 0-based, so order 3 lights orderNums[2].
            ShowOrderIcon(taskItem.m_TaskOrder - 1);
            if (step == taskItem.m_TaskOrder && arrowIcon)
            {
                arrowIcon.enabled = true;
                
            }
        }


        switch (taskItem.m_TaskState)
        {
            case TaskItem.TaskItemState.TIS_WaitActive:
                // Only the row at the current step gets the start button and its click handler.
                if (step == taskItem.m_TaskOrder)
                {
                    startBtn.SetActive(true);
                    UIEventListener.Get(startBtn).onClick = OnStartBtnClick;
                }
                break;
            case TaskItem.TaskItemState.TIS_Complete:
                if (completeIcon)
                    completeIcon.gameObject.SetActive(true);
                if (activeIcon)
                    activeIcon.gameObject.SetActive(false);

                if (awardBtn)
                {
                    awardBtn.SetActive(true);
                    UIEventListener.Get(awardBtn).onClick = OnAwardBtnClick;
                }

                if (taskName)
                    taskName.text = canRevertTaskColor + taskItem.m_TaskName;

                // Shows a full count, but the block after the switch overwrites conditionCount for
                // every state.
                if(conditionCount)
                    conditionCount.text = "(" + taskItem.m_TaskDestinationMaxCount + "/" + taskItem.m_TaskDestinationMaxCount + ")";
                break;
            case TaskItem.TaskItemState.TIS_Reverted:
                if (completeIcon)
                    completeIcon.gameObject.SetActive(true);
                if (activeIcon)
                    activeIcon.gameObject.SetActive(false);
                if (revertIcon)
                    revertIcon.gameObject.SetActive(true);
                break;
            case TaskItem.TaskItemState.TIS_Failed:
                // Reset reuses OnStartBtnClick, so a failed task is restarted with the same
                // activate request used to start it.
                if (step == taskItem.m_TaskOrder)
                {
                    if (resetBtn)
                        resetBtn.SetActive(true);
                    UIEventListener.Get(resetBtn).onClick = OnStartBtnClick;
                }
                break;
            // Any other state only shows the in-progress icon.
            default:
                if (activeIcon)
                    activeIcon.gameObject.SetActive(true);
                break;
        }

        if (conditionCount)
        {
            // Clamps the current count to 0 through max: cur 7 with max 5 shows (5/5), and cur -1
            // shows (0/5).
            int temp = taskItem.m_TaskDestinationCurCount;
            if (temp < 0)
                temp = 0;
            conditionCount.text = "(" + (temp > taskItem.m_TaskDestinationMaxCount 
                ?taskItem.m_TaskDestinationMaxCount:temp) + "/" + taskItem.m_TaskDestinationMaxCount + ")";
        }

    }

    /// <summary>
    /// 制作，显示奖励的文稿
    /// </summary>
    /// <returns></returns>
    private string MakeAwardInfoStr()
    {
        string awardInfo = string.Empty;

        // Builds, for example, "100EXP" + awardMark + money tip + awardNumMark + "50" + awardMark
        // + prop name + awardNumMark + count; a separator is added only when text already comes
        // before it.
        if (taskItem.m_TaskAwardExperience > 0)
        {
            awardInfo += taskItem.m_TaskAwardExperience.ToString();
            awardInfo += "EXP";
        }
        
        if (taskItem.m_TaskAwardMoney > 0)
        {
            if (!string.IsNullOrEmpty(awardInfo))
            {
                awardInfo += awardMark;
            }
            awardInfo += GameTip.GetTip("MONEY_MONEY");
            awardInfo += awardNumMark;
            awardInfo += taskItem.m_TaskAwardMoney.ToString();
        }

        if (taskItem.m_TaskAwardProps != null && taskItem.m_TaskAwardProps.Length > 0)
        {
            for (int propIndex = 0; propIndex < taskItem.m_TaskAwardProps.GetLength(0); ++propIndex)
            {
                if (!string.IsNullOrEmpty(awardInfo))
                {
                    awardInfo += awardMark;
                }
                PropItem item = PropItemHelper.GetGamePropItem(taskItem.m_TaskAwardProps[propIndex, 0]);
                awardInfo += item.propName;
                awardInfo += awardNumMark;
                // Column 1 of a reward row holds the count, and column 0 holds the prop id.
                awardInfo += taskItem.m_TaskAwardProps[propIndex, 1].ToString();
            }
        }

        return awardInfo;
    }

    private void OnStartBtnClick(GameObject go)
    {
        JALMENO.RPC.TaskAction.SendActiveTask(taskItem.m_TaskID);
    }

    private void OnAwardBtnClick(GameObject go)
    {
        JALMENO.RPC.TaskAction.SendRevertTask(taskItem.m_TaskID);
    }

    private void ShowOrderIcon(int order)
    {
        // Shows only the icon at index order; an order outside the array hides them all.
        for (int i = 0; i < orderNums.Length; ++i)
        {
            if (i == order)
            {
                orderNums[i].SetActive(true);
            }else
            {
                orderNums[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Updates the status icons and the start and reset buttons in place, leaving rewards, texts
    /// and the award button as they are.
    /// </summary>
    public void CompleteTask()
    {
		if (completeIcon)
			completeIcon.gameObject.SetActive (true);
		if (activeIcon)
			activeIcon.gameObject.SetActive (false);
		if (revertIcon)
			revertIcon.gameObject.SetActive (false);

		if (startBtn)
			startBtn.SetActive (false);
		if (resetBtn)
			resetBtn.SetActive (false);
    }

    /// <summary>
    /// Mirrors CompleteTask, but shows the in-progress icon instead of the complete icon.
    /// </summary>
    public void ActiveTask()
    {
		if (completeIcon)
			completeIcon.gameObject.SetActive (false);
		if (activeIcon)
			activeIcon.gameObject.SetActive (true);
		if (revertIcon)
			revertIcon.gameObject.SetActive (false);

		if (startBtn)
			startBtn.SetActive (false);
		if (resetBtn)
			resetBtn.SetActive (false);
    }

}
