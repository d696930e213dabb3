/*
 * Moves and fades a window for UWindow's code-driven animation. InitAnimation lifts the object by
 * fadeHeight and fades it out, reporting through InitAnimationOK when done. PlayAnimation acts
 * only while the user data reports hasOnline. It then adds a FadeWindow, fading in to open or out
 * to close, and tweens to y 0 or fadeHeight at the starting x.
 */
using UnityEngine;
using System.Collections;

public class AnimationFade : AnimationCode {

	public float duration = 0.1f;
	
	public float fadeHeight = 200;

	private Vector3 transPostion;
	private Vector3 fadeVec = Vector3.zero;

	public override void InitAnimation (){

		transPostion = transform.localPosition;
		transPostion.y += fadeHeight;
		transform.localPosition = transPostion;
		// x is kept from the lifted start so later tweens move only along y; z stays 0.
		fadeVec.x = transform.localPosition.x;
		
		FadeWindow fade=gameObject.AddComponent<FadeWindow>();
		fade.EffectOK+=FadeWindowOK;
		fade.fadeOut=true;
		fade.Run();		
	}
	
	public override void PlayAnimation (AnimationTarget.PLAY_TYPE playType){
		if(UserDataHelper.GetPrivateUserData().hasOnline)
		{
			// OPEN passes fadeOut false, which fades in and tweens down to y 0.
			StartCoroutine(DelayTimeCall(playType == AnimationTarget.PLAY_TYPE.OPEN ? false : true));
		}
	}
	
	private IEnumerator DelayTimeCall(bool fadeOut){
		// Each call adds a new FadeWindow, which destroys itself when its fade ends.
		FadeWindow fade=gameObject.AddComponent<FadeWindow>();
		fade.EffectOK+=FadeWindowOK;
		fade.fadeOut=fadeOut;
		fade.Run();
		
		if(fadeOut)
		{
			fadeVec.y = fadeHeight;
			TweenPosition tp = TweenPosition.Begin(gameObject, duration, fadeVec);
			tp.method = UITweener.Method.EaseInOut;
		}
		else
		{
			fadeVec.y = 0f;
			TweenPosition tp = TweenPosition.Begin(gameObject, duration, fadeVec);
			tp.method = UITweener.Method.EaseInOut;
		}
		yield return 1;
	}
	
	private void FadeWindowOK(){
		// Always reports true; in UWindow the callback is AnimationFinished after open setup or
		// CloseWindow during close.
		if(InitAnimationOK!=null)
			InitAnimationOK(true);
	}
}
