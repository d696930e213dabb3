using UnityEngine;

public class GuideTimerTrigger : GuideTrigger {

	/// <summary>
	/// The time to wait before invoke OnGuideStepOk.
	/// </summary>
	public float m_InvokeTime = 1f;
	
	/// <summary>
	/// The ani object.
	/// </summary>
	public Animation aniObj;
	
	/// <summary>
	/// The award effect.
	/// </summary>
	public GameObject awardEffect;
	
	GameObject awardEffectIns = null;
	
	public override void StartTrigger(GuideModel model = null)
	{
		// Cancels a pending completion so a restart waits the full m_InvokeTime.
		CancelInvoke("OnGuideStepOk");
		if (aniObj)
			aniObj.animation.Play();
		if (awardEffect)
		{
			awardEffectIns = Instantiate(awardEffect, transform.position, transform.rotation) as GameObject;
			awardEffectIns.transform.parent = transform;
			// localScale is reset after parenting so the effect keeps unit scale under this
			// object.
			awardEffectIns.transform.localScale = Vector3.one;
		}
		base.StartTrigger(model);
		// Scheduled after base has set m_Triggering. Otherwise the completion would return early.
		Invoke("OnGuideStepOk", m_InvokeTime);
	}
	
	//调用它，启动新手引导
	public void StartGuide()
	{
		StartTrigger(null);
	}
	
	public override void OnGuideStepOk()
	{
		if (awardEffectIns != null)
			Destroy(awardEffectIns);
		base.OnGuideStepOk();
	}
}
