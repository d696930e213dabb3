/*
 * Last awakened instance; ButtonTarget points the button's message target at the PlayerInPut
 * object.
 */
using UnityEngine;

public class SetButtonTarget : MonoBehaviour {
	
	private static SetButtonTarget inst;

	public static SetButtonTarget Inst 
	{
		get{return inst;}				
	}
	
	public UIButtonMessage receiveButton;
	
	// Use this for initialization
	void Awake () {
		inst = this;
	}
	
	public void ButtonTarget()
	{
		if(receiveButton != null)
		{
			receiveButton.target = PlayerInPut.Instance.gameObject;
		}
	}
}
