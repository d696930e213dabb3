/*
 * Fills the list panel for the tab picked in CJTab: the summary view for the ZL tab, or a grid of
 * entries with a row of second-level menu buttons for any other tab. Data comes from
 * CjDataHelper.inst when cached; otherwise an RPC is sent, and the attributed GetTopDataCallBack
 * overloads resume the same path on reply. loadTab2Data clears both grids and rebuilds one by
 * cloning the ChengJiu prefab. showPage writes the summary and scales six bars from 'done/total'
 * strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 按表分组用的 prefab
/// </summary>
public class UserDataCjList : PanelContent
{
	
    public UIGrid grid;//格子
	
	public UIGrid grid2;//格子
	
	public UILabel pointNum;
	
	public UISprite sprite;
	
	public UILabel cjname;//成就名称
	
	public UILabel text;//流程
	
	public UILabel title;//奖励
	
	public UILabel point;//积分
	
	public UILabel time;//完成日期
	
	public UILabel zl;
	
	public UILabel zh;
	
	public UILabel pvp;
	
	public UILabel tf;
	
	public UILabel sfjn;
	
	public UILabel gf;
	
	public UISprite tf_zl;
	
	public UISprite tf_zh;
	
	public UISprite tf_pvp;
	
	public UISprite tf_tf;
	
	public UISprite tf_sfjn;
	
	public UISprite tf_gf;
	
	public UnityEngine.GameObject BG_Disabled;
	
	private Vector3 rangeIconPos;
	
	public UnityEngine.GameObject loading;
	
	public UnityEngine.GameObject zjcj;
	
	public UnityEngine.GameObject zxcjTitle;
	
	public UnityEngine.GameObject zlTotal;
	
	public UnityEngine.GameObject PanelList;

	public UnityEngine.GameObject zz_menu_all;
	
	public UnityEngine.GameObject list1;
	
	public UnityEngine.GameObject list2;
	
	
	
	public UnityEngine.GameObject fhButton;
	
	public UnityEngine.GameObject fhao;
	
	public UnityEngine.GameObject zhap;
	
	private ChengJiu cj;
	
	
	public int testLoadCount = 0;
	
	public enum USER_CJ_DATA_TYPE
    {
       GET_ZL_DATA_RET,//主数据
	   GET_TAB_DATA_RET,//tab数据
    }
	
	/// <summary>
	/// Id of the tab currently shown; SetPanelData compares against it to skip reloading.
	/// </summary>
	public int originalId =-99;
	
	/// <summary>
	/// Set by SetPanelData and read by LoadTop: 1 renders into grid/list1, 2 into grid2/list2.
	/// </summary>
	public int showGrid = 1;
	
	public UnityEngine.GameObject[] menuArray;
	
	public static TabPanel cjTab
    {
        get;
        set;
    }
	
	
	public static UserDataCjList udcj;
	
	public CjPopUpTip cjPopUpTip;

    public override void SetPanelData(TabPanel tab, PanelContent beforeContent)
    {
		testLoadCount++;

		// Tab ids group in blocks of 10000. A call returns early when tabId equals originalId or
		// rounds down to it, e.g. tabId 20003 with originalId 20000.
		CjTabSub subTab = (CjTabSub)tab.GetCurrentTabData();
		int tabId = subTab.tabId;
		if(originalId == tabId)
		{
			return;
		}
		if((tabId / 10000) * 10000 == originalId)
		{
			return;
		}
		originalId = tabId;
        loading.SetActive(true);
		
		// The ZL tab uses the cached mainData when it has an entry and otherwise requests it; the
		// reply reaches showPage through the GET_ZL_DATA_RET callback.
		if(subTab.tabUI.Equals(CJTab.CJ_UI.ZL))
        {
			showTabDataPanel(subTab.tabId);
			if(CjDataHelper.inst.mainData!= null && CjDataHelper.inst.mainData.cjDataEasy != null)
	        {
	            showPage(CjDataHelper.inst.mainData);
	        }
	        else
	        {
	            JALMENO.RPC.CjAction.SendGetZlData(String.Empty);
	        }
			
        }
        else
        {
			// cjData[tabId] maps each sub tab id to a pair of dictionaries; ids and names are
			// copied in dictionary order to label the menu buttons.
			Dictionary<int,Dictionary<int,CjDataEasy>[]> pageData = CjDataHelper.inst.cjData[tabId];
			int[] tabIdArray = new int[pageData.Count];
			string[] tabArray = new string[pageData.Count];
			int idx = 0;
			foreach(int key in pageData.Keys)
			{
				tabIdArray[idx] = key;
				tabArray[idx] = CjDataHelper.inst.cjNameIndex[key];
				idx++;
			}
			
			// With fewer than two sub tabs the layout uses grid2/list2 and every menu button stays
			// hidden; otherwise it uses grid/list1 and shows only the first pageData.Count
			// buttons. Either way tabId + 1 is selected first, e.g. 20001 for tab 20000.
			if(pageData.Count < 2)
			{
				
				subTab.initMenuTab(tabIdArray,tabArray,tabId + 1,grid2);
				list1.SetActive(false);
				list2.SetActive(true);
				showGrid = 2;
			}
			else
			{
				subTab.initMenuTab(tabIdArray,tabArray,tabId + 1,grid);
				list1.SetActive(true);
				list2.SetActive(false);
				showGrid = 1;
			}
			
			
			for(int i = 0; i < menuArray.Length; i++)
			{
				if(pageData.Count < 2)
				{
					menuArray[i].SetActive(false);
				}
				else
				{
					if(i < pageData.Count)
					{
						menuArray[i].SetActive(true);
					}
					else
					{
						menuArray[i].SetActive(false);
					}
				}
			}
			
			// Cached sub tab data is drawn at once; otherwise the GET_TAB_DATA_RET reply calls
			// loadTab2Data with that id.
			if(CjDataHelper.inst.dataIsInitMap.ContainsKey(tabId + 1))
            {
                loadTab2Data(tabId + 1);
            }
            else
            {
                JALMENO.RPC.CjAction.SendGetTabData(tabId + 1,string.Empty);
            }
        }
		
    }
	
	
	/// <summary>
	/// Called by CjTabSub when the menu selection changes; it follows the same cache-or-request
	/// path as SetPanelData for one sub tab.
	/// </summary>
	public void onClickMenuTab(int tabId)
	{
		loading.SetActive(true);
		
		if(CjDataHelper.inst.dataIsInitMap.ContainsKey(tabId))
		{
			loadTab2Data(tabId);
		}
		else
		{
			JALMENO.RPC.CjAction.SendGetTabData(tabId,string.Empty);
		}
	}
	
	
	public void  loadTab2Data(int tabId)
	{
		// Both grids are cleared first so clones from the previous sub tab never remain beside the
		// new ones.
		OnCloseContent();
		
		showTabDataPanel(tabId);

		// Rounds down to the parent block, which is the key into cjData: 20003 gives 20000.
		int kk = (tabId / 10000) * 10000;
		
		loading.SetActive(false);
		Dictionary<int,Dictionary<int,CjDataEasy>[]> pageData = CjDataHelper.inst.cjData[kk];
		Dictionary<int,CjDataEasy>[] tabData = pageData[tabId];
		
		int tabCount = pageData.Count;
		
		List<CjDataEasy> lt = new List<CjDataEasy>();
		
		// Entries in tabData[1] get success = 1 and are listed first, and those in tabData[0] get
		// −99 and follow; each also records how many sub tabs its parent has.
		foreach(KeyValuePair<int,CjDataEasy> kt in tabData[1])
		{
			kt.Value.success = 1;
			lt.Add(kt.Value);
			kt.Value.tabCount = tabCount;
		}
		foreach(KeyValuePair<int,CjDataEasy> kt in tabData[0])
		{
			kt.Value.success = -99;
			lt.Add(kt.Value);
			kt.Value.tabCount = tabCount;
		}
		LoadTop(lt);
	}

	public void showTabDataPanel(int tabId)
	{
		// Id 0 shows the summary widgets and hides the list; any other id does the reverse.
		if(tabId == 0)
		{
			zjcj.SetActive(true);
			zxcjTitle.SetActive(true);
			zlTotal.SetActive(true);
			PanelList.SetActive(false);
			zz_menu_all.SetActive(false);
		}
		else
		{
			zjcj.SetActive(false);
			zxcjTitle.SetActive(false);
			zlTotal.SetActive(false);
			PanelList.SetActive(true);
			zz_menu_all.SetActive(true);
		}
	}

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, USER_CJ_DATA_TYPE.GET_ZL_DATA_RET)]
    void GetTopDataCallBack(CjData arg)
    {
		showPage(arg);
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, USER_CJ_DATA_TYPE.GET_TAB_DATA_RET)]
    void GetTopDataCallBack(int cjType)
    {
		loadTab2Data(cjType);
    }



    public override System.Enum GetTargetMark()
    {
        return null;
    }

    public override void OnInit()
    {
        // This prefab is the template for every clone LoadTop makes.
        cj = PrefabSet.GetPrefab<ChengJiu>();
        rangeIconPos = sprite.cachedTransform.parent.localPosition;
        UIEventListener.Get(fhButton).onClick += OnButtonClick;
		
    }

    public override void OnBeforeCloseContent()
    {
        
    }


    public void OnButtonClick(GameObject obj)
    {
        // Shows fhao, hides zhap and opens the popup for the main entry; passing this as owner
        // makes closing the popup call InCloseButton, which reverses the swap.
        fhao.SetActive(true);
        zhap.SetActive(false);
        cjPopUpTip.SetData(CjDataHelper.inst.mainData.cjDataEasy,null,this);
    }

    public void InCloseButton()
    {
        fhao.SetActive(false);
        zhap.SetActive(true);
    }
	
	public void LoadTop(List<CjDataEasy> tabData)
    {
        if (tabData != null && tabData.Count > 0)
        {
			if(showGrid == 1)
			{
				ContentListHelper.CloneEnumerator<ChengJiu, List<CjDataEasy>, int>(SetData,
                tabData, this, cj.gameObject, grid, tabData.Count, false);
			}
			else
			{
				ContentListHelper.CloneEnumerator<ChengJiu, List<CjDataEasy>, int>(SetData,
                tabData, this, cj.gameObject, grid2, tabData.Count, false);
			}
        }
    }
	
	public void SetData(ChengJiu clones, List<CjDataEasy> tops, int idx)
    {
		loading.SetActive(false);
        clones.SetData(tops[idx],idx,cjPopUpTip);
    }
	
	public void showPage(CjData cjData)
    {
		
		// Marks the data as loaded; with no cjDataEasy, the featured block is hidden and the total
		// shows 0.
		cjData.isInit = 1;
		loading.SetActive(false);
		pointNum.text = cjData.pointNum.ToString();
		
        BG_Disabled.SetActive(false);
        if (cjData.cjDataEasy == null)
        {
            zjcj.SetActive(false);
			pointNum.text = "0";
        }
        else
        {
			zjcj.SetActive(true);
            cjname.text = StringUtil.toStrOrEmp(cjData.cjDataEasy.name);
			text.text = StringUtil.toStrOrEmp(cjData.cjDataEasy.text);
			title.text = StringUtil.toStrOrEmp(cjData.cjDataEasy.title);
			// The reward title is blanked when it is empty or contains the quoted marker '无' past
			// its first character (IndexOf > 0).
			if(string.IsNullOrEmpty(cjData.cjDataEasy.title) || cjData.cjDataEasy.title.IndexOf("'无'") > 0)
			{
				title.text = string.Empty;
			}
			else
			{
				title.text = StringUtil.toStrOrEmp(cjData.cjDataEasy.title); 
			}
			
			point.text = StringUtil.toStrOrEmp(cjData.cjDataEasy.point);
			time.text = StringUtil.toStrOrEmp(cjData.cjDataEasy.time);
			pointNum.text = StringUtil.toStrOrEmp(cjData.pointNum);
			
        }
		
		
		zl.text = StringUtil.toStrOrEmp(cjData.zl);
		zh.text = StringUtil.toStrOrEmp(cjData.zh);
		pvp.text = StringUtil.toStrOrEmp(cjData.pvp);
		tf.text = StringUtil.toStrOrEmp(cjData.tf);
		sfjn.text = StringUtil.toStrOrEmp(cjData.sfjn);
		gf.text = StringUtil.toStrOrEmp(cjData.gf);
		
		// fhButton shows only when the featured entry has itemsIsMore 1; with no entry it keeps
		// its previous state.
		if(cjData.cjDataEasy != null)
		{
			if(cjData.cjDataEasy.itemsIsMore == 1)
			{
				fhButton.SetActive(true);
			}
			else
			{
				fhButton.SetActive(false);
			}
		}
		
		// Each category text must read 'done/total'; getBfLong turns it into the bar's x scale,
		// with 400 as full width for ZL and 250 for the others.
		tf_zl.transform.localScale = new Vector3(getBfLong(zl.text,400,1),tf_zl.transform.localScale.y,tf_zl.transform.localScale.z);
		tf_zh.transform.localScale = new Vector3(getBfLong(zh.text,250,2),tf_zh.transform.localScale.y,tf_zh.transform.localScale.z);
		tf_pvp.transform.localScale = new Vector3(getBfLong(pvp.text,250,3),tf_pvp.transform.localScale.y,tf_pvp.transform.localScale.z);
		tf_tf.transform.localScale = new Vector3(getBfLong(tf.text,250,4),tf_tf.transform.localScale.y,tf_tf.transform.localScale.z);
		tf_sfjn.transform.localScale = new Vector3(getBfLong(sfjn.text,250,5),tf_sfjn.transform.localScale.y,tf_sfjn.transform.localScale.z);
		tf_gf.transform.localScale = new Vector3(getBfLong(gf.text,250,6),tf_gf.transform.localScale.y,tf_gf.transform.localScale.z);
        

    }
	
	
	/// <summary>
	/// Parses 'i/j' and returns i * 100000 / j * size / 100000 in integer arithmetic, so the result
	/// is whole: '3/10' at size 250 gives 75. When i is 0, the bar chosen by type (1 ZL, 2 ZH, 3
	/// PVP, 4 TF, 5 SFJN, 6 GF) is hidden and 0.1 is returned; otherwise it is shown. j must be
	/// nonzero whenever i is, and i * 100000 must fit in an int.
	/// </summary>
	public float getBfLong(string str,int size,int type)
    {
       int i = int.Parse(str.Split('/')[0]);
       int j = int.Parse(str.Split('/')[1]);
       if (i == 0)
       {
           if (type == 1)
           {
               tf_zl.gameObject.SetActive(false);
           }
           if (type == 2)
           {
               tf_zh.gameObject.SetActive(false);
           }
           if (type == 3)
           {
               tf_pvp.gameObject.SetActive(false);
           }
           if (type == 4)
           {
               tf_tf.gameObject.SetActive(false);
           }
           if (type == 5)
           {
               tf_sfjn.gameObject.SetActive(false);
           }
           if (type == 6)
           {
               tf_gf.gameObject.SetActive(false);
           }
           return 0.1f;
       }
       if (type == 1)
       {
           tf_zl.gameObject.SetActive(true);
       }
       if (type == 2)
       {
           tf_zh.gameObject.SetActive(true);
       }
       if (type == 3)
       {
           tf_pvp.gameObject.SetActive(true);
       }
       if (type == 4)
       {
           tf_tf.gameObject.SetActive(true);
       }
       if (type == 5)
       {
           tf_sfjn.gameObject.SetActive(true);
       }
       if (type == 6)
       {
           tf_gf.gameObject.SetActive(true);
       }
       return i * 100000 /j * size /100000;
    }
    public override void OnCloseContent()
    {
        ContentListHelper.ClearAll(grid, true);
		ContentListHelper.ClearAll(grid2, true);
    }

}
