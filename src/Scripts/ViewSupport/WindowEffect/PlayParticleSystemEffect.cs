/*
 * Calls PlayFinished once the optional animation and the optional particle system are both done,
 * then waits a further finishWaitSecond. A part that is not assigned counts as done. Both flags
 * reset on each enable, so every activation plays and reports again.
 */
using UnityEngine;
using System.Collections;

public class PlayParticleSystemEffect : PlayEffect {
	
	public Animation checkFinishAnimation;//特效播放完成动画
	
	public ParticleSystem checkFinishedParticle;//特效播放完成滤镜
	
	public UITexture showTexture;
	
	public float finishWaitSecond;
	
	private bool particleFinished;
	
	private bool animationFinished;
	
	public override void OnAwake ()
	{
	}
	
	public override void OnEnableIt (){
		animationFinished = false;
		particleFinished = false;
		
		if(checkFinishAnimation)
		{
			ActiveAnimation anim = ActiveAnimation.Play(checkFinishAnimation, AnimationOrTween.Direction.Forward);	
			anim.onFinished = OnFinished;
		}
		else
		{
			animationFinished = true;
		}
		if(checkFinishedParticle)
		{
			// The particle's end is estimated, not observed. Example: duration 1.5, startDelay 0.5
			// and finishWaitSecond 0 give 1.5+0.5+0.2 = 2.2s, and WaitTime then waits 0 more.
			Invoke("OnParticleFinished",checkFinishedParticle.duration + checkFinishedParticle.startDelay + (finishWaitSecond==0?0.2f:finishWaitSecond));
		}
		else
		{
			particleFinished = true;
		}
		// With neither part assigned, the final wait starts within this enable.
		CheckFinished();
	}
	
	public override void OnDisableIt ()
	{
	}	

	private void OnParticleFinished()
	{
		particleFinished = true;
		CheckFinished();
	}
	
	private void OnFinished(ActiveAnimation aa)
	{
		animationFinished = true;
		CheckFinished();
	}
	
	private void CheckFinished()
	{
		if(particleFinished && animationFinished)
		{
			StartCoroutine(WaitTime(finishWaitSecond));
		}
	}
	
	private IEnumerator WaitTime(float second)
	{
		yield return new WaitForSeconds(second);
		PlayFinished();
	}
}
