/*
 * Shows the two-page PVP result screen. SetData fills both the fight-data and achievement panels,
 * opens page 0 and switches to page 1 three seconds later. After that, the onPage button flips
 * between pages 0 and 1, and ShowPanel activates whichever panel's index matches the page number.
 * The exit button closes the screen and returns to the hall.
 */
using UnityEngine;
using GameProtocol;


public class warGUIpvpGameOver : warGUIFloat
{
	public GameObject onPage;
	public UILabel pageTxt;
	public warGUIPvpOverPanel fightDataPanel;
	public warGUIPvpAward cjDataPanel;
	/// <summary>
	/// Stays at -1 until SetData, so OnClickPage does nothing before results arrive.
	/// </summary>
	public int pageNum = -1;
	public GameObject _exitButton;
		
	private static warGUIpvpGameOver inst = null;
	
	public static warGUIpvpGameOver Instace
    {
        get { return inst; }
    }
	
	void Awake()
	{
		inst = this;
		UIEventListener.Get(onPage).onClick  = OnClickPage;
		onPage.SetActive(false);
		UIEventListener.Get(_exitButton).onClick  += ExitHall;
		// Movement and rotation input are switched off when this screen wakes, if the input panel
		// exists.
		if(warGUIInPut.Instance)
			warGUIInPut.Instance.SetMoveAndRotate(false);
	}
	
	public void ExitHall(GameObject obj)
	{
		gameObject.SetActive(false);
		SpawnPlayerInGroup.Instance.ExitGameToHall(true, false);
	}
	
	void OnClickPage(GameObject go)
	{
		if(pageNum == 0)
		{
			pageTxt.text = "查看战斗排行";
			pageNum = 1;
			ShowPanel(pageNum);
		}
		else if(pageNum == 1)
		{
			pageTxt.text = "查看战斗成就";
			pageNum = 0;
			ShowPanel(pageNum);
		}
	}
	
	/// <summary>
	/// 设置结算面板的结果
	/// <param name='result'>0:成功;1:失败,2:退出房间</param>
	/// </summary>
	public void SetData(int result, int exp, int money, float expPer, float levUpExp, int vipExp, int vipMoney, string cj)
	{
		fightDataPanel.StartBalance(result, exp, money, expPer, levUpExp, vipExp, vipMoney);
		cjDataPanel.StartBalance(result, exp, money, expPer, levUpExp, vipExp, vipMoney, cj);
		pageNum = 0;
		ShowPanel(pageNum);
		Invoke("CJDataPanel",3f);
	}
	
	void CJDataPanel()
	{
		CancelInvoke("CJDataPanel");
		pageNum = 1;
		pageTxt.text = "查看战斗排行";
		ShowPanel(pageNum);
	}
	
	public void ShowPanel(int value)
	{
		// If value matches neither panel's index, nothing changes; if both indexes are equal, the
		// fight-data panel wins.
		if(fightDataPanel.index == value)
		{
			if(!fightDataPanel.dataPanel.activeSelf)
			{
				fightDataPanel.dataPanel.SetActive(true);
			}
			if(cjDataPanel.dataPanel.activeSelf)
			{
				cjDataPanel.dataPanel.SetActive(false);
			}
			
			fightDataPanel.ShowPanel();
		}
		else if(cjDataPanel.index == value)
		{
			if(fightDataPanel.dataPanel.activeSelf)
			{
				fightDataPanel.dataPanel.SetActive(false);
			}
			if(!cjDataPanel.dataPanel.activeSelf)
			{
				cjDataPanel.dataPanel.SetActive(true);
			}
			
			cjDataPanel.DeliverValue();
			cjDataPanel.ShowValue();
		}
	}
}
