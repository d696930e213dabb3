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
			CancelInvoke("StartTrigger");
			Invoke("StartTrigger",1.0F);
		}
	}
}
