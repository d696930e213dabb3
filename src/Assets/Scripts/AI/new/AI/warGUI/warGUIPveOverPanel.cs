/*
 * Shows the PVE end-of-match result for the local player. StartBalance must run first: it stores
 * the rewards and stats, unlocks the next map on a win, parses the achievement string into
 * achieveList, updates the guard HP progress and then calls ShowPanel. ShowPanel counts up the
 * money and experience labels, lights the star rating, stops the role, fills the experience bar,
 * shows achievements one by one and leaves for the hall after five seconds. Awake registers the
 * panel as the static Instance and in GuiObj.
 */
using UnityEngine;
using System.Collections;
using static StaticData;
using System.Collections.Generic;
/// <summary>
/// PVE结算
/// </summary>
public class warGUIPveOverPanel : warGUIFloat
{
    /// <summary>
    /// Filled only by StartBalance and never cleared, so an id that repeats within cj, or one
    /// already added by an earlier call on this instance, makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, KeyValuePair<int, int>> achieveList = new Dictionary<int, KeyValuePair<int, int>>();//成就 key achieveId value 1: 20 集合列表包括成就ID，和当前得成就进度
 
    public float m_showPanelTime;
    public UILabel m_roleNameLabel;
    public UILabel m_moneyLabel;
    public UILabel m_empiricLabel;
    public UILabel m_mpValue;
    public warGUIEmpiricBar EmpiricBar;
    public warGUIvaluationStar[] m_starTeam;
    public UILabel _PromptLabel;
    private bool m_Iswin;
    public GameObject _LoseHint;
    public UISprite[] uiSprite;

    private int m_exp;
    private int m_money;
    private int m_teamKill;
    private int m_killCount;
    private int m_deadCount;
    private int m_morphCount;
    private int m_helpCount;
    private int m_guardHp;
    private int m_levUpExp;
    private int m_monsterCounts;

    private int m_vipExp;
    private int m_vipMoney;
    private PlayerInfo pInfo;
    private PlayerInfo[] playerList;
    /// <summary>
    /// Length in seconds of the money and experience count-up, and the delay before the VIP bonus
    /// text replaces those labels.
    /// </summary>
    private float AnimTime = 5f;
    private int m_KillExp;

    /// <summary>
    /// Star rating of the finished map; ShowPanel skips the star coroutine when it is zero or less.
    /// </summary>
    private float m_mapStar = 1;
    private string m_roleName = string.Empty;

    private int m_union;
    private int m_allKill;
    private int m_masterNum;
    private static warGUIPveOverPanel inst;
    //cj对应的下标，资产、挑战者、护庭卫士、领兵行军、声名远播、英勇奋战、援兵支助、克星妖孽、明君圣主
    private static int[] cjArrayIndex = new int[] { 4, 6, 1, 3, 0, 5, 7, 2, 8 };
    private static Dictionary<int, string> cjArrayIndexDic = new Dictionary<int,string>();


    public Color Red, Yellow, Blue, Green;
    public static warGUIPveOverPanel Instance
    {
        get { return inst; }
    }

    /// <summary>
    /// Disables move and rotate input as soon as the panel is created, before any result is shown.
    /// </summary>
    void Awake()
    {
        _PromptLabel.gameObject.SetActive(false);
        inst = this;
        if (myKey != null)
        {
            GuiObj.Add(myKey, this.gameObject);
        }
        warGUIInPut.Instance.SetMoveAndRotate(false);
    }
    void Start()
    {
    }

    /// <summary>
    /// Parses cj as entries split by ';', each split by '_': "101;102_3_5;" gives 101 -&gt; (0,0)
    /// and 102 -&gt; (3,5), and the trailing empty entry is skipped. Entries with two or with four
    /// or more parts are ignored, and a part that is not a number makes int.Parse throw.
    /// </summary>
    public void StartBalance(bool isGuide, bool isMaster, bool isWin, int exp, int money,
        int teamKill, int killCount, int deadCount, int morphCount, int helpCount,
        int guardHp, int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode, int vipExp, int vipMoney, string cj)
    {
        if (isWin)
        {
            // The next map is unlocked only on a win, using the star rating and game mode.
            UserDataHelper.GetPrivateUserData().SetUnLockNextMap(mapId, mapStar, gameMode);
        }
        pInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        playerList = SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(pInfo.m_GroupID);

        m_exp = exp;
        m_money = money;
        m_teamKill = teamKill;
        m_killCount = killCount;
        m_deadCount = deadCount;
        m_morphCount = morphCount;
        m_helpCount = helpCount;
        m_guardHp = guardHp;
        m_levUpExp = levUpExp;
        m_monsterCounts = monsterCounts;
        m_mapStar = mapStar;

        m_vipExp = vipExp;
        m_vipMoney = vipMoney;
        m_roleName = pInfo.m_Nick;

        // These totals are reset to zero on every call rather than taken from the arguments.
        m_KillExp = 0;
        m_union = 0;
        m_allKill = 0;
        m_masterNum = 0;
        m_Iswin = isWin;
        //解析cj 值
        string[] team = cj.Split(';');
        foreach (string strChild in team)
        {
            string[] item = strChild.Split('_');
            if (item.Length > 0 && item[0].Trim() != string.Empty)
            {
                if(item.Length == 1)
                {
                    achieveList.Add(int.Parse(item[0]), new KeyValuePair<int, int>(0, 0));

                }else if(item.Length == 3){
                    achieveList.Add(int.Parse(item[0]), new KeyValuePair<int, int>(int.Parse(item[1]), int.Parse(item[2])));
                }
            }
        }
        // Passes the received guardHp together with the group's m_GuardHP to the defence progress
        // bar; when warGUIPveTc has no instance only a warning is logged.
        if (warGUIPveTc.Instance)
            warGUIPveTc.Instance.m_defendSchedule.SetGuardHPProgress(guardHp, 0, PlayerGroup.GetPlayerGroup(pInfo.m_GroupID).m_GuardHP);
        else
            Debug.LogWarning("There is no warGUIPveTc.Instance  Please Check it !");
        ShowPanel();
    }

  
    /// <summary>
    /// Unlike the base version, shows itself without checking m_flotSwidth or hiding another panel,
    /// then clears the flag, so later base PanelVisible calls on other panels neither show nor hide
    /// them.
    /// </summary>
    public override void PanelVisible(bool showControl)
    {
        if (showControl)
        {
            this.ShowPanel();
            warGUIFloat.m_showPanel = this;
        }
        warGUIFloat.m_flotSwidth = false;
    }

