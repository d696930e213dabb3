/*
 * Shows the trap money value. Each update plays the object's animation and tweens the label over
 * half a second from the last amount to the new one, which is then kept as the next start.
 */
using UnityEngine;

public class warGUITrapMoneyValue : MonoBehaviour {

	/// <summary>
	/// Singleton interface;
	/// </summary>
	private static warGUITrapMoneyValue inst;
	public static warGUITrapMoneyValue Instance
	{
		get
		{return inst;
		}
	}
	
	public UILabel m_value;
	int m_IntMoneyValue = 0;
	
	void Awake()
	{
		inst = this;
	}
	public void UpDateInf(int moneyValue)
	{
		gameObject.animation.Play();	
		TweenerNumber.Begin(m_value.gameObject, 0.5f, m_IntMoneyValue, moneyValue);
		m_IntMoneyValue = moneyValue;
	}
}
