/*
 * Base class for guide steps. StartTrigger activates the object, shows showObject, enables its
 * own, child and mask colliders, sends start messages, starts child triggers and hides
 * hiddenObject. OnGuideStepOk, only while triggering, disables those colliders, sends end
 * messages, reports to the guide model and mainTrigger, deactivates the object and optionally
 * reshows hiddenObject. m_Triggering guards completion so the base completion runs at most once
 * per start.
 */
using UnityEngine;

public class GuideTrigger : MonoBehaviour
{
	/// <summary>
	/// The main trigger.
	/// </summary>
	public GuideTrigger mainTrigger;
	
	/// <summary>
	/// The child triggers.
	/// </summary>
	public GuideTrigger[] childTriggers;
	
	/// <summary>
	/// The GuideModel.
	/// </summary>
	public GuideModel m_GuideModel;
	
	/// <summary>
	/// The m_ triggerring.
	/// </summary>
	protected bool m_Triggering = false;
	
	/// <summary>
	/// The m_ awake enable.
	/// </summary>
	public bool m_AwakeEnable = false;
	
	/// <summary>
	/// The masks.
	/// 遮罩，遮住对应碰撞器.
	/// </summary>
	public Collider[] masks;

    #region Will send message at start
	// 在引导开始 启动对应的脚本
	public GameObject[] messageReceiver;
	public string[] message;
    #endregion

    #region Will send message at complete the step
	// 在完成步骤后 启动对应的脚本
	public GameObject[] endMessageReceiver;
	public string[] endMessage;
    #endregion

    #region Close the object at step start

    public GameObject[] hiddenObject;
    public bool enableHiddenObject;

    #endregion

    #region Show the objects at step start
    public GameObject[] showObject;
    #endregion
	
	protected virtual void Awake()
	{
		// When StartTrigger activates an inactive object, Awake runs inside SetActive before
		// m_Triggering is set, so this disabling comes first and StartTrigger's later enabling
		// wins.
		if (!m_Triggering)
		{
			Collider[] temp = gameObject.GetComponentsInChildren<Collider>();
			foreach (Collider co in temp)
				co.enabled = false;
			if (collider)
				collider.enabled = false;
			if (masks != null && masks.Length > 0)
			{
				foreach (Collider co in masks)
					co.enabled = false;
			}
		}
		// Lets a step start itself with its serialized m_GuideModel instead of waiting for a model
		// to start it.
		if (m_AwakeEnable)
			StartTrigger(m_GuideModel);
	}
	
	/// <summary>
	/// Starts the trigger.
	/// 引导模式开始引导，设置对应碰撞面为true.
	/// </summary>
	/// <param name='model'>
	/// Model.
	/// </param>
	public virtual void StartTrigger(GuideModel model = null)
	{
		// A null model keeps the stored m_GuideModel, so callers such as StartGuide can pass null.
		if (model != null)
			m_GuideModel = model;
		gameObject.SetActive(true);

		if (showObject != null)
		{
			foreach (GameObject go in showObject)
				go.SetActive(true);
		}

		Collider[] temp = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider co in temp)
			co.enabled = true;
		if (collider)
			collider.enabled = true;
		m_Triggering = true;
		if (masks != null && masks.Length > 0)
		{
			foreach (Collider co in masks)
				co.enabled = true;
		}
		if (messageReceiver != null && messageReceiver.Length > 0 &&  message != null && message.Length > 0)
		{
			int i = 0;
			foreach (GameObject go in messageReceiver)
			{
				if (go)
				{
					if (!go.activeSelf)
						go.SetActive(true);
					// Receivers pair with messages by index, falling back to message[0]; e.g.
					// three receivers and two messages send message[0], message[1], message[0].
					// Null receivers still advance the index.
					go.SendMessage(message.Length > i ? message[i] : message[0], SendMessageOptions.DontRequireReceiver);
				}
				i++;
			}
		}
		if (childTriggers != null)
		{
			foreach (GuideTrigger child in childTriggers)
			{
				// Children get the argument as passed, not m_GuideModel, so a null start leaves
				// each child on its own stored model.
				child.StartTrigger(model);
			}
		}

        // Unlike the other arrays this one is iterated without a null check, so it must be
        // assigned; an empty array is fine.
        foreach (GameObject go in hiddenObject)
        {
            go.SetActive(false);
        }
	}
	
	/// <summary>
	/// Raises the guide step ok event.
	/// </summary>
	public virtual void OnGuideStepOk()
	{
		// Completion without a prior start, or a second call, does nothing.
		if (!m_Triggering)
			return;
		Collider[] temp = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider co in temp)
			co.enabled = false;
		if (collider)
			collider.enabled = false;
		if (masks != null && masks.Length > 0)
		{
			foreach (Collider co in masks)
				co.enabled = false;
		}
		if (endMessageReceiver != null && endMessageReceiver.Length > 0 &&  endMessage != null && endMessage.Length > 0)
		{
			int i = 0;
			foreach (GameObject go in endMessageReceiver)
			{
				if (go)
				{
					if (!go.activeSelf)
						go.SetActive(true);
					go.SendMessage(endMessage.Length > i ? endMessage[i] : endMessage[0], SendMessageOptions.DontRequireReceiver);
				}
				i++;
			}
		}
		// Cleared before notifying the model and mainTrigger so calls that come back into this
		// step return early.
		m_Triggering = false;
		// SendMessage reaches every component on this object, so other GuideTrigger components
		// here are marked stopped too.
		SendMessage("StopTrigger", SendMessageOptions.DontRequireReceiver);
        if (m_GuideModel)
            m_GuideModel.OnGuideStepOk(this);
		if (mainTrigger)
			mainTrigger.OnGuideStepOk();
        NGUITools.SetActive(gameObject, false);
		
		if(enableHiddenObject)
        {
            foreach (GameObject go in hiddenObject)
            {
                go.SetActive(true);
            }
        }
	}
	
	public virtual void StopTrigger()
	{
		m_Triggering = false;
	}
	
	public virtual void SkipGuideTriggerOver()
	{
	}
}
