/*
 * Shows the continuous fire counter, an energy fill bar and two buff icons. Awake caches both
 * icons' sprites. Start clears the counter, parks the hit label off to the side and plays the
 * flash effect once. Each positive hit count slides the label in and replays the flash. BuffChang
 * keeps a two-entry buff list, tints both icons with the local player's camp colour and refreshes
 * their sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class warGUIcontinuousFire : warGUI {
	
	/// <summary>
	/// Singleton interface;
	/// </summary>
	private static warGUIcontinuousFire inst;
	public static warGUIcontinuousFire Instance
	{
		get
		{return inst;
		}
	}
	
	public UIFilledSprite m_fillColor;
	public UILabel m_Number;
	public Transform m_HitLabel;
	public GameObject m_fistBuffIcon;
	public UILabel m_fistBuffName;
	UIFilledSprite m_fistIcon;
	public GameObject m_secButtIcon;
	UIFilledSprite m_secIcon;
	public GameObject m_effObj0, m_effObj1;
	Color m_teamColor;
	
	Vector3 m_targetV3A, m_targetV3B;
	Vector3 m_hideHitLabel;
	
	
	bool m_buffState = true;
	List<BuffBase> m_BuffLibrary = new List<BuffBase>();
	
	void Awake()
	{
		inst = this;
		m_targetV3A = m_fistBuffIcon.transform.localPosition;
		m_targetV3B = m_secButtIcon.transform.localPosition;
	
		m_fistIcon = m_fistBuffIcon.transform.FindChild("playerIcon").GetComponent<UIFilledSprite>();
		m_secIcon = m_secButtIcon.transform.FindChild("playerIcon").GetComponent<UIFilledSprite>();
	}
	
	// Use this for initialization
	void Start () 
	{
		UpDateInf(0);
		// Hidden spot is 200 right of the label's starting x at y -160; UpDateInf(int) slides 200
		// left from there, so a label starting at x 0 parks at 200 and lands back at 0.
		m_hideHitLabel = new Vector3(m_HitLabel.localPosition.x + 200, -160, m_HitLabel.localPosition.z);
		m_HitLabel.localPosition = m_hideHitLabel;
		StartCoroutine(EffChang());
	}
	
	public void UpDateInf(float upTime, float energyValue)
	{
		// Tweens the fill from its current amount to energyValue over upTime seconds.
		TweenFlot.Begin(m_fillColor.gameObject, upTime, m_fillColor.fillAmount, energyValue);
		
	}
	public void UpDateInf(int fireNum)
	{
		if(fireNum > 0)
		{
			// Resetting to the hidden spot first makes every hit replay the same slide-in, even if
			// the previous tween was still running.
			m_HitLabel.localPosition = m_hideHitLabel;
			m_Number.text = "*" + fireNum.ToString();
			
			m_Number.transform.parent.gameObject.animation.Play();
			TweenPosition.Begin(m_HitLabel.gameObject, 0.3f, new Vector3(m_HitLabel.localPosition.x - 200, -160, m_HitLabel.localPosition.z));
			
			// Skips a restart while the flash is still on, so a second coroutine cannot switch it
			// off early.
			if(!m_effObj1.active)
			{				
				StartCoroutine(EffChang());
			}
		}
		else
		{
			m_Number.text = string.Empty;
			m_HitLabel.localPosition = m_hideHitLabel;
		}
	}

	public void BuffChang(BuffBase buff1, BuffBase buff2)
	{
		// The first call stores both buffs; later calls drop the oldest and append buff2, so the
		// list always holds two. Example: [A, B] then BuffChang(X, C) gives [B, C].
		if(m_BuffLibrary.Count > 0)
		{
			m_BuffLibrary.RemoveAt(0);
			m_BuffLibrary.Add(buff2);
		}
		else
		{
			PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
			// Without a local player the colour keeps its previous value, which before any
			// assignment is the all-zero default Color.
			if(player != null)
			{
				if(player.m_Camp == PlayerCamp.playerCamp.PC_Red)
				{
					m_teamColor = Color.red;
				}
				else
				{
					m_teamColor = Color.blue;
				}
			}
			
			m_BuffLibrary.Add(buff1);
			m_BuffLibrary.Add(buff2);
		}
		m_fistIcon.color = m_teamColor;
		m_secIcon.color = m_teamColor;
		IconMotion();	
		
	}
	
	void IconMotion()
	{
		// Reads entries 0 and 1, which BuffChang fills before calling this. The first icon is
		// drawn at 48 with its name, the second at 28 without one.
		IconInfo fistIcon = IconInfoHelper.GetIconList(RoomPropDefine.prop_type.BUFF, (int)m_BuffLibrary[0].m_BuffEffectKind);		
		IconInfo secIcon = IconInfoHelper.GetIconList(RoomPropDefine.prop_type.BUFF, (int)m_BuffLibrary[1].m_BuffEffectKind);		
		if(fistIcon != null)
		{
			m_fistIcon.spriteName = fistIcon.iconName;
			m_fistBuffName.text = fistIcon.name;
			m_fistIcon.transform.localScale = new Vector3(48, 48, 1);
		}
		else
		{
			Debug.LogWarning("There is no buff icon");	
		}
		
		if(secIcon != null)
		{
			m_secIcon.spriteName = secIcon.iconName;
			m_secIcon.transform.localScale = new Vector3(28, 28, 1);
		}
		else
		{
			Debug.LogWarning("There is no buff icon");	
		}
	}
	
	IEnumerator EffChang()
	{
		// The flash effect stays visible for half a second.
		m_effObj1.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		m_effObj1.SetActive(false);
	}
	
}
