/*
 * Makes a sprite blink: every second it tweens the alpha toward cd, and each finished tween flips
 * cd between 0 and 0.5 and tweens toward the new value.
 */
using UnityEngine;

public class warGUIAlphaTweenControl : MonoBehaviour 
{
    public UISprite _starsp;
    private float cd;

	void Awake () 
    {
        InvokeRepeating("Alphatween", 0, 1);
	}

   void Alphatween()
    {
        TweenAlpha tweenAlpha = TweenAlpha.Begin(_starsp.gameObject, 0.5f, cd);
        tweenAlpha.onFinished = new UITweener.OnFinished(finished);
    }

    public void finished(UITweener tween)
    {
        cd = cd == 0 ? 0.5f : 0;
        TweenAlpha.Begin(_starsp.gameObject, 0.5f, cd);
    }
}
