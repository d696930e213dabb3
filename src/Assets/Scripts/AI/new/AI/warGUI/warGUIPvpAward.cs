/*
 * Holds the PVP award data for the local player. StartBalance stores the experience, money and
 * result, parses the achievement string into achieveList and sorts the achievements into four
 * pages by type once per instance. DeliverValue reads the local player's name, level and
 * experience and fills the experience bar, ShowValue writes the plain labels, and UpdateGenerate
 * hands out a page for index 1 to 4 from the static instance set in Awake. The same file defines
 * CJ_ACHIEVEMENT, achievement flags as distinct bits of a long, gathered in ACHIEVEMENTS.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static StaticData;

public class warGUIPvpAward : MonoBehaviour
{
    private static warGUIPvpAward inst;
    private string _roleName =string.Empty;
    public UILabel m_roleNameLabel;
    public UILabel m_moneyLabel;
    public UILabel m_empiricLabel;

    public warGUIEmpiricBar EmpiricBar;
    private int m_playerExp;
    private int m_lever;
    private int m_exp;
    private int m_money;
    private int m_maxExp;
    private int m_result;

    /// <summary>
    /// Filled by StartBalance and never cleared, so a repeated id, within cj or from an earlier
    /// call, makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, KeyValuePair<int, int>> achieveList = new Dictionary<int, KeyValuePair<int, int>>();//成就 key achieveId value 1: 20 集合列表包括成就ID，和当前得成就进度

    public UILabel _PromptLabel;
    public GameObject _LoseHint;
    public GameObject[] cjObjs;
    public UISprite[] uiSprite;

    /// <summary>
    /// Each page holds AchievementItem objects of one type, 1 to 4 in order; an item of any other
    /// type is on no page.
    /// </summary>
    public ArrayList page1 = new ArrayList();
    public ArrayList page2 = new ArrayList();
    public ArrayList page3 = new ArrayList();
    public ArrayList page4 = new ArrayList();

    //cj对应的下标，神勇敢战、奋勇杀敌、不屈屠称、勇冠三军、无所不能、义助他人、说客调停、声名鹊起、独步当今、陷阱专家
    private static int[] cjArrayIndex = new int[] { 0, 12, 14, 16, 24, 22, 23, 10, 11, 13, 15, 17, 25, 26, 27, 28 };
    private static Dictionary<int, string> cjArrayIndexDic = new Dictionary<int, string>();

    public Color Red, Yellow, Blue, Green;


    public int index;
    public GameObject dataPanel;
    /// <summary>
    /// Set after the first sort into pages, so achievements parsed by later StartBalance calls are
    /// added to achieveList but never reach the pages.
    /// </summary>
    private bool first;
    public static warGUIPvpAward Instace
    {
        get { return inst; }
    }


    void Awake()
    {
        _PromptLabel.gameObject.SetActive(false);
        inst = this;
    }


    /// <summary>
    /// levUpExp is truncated when stored, so 1250.9 becomes 1250. The cj string is parsed the same
    /// way as in the PVE panel: "id" gives (0,0), "id_a_b" gives (a,b), and empty entries are
    /// skipped.
    /// </summary>
    public void StartBalance(int result, int exp, int money, float expPer, float levUpExp, int vipExp, int vipMoney,string cj)
    {

        m_exp = exp;
        m_money = money;
        m_maxExp = (int)levUpExp;
        m_result = result;
        //解析cj 值
        string[] team = cj.Split(';');
        foreach (string strChild in team)
        {
            string[] item = strChild.Split('_');
            if(item.Length > 0 && item[0].Trim() != string.Empty)
            {
                if (item.Length == 1)
                {
                    achieveList.Add(int.Parse(item[0]), new KeyValuePair<int, int>(0, 0));

                }
                else if (item.Length == 3)
                {
                    achieveList.Add(int.Parse(item[0]), new KeyValuePair<int, int>(int.Parse(item[1]), int.Parse(item[2])));
                }
            }
        }
        SetAchieventment();
    }

    /// <summary>
    /// 设置玩家的等级和经验信息
    /// </summary>
    public void DeliverValue()
    {
        // Uses m_exp and m_maxExp from StartBalance, so it must run after it; when there is no
        // local player nothing changes and the name stays empty.
        PlayerInfo myself = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (myself != null)
        {
            _roleName = myself.m_Nick;
            m_playerExp = myself.m_PlayerExp;
            m_lever = myself.m_PlayerLev;
            EmpiricBar.fillScale(m_lever, m_playerExp, m_exp, m_maxExp);//经验条
        }
    }

    public void SetAchieventment()
    {
        if (!first)
        {
            Achievement();
            first = true;
        }
     
    }
    public void ShowValue()
    {
        // Writes final values with no count-up; the name is empty until DeliverValue has found the
        // local player.
        m_roleNameLabel.text = _roleName;
        m_moneyLabel.text = m_money.ToString();
        m_empiricLabel.text = m_exp.ToString();
    }

    public void SetCJVisble()
    {
        // Turns off every achievement object that is currently active.
        for (int i = 0; i < cjObjs.Length; i++)
        {
            if (cjObjs[i].activeSelf == true)
            {
                cjObjs[i].SetActive(false);
            }
        }
    }

    public void Achievement()
    {
        // Pages are filled in the dictionary's key order; the type checks are separate ifs, but an
        // item has one type, so it lands on at most one page.
        foreach(int achiId in achieveList.Keys)
        {
            AchievementItem item = AchievementItemHelper.GetAchievement(achiId);
            if (item != null)
            {
                if (item.type == 1)
                {
                    page1.Add(item);

                }
                if (item.type == 2)
                {
                    page2.Add(item);
                }
                if (item.type == 3)
                {
                    page3.Add(item);
                }
                if (item.type == 4)
                {
                    page4.Add(item);
                }
            }
           
        }

    }

    /// <summary>
    /// Reads the pages of the static instance, not of this object; the parameter hides the index
    /// field, and any value outside 1 to 4 returns null.
    /// </summary>
    public ArrayList UpdateGenerate(int index)
    {
        if (index == 1)
        {
            return inst.page1;
        }
        else if (index == 2)
        {
            return inst.page2;
        }
        else if (index == 3)
        {
            return inst.page3;
        }
        else if (index == 4)
        {
            return inst.page4;
        }
        return null;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
/// <summary>
/// Each flag is a single bit: bits 0 to 8 for the star and core results, 16 to 28 for score and
/// support deeds, 29 to 34 for kill streaks and 35 for the win; bits 9 to 15 are not assigned.
/// </summary>
public class CJ_ACHIEVEMENT
{
    //资产
    public static long ACHIEVEMENT_BASE = 1L << 0;//组合拳
    //挑战者
    public static long ACHIEVEMENT_1STARCLEAR = 1L << 1;//一星通关
    public static long ACHIEVEMENT_2STARCLEAR = 1L << 2;//二星通关
    public static long ACHIEVEMENT_3STARCLEAR = 1L << 3;//三星通关
    public static long ACHIEVEMENT_CRYSTAL = 1L << 4;//核心损失
    public static long ACHIEVEMENT_3STARC500 = 1L << 5;//核心损失少于500
    public static long ACHIEVEMENT_3STARC300 = 1L << 6;//核心损失少于300
    public static long ACHIEVEMENT_3STARC100 = 1L << 7;//核心损失少于100
    public static long ACHIEVEMENT_FIRST_AND_3STAR = 1L << 8;//首次三星通关

    //护庭卫士
    public static long ACHIEVEMENT_SCORE = 1L << 16;//获取积分
    //领兵行军
    public static long ACHIEVEMENT_MVP = 1L << 17;//MVP
    //声名远播
    public static long ACHIEVEMENT_KILLER = 1L << 18;//杀敌者
    public static long ACHIEVEMENT_KILLCOUNT = 1L << 19;//杀敌数大于
    //英勇奋战
    public static long ACHIEVEMENT_HELPER = 1L << 20;//馈赠者
    public static long ACHIEVEMENT_HELPCOUNT = 1L << 21;//馈赠数大于
    //援兵支助
    public static long ACHIEVEMENT_SAVER = 1L << 22;//救赎者
    public static long ACHIEVEMENT_SAVECOUNT = 1L << 23;//救赎数大于
    //克星妖孽
    public static long ACHIEVEMENT_LEGEND = 1L << 24;//传说
    public static long ACHIEVEMENT_PROMPTLYRELIVE = 1L << 25;//瞬间复活
    //明君圣主
    public static long ACHIEVEMENT_OCCUPY1RESPOINT = 1L << 26;//1核心
    public static long ACHIEVEMENT_OCCUPY2RESPOINT = 1L << 27;//2核心
    public static long ACHIEVEMENT_OCCUPY3RESPOINT = 1L << 28;//3核心

    //连杀成就
    public static long ACHIEVEMENT_DOUBLEKILL = 1L << 29;//双杀
    public static long ACHIEVEMENT_TRIPLEKILL = 1L << 30;//3杀
    /// <summary>
    /// The 1L literal makes this a long shift, giving 2147483648; with an int 1 the shift would
    /// give a negative int, and int shifts of 32 or more wrap, which is why the later ones cast to
    /// long.
    /// </summary>
    public static long ACHIEVEMENT_FIRSTKILL = 1L << 31;
    public static long ACHIEVEMENT_FOURKILL = (long)1 << 32;//4杀
    public static long ACHIEVEMENT_FIVEKILL = (long)1 << 33;//5杀
    public static long ACHIEVEMENT_KILLALL = (long)1 << 34;
    //胜利成就
    public static long ACHIEVEMENT_WIN = (long)1 << 35;//胜利成就


    /// <summary>
    /// 29 entries in bit order, so the position is not the bit number after the first nine:
    /// ACHIEVEMENTS[9] is bit 16. Static initializers run in textual order, so the fields above
    /// already hold their values here.
    /// </summary>
    public static long[] ACHIEVEMENTS = new long[] {
        ACHIEVEMENT_BASE,
        ACHIEVEMENT_1STARCLEAR,
        ACHIEVEMENT_2STARCLEAR,
        ACHIEVEMENT_3STARCLEAR,
        ACHIEVEMENT_CRYSTAL,
        ACHIEVEMENT_3STARC500,
        ACHIEVEMENT_3STARC300,
        ACHIEVEMENT_3STARC100,
        ACHIEVEMENT_FIRST_AND_3STAR,
        ACHIEVEMENT_SCORE,
        ACHIEVEMENT_MVP,
        ACHIEVEMENT_KILLER,
        ACHIEVEMENT_KILLCOUNT,
        ACHIEVEMENT_HELPER,
        ACHIEVEMENT_HELPCOUNT,
        ACHIEVEMENT_SAVER,
        ACHIEVEMENT_SAVECOUNT,
        ACHIEVEMENT_LEGEND,
        ACHIEVEMENT_PROMPTLYRELIVE,
        ACHIEVEMENT_OCCUPY1RESPOINT,
        ACHIEVEMENT_OCCUPY2RESPOINT,
        ACHIEVEMENT_OCCUPY3RESPOINT,
        ACHIEVEMENT_DOUBLEKILL,
        ACHIEVEMENT_TRIPLEKILL,
        ACHIEVEMENT_FIRSTKILL,
        ACHIEVEMENT_FOURKILL,
        ACHIEVEMENT_FIVEKILL,
        ACHIEVEMENT_KILLALL,
        ACHIEVEMENT_WIN,
    };
}