    /// <summary>
    /// The two showValuation overloads differ: the float one lights the stars, the parameterless
    /// one lists achievements.
    /// </summary>
    public override void ShowPanel()
    {
        NumberAnim();
        EscPanel.LockCursor(false);
        if(m_mapStar>0)
        StartCoroutine(showValuation(m_mapStar));
        stopRole();
        int playerExp = pInfo.m_PlayerExp;//角色经验
        int playerLv = pInfo.m_PlayerLev;//角色的等级
        EmpiricBar.fillScale(playerLv, playerExp, m_exp, m_levUpExp);
        // The return to the hall fires after five seconds, the same time as AnimTime, so the VIP
        // bonus text is written in the same second.
        Invoke("ReturnToHall", 5);
        StartCoroutine(showValuation());

    }

    /// <summary>
    /// Sends every achievement to the achievement control at once, the same work as showValuation()
    /// without its delay.
    /// </summary>
    public void setAchievement()
    {
        foreach (int achiId in achieveList.Keys)
        {
            AchievementItem item = AchievementItemHelper.GetAchievement(achiId);
            if (item != null)
            {
                warGuiPveAchievementControl.Instance.SetData(item);
            }    
        }
    }
    /// <summary>
    /// Sends one achievement every 0.5 seconds; an id with no AchievementItem still takes its half
    /// second.
    /// </summary>
    IEnumerator showValuation()
    {
        foreach (int achiId in achieveList.Keys)
        {
            AchievementItem item = AchievementItemHelper.GetAchievement(achiId);
            if (item != null)
            {
                warGuiPveAchievementControl.Instance.SetData(item);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
 
    void ReturnToHall()
    {
       
        SpawnPlayerInGroup.Instance.ExitGameToHall(true, false);
    }

    /// <summary>
    /// Money and experience count up from 0 over AnimTime, and guard HP over 2 seconds only when it
    /// is above zero.
    /// </summary>
    void NumberAnim()
    {
        m_roleNameLabel.text = m_roleName;
        TweenerNumber.Begin(m_moneyLabel.gameObject, AnimTime, 0, m_money);
        TweenerNumber.Begin(m_empiricLabel.gameObject, AnimTime, 0, m_exp);
        if (m_guardHp > 0)
        {
            TweenerNumber.Begin(m_mpValue.gameObject, 2, 0, m_guardHp);
        }
        // Both bonus texts depend on m_vipExp alone, so a VIP money bonus is not shown when
        // m_vipExp is zero.
        if (m_vipExp > 0)
        {
            StartCoroutine(VipNumber(AnimTime,m_moneyLabel,m_money, m_vipMoney));
            StartCoroutine(VipNumber(AnimTime, m_empiricLabel,m_exp, m_vipExp));
        }
    }
    /// <summary>
    /// Waits whole seconds until the counter reaches newTime, so 2.5 loops at i = 0, 1 and 2 and
    /// waits 3 seconds.
    /// </summary>
    IEnumerator keepTime(float newTime)
    {
        int i = 0;
        while (i < newTime)
        {
            yield return new WaitForSeconds(1.0f);
            i++;
        }
    }

    /// <summary>
    /// After waitTime, replaces the tweened label with the final value and an NGUI colour tag, e.g.
    /// former 120 and VipNum 30 give "120[ff7e00](+30)".
    /// </summary>
    IEnumerator VipNumber(float waitTime, UILabel Label,int former, int VipNum)
    {
        yield return new WaitForSeconds(waitTime);
        Label.text = former + "[ff7e00](+" + VipNum+")";
    }

    /// <summary>
    /// After one second, lights star i when the truncated rating is above i, one star every 0.5
    /// seconds: a rating of 2.7 becomes 2, so stars 0 and 1 are lit and the rest are turned off.
    /// </summary>
    IEnumerator showValuation(float starNum)
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < m_starTeam.Length; i++)
        {
            if ((int)starNum > i)
            {
                m_starTeam[i].myStatus(true);
            }
            else
            {
                m_starTeam[i].myStatus(false);
            }
            yield return new WaitForSeconds(0.5f);
        }

    }

}
