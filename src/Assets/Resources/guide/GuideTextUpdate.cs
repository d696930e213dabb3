/*
 * Retypes m_HintTxt on the label every m_UpdateTime + 0.5 seconds, starting immediately, by
 * clearing the text and adding a TypewriterEffect running at m_interval characters per second.
 */
using UnityEngine;

public class GuideTextUpdate : MonoBehaviour {
	
	public float m_UpdateTime;
	
	public string m_HintTxt;
	
    public int m_interval;
	
	public UILabel m_Label;
	
	int num;
	
	void Awake()
	{
		InvokeRepeating("UpdateInf",0,m_UpdateTime + 0.5f);
	}
	
	void UpdateInf()
	{
		num ++;
		m_Label.text = string.Empty;
		TypewriterEffect typewriterEffect = m_Label.gameObject.AddComponent<TypewriterEffect>();
        typewriterEffect.charsPerSecond = m_interval;
		m_Label.text = m_HintTxt;
		m_Label.gameObject.SetActive(true);
	}
}
