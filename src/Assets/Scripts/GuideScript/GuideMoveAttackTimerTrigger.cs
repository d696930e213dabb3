/*
 * Timer trigger that starts only once an object tagged "Player" exists, retrying every second with
 * the saved model. Its Awake does not call base.Awake; it starts the scene's CheckLoadedLevel
 * coroutine when the model's exact type is GuideSceneMoveAttack.
 */
using UnityEngine;

public class GuideMoveAttackTimerTrigger : GuideTimerTrigger {

	protected override void Awake() {
		if( m_GuideModel && m_GuideModel.GetType()==typeof(GuideSceneMoveAttack) )
			StartCoroutine(((GuideSceneMoveAttack)m_GuideModel).CheckLoadedLevel());
	}
	
	public override void StartTrigger(GuideModel model=null) {
		if( GameObject.FindGameObjectWithTag("Player") ) {
			base.StartTrigger(model);	
		} else {
			m_RetryModel = model;
			// CancelInvoke keeps at most one retry pending.
			CancelInvoke("RetryStartTrigger");
			Invoke("RetryStartTrigger",1.0F);
		}
	}

	private GuideModel m_RetryModel;

	private void RetryStartTrigger() {
		StartTrigger(m_RetryModel);
	}
}
