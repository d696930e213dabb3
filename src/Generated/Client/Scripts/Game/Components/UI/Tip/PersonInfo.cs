/*
 * Fills a personal information window from the local user's data each time it is enabled:
 * attribute value, star level, gem icons, level and experience, match statistics and union
 * membership. OnAwake keeps the union label's initial text as the fallback for users without a
 * union. It also wires the close button, which loads the lobby model. The DESTROY delegate hands
 * the window's object to ModelPools.Destroy.
 */
using System;
using UnityEngine;
/// <summary>
/// 个人信息窗口
/// </summary>
public class PersonInfo : UWindowNode
{

	public UITexture roleImg;
	public UILabel[] nickName;
    public UILabel rolePower;
    public UILabel roleTz;
    public UILabel roleIntelligence;
    public UILabel roleQuick;

	/// <summary>
	/// 进度
	/// </summary>
	public UILabel starLvl;
    public UITexture[] powerGems;
    public UITexture[] intelligenceGems;
    public UITexture[] quickGems;

	/// <summary>
	/// 等级
	/// </summary>
	public UILabel lvl;
	/// <summary>
	/// 战力
	/// </summary>
	public UILabel power;
	/// <summary>
	/// 胜率
	/// </summary>
	public UILabel winRate;
	/// <summary>
	/// 场数
	/// </summary>
	public UILabel winCnt;
	/// <summary>
	/// 逃率
	/// </summary>
	public UILabel fleeRate;
	/// <summary>
	/// 积分
	/// </summary>
	public UILabel pveScore;
    /// <summary>
    /// 经验
    /// </summary>
    public UISlider expSlider;
    public UILabel expRate;


    /// <summary>
    /// 公会名称
    /// </summary>
    public UILabel unionName;
    public GameObject[] unionFlag;

    /// <summary>
    /// 城教积分
    /// </summary>
	public UILabel cjPoint;
    public GameObject closeBtn;

    private string unionDefaultTxt;

    public override void OnAwake()
    {
        unionDefaultTxt = unionName.text;
        UIEventListener.Get(closeBtn).onClick = OnCloseClick;
    }

    public override void OnEnableIt()
    {
        SetPanelData();
    }

    public override void OnDisableIt()
    {
    }

    private void OnCloseClick(GameObject obj)
    {
        LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.LOBBY);
    }

    public void OnBeforeCloseContent()
    {
       
    }

    public void SetPanelData()
    {
        //窗口人物信息显示 

        LobbyUserInfo pUser = UserDataHelper.GetPrivateUserData();
        // Strong-star level 0 passes a raise of 0; any higher level passes that level's configured
        // attrRaisePer. The single result fills all four attribute labels.
        float power = pUser.calcBaseAttribute(pUser.strongStarLevel > 0 ? PropItemHelper.GetStrongStarCfg(pUser.strongStarLevel).attrRaisePer : 0);
        rolePower.text = roleQuick.text = roleIntelligence.text = roleTz.text = power.ToString();

        // The STAR_LVL tip text has %s1 replaced by stageLvl and %s2 by starLvl.
        starLvl.text = GameTip.GetTip("STAR_LVL").Replace("%s1", pUser.stageLvl.ToString()).Replace("%s2", pUser.starLvl.ToString());
        // gems
        SetGem(powerGems, pUser.gemPageSets[GameValueDefine.GEM_TYPE.Power]);
        SetGem(intelligenceGems, pUser.gemPageSets[GameValueDefine.GEM_TYPE.Intelligence]);
        SetGem(quickGems, pUser.gemPageSets[GameValueDefine.GEM_TYPE.Aglity]);


        lvl.text = pUser.roleLevel.ToString();

        expSlider.sliderValue = (float)(pUser.currentExp - pUser.currentLvlExp) / (float)(pUser.nextLvlExp - pUser.currentLvlExp);
        // Math.Round rounds halves to even, e.g. a slider value of 0.256 shows 26%, while exactly
        // 0.125 gives 12.5 and shows 12%.
        expRate.text = Math.Round(expSlider.sliderValue * 100, 0) + "%";

        foreach(UILabel n in nickName)
        {
            n.text = pUser.nickName;
        }

        // winRate is stored as text and shown unchanged.
        winRate.text = pUser.winRate;
        winCnt.text = pUser.winCnt.ToString();
        this.power.text = pUser.battlePower.ToString();
        pveScore.text = pUser.pveScore.ToString();

        //公会显示
        unionName.text = pUser.unionId > 0 ? pUser.unionName : unionDefaultTxt;
        // With a union, flag 0 marks the captain, flag 1 an official, and other positions show
        // neither; without one the flags keep their previous state.
        if (pUser.unionId > 0)
        {
            StaticData.TeamPosition position = (StaticData.TeamPosition)pUser.unionPos;
            switch (position)
            {
                case StaticData.TeamPosition.TEAM_POST_CAPTAIN:    //族长
                    unionFlag[0].SetActive(true);
                    unionFlag[1].SetActive(false);
                    break;
                case StaticData.TeamPosition.TEAM_POST_OFFICIAL:
                    unionFlag[0].SetActive(false);
                    unionFlag[1].SetActive(true);
                    break;
                default:
                    unionFlag[0].SetActive(false);
                    unionFlag[1].SetActive(false);
                    break;
            }
        }
    }

    public void SetGem(UITexture[] fillGem, int[] gems)
    {
        for (int i = 0; i < fillGem.Length; i++)
        {
            // Gem slots with an id of 0 or below keep their current texture; gems must be at least
            // as long as fillGem.
            if (gems[i] > 0)
            {
                fillGem[i].mainTexture = Resources.Load("GUI/Icon/" + PropItemHelper.GetGamePropItem(gems[i]).iconName) as Texture2D;
            }
        }
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.DESTROY)]
    private void DestroyNow()
    {
        ModelPools.Destroy(gameObject);
    }
}
