/*
 * A UITweener that sets the fill amount of the UISprite on the same object by linear interpolation
 * from `from` to `to`; Begin starts it with both endpoints set.
 */
using UnityEngine;

public class TweenFlot : UITweener
{
	public float from;
	public float to;
	UISprite myFull;	
	void Awake()
	{
		if(myFull == null)
			myFull = gameObject.GetComponent<UISprite> ();
	}
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		myFull.fillAmount = from + (to - from) * factor;
	}
	
	static public TweenFlot Begin(GameObject go, float duration, float fromNum,float toNum)
	{
		TweenFlot comp = UITweener.Begin<TweenFlot>(go, duration);
		comp.from = fromNum;
		comp.to = toNum;
		return comp;
	}
}
