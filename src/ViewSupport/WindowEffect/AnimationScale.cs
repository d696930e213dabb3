/*
 * Pops a window open for UWindow's code-driven animation: it scales from 0.05 to maxScale, then
 * back to one when the first tween ends. InitAnimation reports done at once. PlayAnimation acts
 * only while the user data reports hasOnline. A close request stops the tween at scale one and
 * restores the saved position.
 */
using UnityEngine;
using System.Collections;

public class AnimationScale : AnimationCode {	

	public Vector3 maxScale = new Vector3(1.1f,1.1f,1.1f);
	
	public float duration = 0.3f;	
	
	private TweenScale tween;
	private Vector3 v;

	public override void InitAnimation (){
		v = transform.localPosition;
		transform.localPosition = v;
		
		if(InitAnimationOK!=null)
			InitAnimationOK(true);
	}
	
	public override void PlayAnimation (AnimationTarget.PLAY_TYPE playType){
		if(UserDataHelper.GetPrivateUserData().hasOnline)
		{
			if(playType == AnimationTarget.PLAY_TYPE.OPEN)
				StartCoroutine(DelayTimeCall());
			else
			{
				if(tween){
					tween.scale = Vector3.one;	
					tween.enabled = false;
				}
				transform.localPosition = v;
			}
		}
	}
	
	private IEnumerator DelayTimeCall(){
		transform.localScale = new Vector3(0.05f,0.05f,0.05f);
		TweenScale ts = TweenScale.Begin(gameObject, duration, maxScale);
		ts.method = UITweener.Method.EaseInOut;		
		// TweenScale.Begin puts a TweenScale on this object, so GetComponent finds it; it is then
		// cached for later opens.
		if(!tween){
			tween=GetComponent<TweenScale>();
			tween.eventReceiver = gameObject;
		}	
		// TweenScaleOver clears this name, so the tween back to one does not call it again.
		tween.callWhenFinished="TweenScaleOver";
		// z is zeroed in the saved position, and the close path also restores that value.
		v.z=0;
		transform.localPosition=v;
		yield return 1;
	}
	
	private void TweenScaleOver(){
		tween.callWhenFinished=string.Empty;
		TweenScale ts = TweenScale.Begin(gameObject, duration, Vector3.one);
		ts.method = UITweener.Method.EaseInOut;
	}
}
