/*
 * Draws a letterbox mask of top and bottom bars with a hint label, in one of three layouts chosen
 * by showMark. SetMaskSize sizes and places the bars and hint from the current screen size, and
 * ScreenChangeUpdate repeats that on screen changes. Game over also hides the listed HUD panels
 * found in GuiObj. The updateInf overloads show a per-second countdown, optionally with a
 * callback. The resurrection layout runs its own countdown and then hides the mask.
 */
using UnityEngine;
using System.Collections;
public class warGUImask : warGUIScreenChange {
	
	public enum maskType
	{
		startMark = 0,
		gameOver = 1,
		Resurrection,
	}
    /// <summary>
    /// Singleton interface;
    /// </summary>
    private static warGUImask inst;
    public static warGUImask Instace
    {
        get
        {
            return inst;
        }
    }
	
	public Transform m_topBG;
	public Transform m_bottomBG;
	
	public UILabel hintText;
	
	maskType Model;
	OnTimingEnd TimingEnd;
	
	/// <summary>
	/// Keys looked up in GuiObj on game over; keys not present are skipped.
	/// </summary>
	string[] HidePanel = {
		"redEnergy",
		"blueEnergy",
		"iconSkill",
                             "GUI_MinMap",
		"Pve_Tc",
		"Pvp_Tc",
		"iconTrap",
		"AnykeyHint",
		"BuffIcon",
		"Hint_Ctr",
		"GUI_Sight",
		"moneyValue",
		"Hint_Z",
		"ModePointEnergy"
		
	};
	
    public override void Awake() 
    {
        inst = this;
    }
	public override void ScreenChangeUpdate(SetUpModel.displayModel mode)
	{
		// Re-lays out only while the local z exceeds 100; otherwise screen changes are ignored.
		if(inst.transform.localPosition.z >100)
		{
			SetMaskSize();
		}
	}
	
	public void showMark(maskType type , string FontHint = "" , string LatreHint = "",int newTime = 0)
	{
		switch(type)
		{
		case maskType.startMark:
			showGameObj(gameObject ,true);
			Model = maskType.startMark;
			SetMaskSize();
			break;
		case maskType.gameOver:
			showGameObj(gameObject ,true);
			
			Model = maskType.gameOver;
			SetMaskSize();
			for(int i=0;i<HidePanel.Length;i++)
			{
				if(GuiObj.ContainsKey(HidePanel[i]))
				{
					showGameObj(GuiObj[HidePanel[i]],false);
				}
			}
			hintText.text = string.Empty;
			break;
		
		case maskType.Resurrection:
			Model = maskType.Resurrection;
			showGameObj(gameObject ,true);
			SetMaskSize();
			StartCoroutine(hidePanel(newTime,FontHint ,LatreHint));
			break;
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// The countdown and the callback use the same number of seconds, so the callback fires through
	/// Invoke about when the countdown clears the text.
	/// </summary>
	public void updateInf(string infText ,int timing , OnTimingEnd onTimingEnd)
	{
		StartCoroutine(newTimeing(infText , timing));
		TimingEnd = onTimingEnd;
		Invoke("DoTimingEnd" , timing);
	}
	
	public void updateInf(string infText ,int timing )
	{
		StartCoroutine(newTimeing(infText , timing));
	}
	
	public void updateInf(string startText)
	{
		hintText.text = startText;
	}
	
	void DoTimingEnd()
	{
		if(TimingEnd != null)
		{	
			TimingEnd();
		}
	}
	
	void SetMaskSize()
	{
		int cutSize = 0;
		switch(Model)
		{
		case maskType.startMark:
			// Bars are a sixth of the screen height, centred on the top and bottom edges. For a
			// 720-high screen they are 120 tall at y 360 and -360, with the hint at y 285.
			m_topBG.localPosition = new Vector3(0, Screen.height/2 , 0);
			
			hintText.gameObject.transform.localPosition = new Vector3(0 , Screen.height/2-75 ,-0.5f);
			m_bottomBG.localPosition = new Vector3(0, -Screen.height/2 , 0);
			m_topBG.localScale = m_bottomBG.transform.localScale = new Vector3(Screen.width,Screen.height/6, 1);
			break;
		case maskType.gameOver:

			// cutSize is the gap left between the bars, and each bar is (height - cutSize)/2 in
			// integer math. For 720 in PvP: (720-550)/2 = 85, and the hint sits at 360+20-85 =
			// 295.
			if(Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP )
			{
				cutSize = 550;
			}
			else
			{
				cutSize = 500;
			}
			m_topBG.localScale = new Vector3(Screen.width , (Screen.height-cutSize)/2,1);
			m_topBG.localPosition = new Vector3(0, Screen.height/2 , 0);
			hintText.transform.localPosition = new Vector3(0 , Screen.height/2+20-(Screen.height-cutSize)/2 ,-0.5f);
			m_bottomBG.localScale = new Vector3(Screen.width , (Screen.height-cutSize)/2,1);
			m_bottomBG.localPosition = new Vector3(0, -Screen.height/2 , 0);
			break;
		
		case maskType.Resurrection:
			// Bars are a quarter of the height; for 720 they are 180 tall, with the hint at y 205.
			m_topBG.localScale = m_bottomBG.transform.localScale = new Vector3(Screen.width,Screen.height/4, 1);
			m_topBG.localPosition = new Vector3(0, Screen.height/2 , 0);
			m_bottomBG.localPosition = new Vector3(0, -Screen.height/2 , 0);
			hintText.transform.localPosition = new Vector3(0 , Screen.height/4+25 ,-0.5f);
			break;
		
		default:
			break;
		}
		
	}
	IEnumerator newTimeing(string infText ,int timing)
	{
		int i = timing;
		while(i>0)
		{
			// Each "%s" becomes the remaining seconds wrapped in red then white colour tags, so 3
			// gives "[ff0000]3[ffffff]". A timing of 0 or less clears the text at once.
			hintText.text = infText.Replace("%s" ,"[ff0000]"+ i +"[ffffff]");
			yield return new WaitForSeconds(1f);
			i--;
		};
		hintText.text = string.Empty;
	}
	
	IEnumerator hidePanel(int newTime,string FontHint , string LatreHint)
	{
		int i = newTime;
		while(i>0)
		{
			// Builds the message from both hints and the remaining seconds each second, then hides
			// the whole mask when the count reaches zero.
			hintText.text = "%s[ffffff]已全灭".Replace("%s",FontHint) +"%s积一分".Replace("%s",LatreHint) +"[ff0000]"+ i +"[ffffff]秒后全体复活开始下一盘游戏";
			yield return new WaitForSeconds(1f);
			i--;
		}
		
		showGameObj(gameObject ,false);
	}
}
