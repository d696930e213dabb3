/*
 * Animates a UILabel on the same GameObject so its text counts as an integer from one value to
 * another, following the UITweener factor.
 */
using UnityEngine;

/// <summary>
/// 数值渐变
/// </summary>
public class TweenerNumber : UITweener
{
	public int from;
	public int to;
	UILabel myNumber;	
	void Awake()
	{
		if(myNumber == null)
			myNumber = gameObject.GetComponent<UILabel> ();
	}
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		// The cast truncates toward zero; for example, from 0 to 10 at factor 0.55 gives 5.5 and
		// shows "5".
		myNumber.text = string.Empty + (int)(from + (to - from) * factor);
	}
	
	static public TweenerNumber Begin(GameObject go, float duration, int fromNum,int toNum)
	{
		TweenerNumber comp = UITweener.Begin<TweenerNumber>(go, duration);
		comp.from = fromNum;
		comp.to = toNum;
		return comp;
	}
}
