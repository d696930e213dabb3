/*
 * Detail pane for one task. ShowTaskItemInfo copies a TaskItem's goal, text, experience and money
 * rewards, plus reward prop icons for as many slots as the task has reward rows, and chooses
 * whether the revert button shows from the task's state. Awake registers the instance as a static
 * singleton and wires the revert button to send a revert request for the held task. OnEnable hides
 * the go-fight button unless ShowGoFightButton was the last call, and hides the revert button
 * unless the task is complete. OnRevertTask clears the pane when the reverted id matches.
 */
using UnityEngine;

// 任务说明详情
public class TaskInfo : MonoBehaviour
{

	/// <summary>
	/// Holds the last instance to run Awake; nothing here clears it.
	/// </summary>
	private static TaskInfo inst;

	public UILabel m_TaskTarget; // 任务目的
	public UILabel m_TaskIntroduce; // 任务简介
	public UILabel m_TaskExp;	// 可以得到经验
	public UILabel m_TaskMoney; // 可以得到的钱
    public UIFilledSprite[] m_TaskAwardProps; // 可以得到的道具
	public GameObject m_Button; // 重置任务按钮
	public GameObject m_GoFightButton; // 去战斗按钮

    private PropItem[] m_AwarPropsTips; // 奖品道具物品栏的物品弹出提示

	private TaskItem m_Task;
	/// <summary>
	/// Remembers the go-fight request across disable and enable, because OnEnable hides the button
	/// when this is false.
	/// </summary>
	private bool m_ShowGoFight = false;
	
	public static TaskInfo Instance
	{
		get{
			return inst;
		}
	}
	
	void Awake()
	{
		inst = this;
		
		UIEventListener.Get(m_Button).onClick += ClickBtn;
		// The go-fight button is shown and then hidden, leaving it hidden with m_ShowGoFight
		// false; the revert button stays shown until OnEnable or ShowTaskItemInfo decides.
		ShowGoFightButton();
		ShowRevertButton();
		HideGoFightButton();

		foreach (UIFilledSprite prop in m_TaskAwardProps)
		{
			UIEventListener.Get(prop.transform.parent.gameObject).onHover += HoveAwardProps;
		}
	}
	
	void ClickBtn(GameObject go)
	{
		if (m_Task != null)
			JALMENO.RPC.TaskAction.SendRevertTask(m_Task.m_TaskID);
	}
	
	public TaskItem TaskItem
	{
		get {
			return m_Task;
		}
	}
	void OnEnable()
	{
		if (!m_ShowGoFight)
			HideGoFightButton();
		if (m_Task == null || m_Task.m_TaskState != TaskItem.TaskItemState.TIS_Complete)
			HideRevertButton();
	}
	public void ShowTaskItemInfo(TaskItem task)
	{
		m_Task = task;
		m_TaskTarget.text = task.m_TaskDestination;
		m_TaskIntroduce.text = task.m_TaskDescription;
		m_TaskExp.text = task.m_TaskAwardExperience.ToString();
		m_TaskMoney.text = task.m_TaskAwardMoney.ToString();

        // Rebuilt with four entries on every call and indexed by reward slot.
        m_AwarPropsTips = new PropItem[4];
        for (int i = 0; i < m_TaskAwardProps.Length;++i )
		{
			m_TaskAwardProps[i].transform.parent.gameObject.SetActive(false);
            // m_TaskAwardProps has one row per reward with the prop id in column 0; slots past its
            // row count stay hidden, so 2 rows and 4 slots show slots 0 and 1.
            if (task.m_TaskAwardProps != null && i < task.m_TaskAwardProps.GetLength(0))
			{
				m_TaskAwardProps[i].transform.parent.gameObject.SetActive(true);

                int ProID = task.m_TaskAwardProps[i, 0];
                // An id of 0 leaves the slot's previous sprite in place even though the slot is
                // shown.
                if(ProID != 0)
                    m_TaskAwardProps[i].spriteName = PropItemHelper.GetGamePropItem(task.m_TaskAwardProps[i, 0]).iconName;

                m_AwarPropsTips[i] = PropItemHelper.GetGamePropItem(task.m_TaskAwardProps[i, 0]);
			}
		}

		// Called by method name after 0.05 seconds, which needs the parameterless overloads;
		// renaming ShowRevertButton or HideRevertButton breaks this without a compile error.
		if (task.m_TaskState == TaskItem.TaskItemState.TIS_Complete)
            Invoke("ShowRevertButton", 0.05f);
		else
            Invoke("HideRevertButton", 0.05f);
	}

    void HoveAwardProps(GameObject obj, bool OnOff)
    {
        if (OnOff)
        {
            for (int i = 0; i < m_TaskAwardProps.Length; ++i)
            {
                if (m_TaskAwardProps[i] && m_TaskAwardProps[i].transform.parent.gameObject == obj)
                {
                }
            }
        }
        else
        {
        }
    }
	
	public void ShowGoFightButton()
	{
		m_ShowGoFight = true;
		ShowGoFightButton(true);
	}
	
	public void HideGoFightButton()
	{
		m_ShowGoFight = false;
		ShowGoFightButton(false);
	}
	
	/// <summary>
	/// Toggles both the object and its collider; a missing collider only logs a warning after the
	/// object is already set.
	/// </summary>
	private void ShowGoFightButton(bool show)
	{
		if (m_GoFightButton)
		{
			m_GoFightButton.SetActive(show);
			try{
				m_GoFightButton.GetComponent<Collider>().enabled = show;
			}catch{
				Debug.LogWarning("Have no Collider Component in GoFightButton!");
			}
		}
		else
		{
			Debug.LogWarning("There is no GoFightButton!");
		}
	}

	void ShowRevertButton()
	{
		ShowRevertButton(true);
	}

	void HideRevertButton()
	{
		ShowRevertButton(false);
	}
	
	/// <summary>
	/// The collider is set before activation, and each step has its own try so that a failure in
	/// one still lets the other run.
	/// </summary>
	private void ShowRevertButton(bool show)
	{
		if (m_Button)
		{
			try{
				m_Button.GetComponent<Collider>().enabled = show;
			}catch{
				Debug.LogWarning("Have no Collider Component!");
			}
			try{
				m_Button.SetActive(show);
			}catch{
				Debug.LogWarning("Button SetActive Show Error!!");
			}
		}
		else
		{
			Debug.LogWarning("There is no Button!");
		}
	}
	
	public void OnRevertTask(int taskID)
	{
		// Reads m_Task without a null check, so a task must currently be shown.
		if (m_Task.m_TaskID == taskID)
		{
			m_Task = null;
			m_TaskTarget.text = string.Empty;
			m_TaskIntroduce.text = string.Empty;
			m_TaskExp.text = string.Empty;
			m_TaskMoney.text = string.Empty;
		}
	}
}
