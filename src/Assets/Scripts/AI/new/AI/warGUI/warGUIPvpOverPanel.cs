/*
 * Shows the PVP end-of-match result. StartBalance stores the result and rewards and hides the
 * centre scene hint and instant-relive window; PanelVisible(true) then calls ShowPanel, which
 * reads them. ShowPanel sets both team result icons and the score panel layout from the local
 * player's camp, fills the top-three ranking, counts up money and experience, fills each camp's
 * score rows and the experience bar. MySelect hides the panel and leaves for the hall.
 */
using UnityEngine;
using System.Collections;
using static StaticData;

public class warGUIPvpOverPanel : warGUIFloat
{
    private static warGUIPvpOverPanel inst;
    private float AnimTime = 5f;
    /// <summary>
    /// Placeholder name shown only if ShowPanel finds no local player.
    /// </summary>
    private string m_roleName = "PalyerName";
    public UILabel m_roleNameLabel;
    public UILabel m_moneyLabel;
    public UILabel m_empiricLabel;
    public warGUIPlayerInf[] redScore;
    public warGUIPlayerInf[] blueScore;
    public warGUIEmpiricBar EmpiricBar;
    public HintresultIcon m_redTeam;
    public HintresultIcon m_buleTeam;
    public GameObject redScorePanel;
    public GameObject blueScorePanel;
    public UILabel[] paiMingText;
    public GameObject[] paiMingObj;
    public int index;

    private int m_result;
    private int m_exp;
    private int m_money;
    private float m_expPer;
    private float m_levUpExp;
    private int m_vipExp;
    private int m_vipMoney;
    private int m_KillExp;
    private int m_maxExp;
    private int m_playerExp;
    private int m_lever;
    private int m_cj;
    private string[] paiMing3;
    public GameObject dataPanel;
    public GameObject scoreTitle;

    public static warGUIPvpOverPanel Instace
    {
        get { return inst; }
    }


    void Awake()
    {
        inst = this;
        if (myKey != null)
        {
            GuiObj.Add(myKey, this.gameObject);
        }
    }


    /// <summary>
    /// Only stores values and hides the two centre windows; nothing is shown until ShowPanel runs.
    /// </summary>
    public void StartBalance(int result, int exp, int money, float expPer, float levUpExp, int vipExp, int vipMoney)
    {

        m_result = result;

        m_exp = exp;

        m_money = money;
        m_expPer = expPer;
        m_levUpExp = levUpExp;

        m_vipExp = vipExp;
        m_vipMoney = vipMoney;

        if (warGUIcentre.Instance.m_SceneHintObj)
            warGUIcentre.Instance.m_SceneHintObj.SetActive(false);
        if (warGUIcentre.Instance.promptlyReliveWnd)
            warGUIcentre.Instance.promptlyReliveWnd.SetActive(false);
    }


    /// <summary>
    /// Shows itself without checking m_flotSwidth, records itself as the open panel, then clears
    /// the flag so base PanelVisible calls on other panels do nothing.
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

    public override void  ShowPanel()
    {
        PlayerInfo myself = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        bool ismy = true;
        // Only the red camp counts as "my" side; a missing local player is treated as not red.
        if (myself != null && myself.m_Camp == PlayerCamp.playerCamp.PC_Red)
        {
            ismy = true;
        }
        else
        {
            ismy = false;
        }
        // Result icons and panel layout are set even when there is no local player; the rest of
        // the fill needs one.
        TeamResultIcon(ismy, m_result);
        ValueHeight(m_result, ismy);
        paiMing3 = SpawnPlayerInGroup.Instance.integralPaiMing();
        // Each non-empty ranking entry shows its slot, so paiMingObj and paiMingText need at least
        // as many entries as the ranking array; empty entries hide their slot.
        for (int i = 0; i < paiMing3.Length; i++)
        {
            if (!string.IsNullOrEmpty(paiMing3[i]))
            {
                paiMingObj[i].SetActive(true);
                paiMingText[i].text = paiMing3[i];
            }
            else
            {
                paiMingObj[i].SetActive(false);
            }
        }
        if (myself != null)
        {
            m_roleName = myself.m_Nick;

            m_KillExp = 0;
            m_maxExp = (int)m_levUpExp;
            m_playerExp = myself.m_PlayerExp;
            m_lever = myself.m_PlayerLev;
            NumberAnim();
            // Rows follow list order, position i going to row i; PlayerScore picks the red or blue
            // rows by each player's own camp, not by which list the player came from.
            object[] sortScore = SpawnPlayerInGroup.Instance.GetCampPersonKill();
            if (sortScore!= null&&sortScore[0] != null)
            {
                System.Collections.Generic.List<PlayerInfo> redPList = sortScore[0] as System.Collections.Generic.List<PlayerInfo>;
                for (int i = 0; i < redPList.Count; i++)
                {
                    PlayerScore(i, redPList[i], m_result);
                }
            }

            if (sortScore != null && sortScore[1] != null)
            {
                System.Collections.Generic.List<PlayerInfo> bluePList = sortScore[1] as System.Collections.Generic.List<PlayerInfo>;
                for (int i = 0; i < bluePList.Count; i++)
                {
                    PlayerScore(i, bluePList[i], m_result);
                }
            }
           
            EmpiricBar.fillScale(m_lever, m_playerExp, m_exp, m_maxExp);//经验条
        }
    }

    /// <summary>
    /// Moves the score panels only when the local player is red: for result 0 or 2 red sits at y 0
    /// and blue at -155, for 1 red drops to -134 with blue at -32 above it. Any other result or
    /// camp leaves the positions as they were.
    /// </summary>
    private void ValueHeight(int result, bool myCamp)
    {
        if (result == 0 && myCamp)
        {
            redScorePanel.transform.localPosition = new Vector3(5, 0, 0);
            blueScorePanel.transform.localPosition = new Vector3(5, -155, 0);
        }
        if (result == 1 && myCamp)
        {
            redScorePanel.transform.localPosition = new Vector3(5, -134, 0);
            blueScorePanel.transform.localPosition = new Vector3(5, -32, 0);
        }
        if (result == 2 && myCamp)
        {
            redScorePanel.transform.localPosition = new Vector3(5, 0, 0);
            blueScorePanel.transform.localPosition = new Vector3(5, -155, 0);
        }
    }
    void NumberAnim()
    {
        m_roleNameLabel.text = m_roleName;
        TweenerNumber.Begin(m_moneyLabel.gameObject, AnimTime, 0, m_money);
        TweenerNumber.Begin(m_empiricLabel.gameObject, AnimTime, 0, m_exp);
        // Both bonus texts depend on m_vipExp alone, so a VIP money bonus is not shown when
        // m_vipExp is zero.
        if (m_vipExp > 0)
        {
            StartCoroutine(VipNumber(AnimTime, m_moneyLabel, m_money, m_vipMoney));
            StartCoroutine(VipNumber(AnimTime, m_empiricLabel, m_exp, m_vipExp));
        }

    }

    /// <summary>
    /// A num beyond the camp's row array leaves playerScore null, so that player gets no row and no
    /// title.
    /// </summary>
    void PlayerScore(int num, PlayerInfo player, int result)
    {
        warGUIPlayerInf playerScore = null;
        if (player.m_Camp == PlayerCamp.playerCamp.PC_Red)
        {
            if(num < redScore.Length)
            playerScore = redScore[num];
        }
        else
        {
            if(num < blueScore.Length)
            playerScore = blueScore[num];
        }
        System.Collections.Generic.List<PlayerInfo>  temp = SpawnPlayerInGroup.Instance.GetSortScore();
        // The overall score list decides the title: with scores 30, 30, 20 the first two players
        // both get it, with 30, 25 only the first, and a one-player list gives it to that player.
        // Titles are only ever turned on here.
        if(temp.Count > 1)
        {
            if(temp[0].Score == temp[1].Score)
            {
                if(playerScore != null && (player.m_RoleID == temp[0].m_RoleID || player.m_RoleID == temp[1].m_RoleID))
                {
                    playerScore.ScoreTitle.SetActive(true);
                }
            }
            else if(playerScore != null && player.m_RoleID == temp[0].m_RoleID)
            {
                playerScore.ScoreTitle.SetActive(true);
            }
        }
        else if(playerScore != null && temp.Count == 1 && player.m_RoleID == temp[0].m_RoleID)
        {
            playerScore.ScoreTitle.SetActive(true);
        }
        if (playerScore != null)
        {
            // The local player's row is written in white with its background shown; negative
            // scores show as 0, so -5 appears as "0".
            if (player.m_RoleID == RoleInfo.SelfRoleID)
            {
                playerScore.m_nameLabel.text = "[ffffff]" + player.m_Nick;
                playerScore.m_scoresLabel.text = "[ffffff]" + (player.Score > 0 ? player.Score : 0);
                playerScore.m_killLabel.text = "[ffffff]" + player.KillCount;
                playerScore.m_SaveLabel.text = "[ffffff]" + player.SaveCount;
                playerScore.m_DeadlLabel.text = "[ffffff]" + player.DeadCount;
                playerScore.m_HelpLabel.text = "[ffffff]" + player.HelpCount;
                if (playerScore.bg)
                    playerScore.bg.SetActive(true);
            }
            else
            {
                playerScore.m_nameLabel.text = string.Empty + player.m_Nick;
                playerScore.m_scoresLabel.text = string.Empty + (player.Score>0? player.Score:0);
                playerScore.m_killLabel.text = string.Empty + player.KillCount;
                playerScore.m_SaveLabel.text = string.Empty + player.SaveCount;
                playerScore.m_DeadlLabel.text = string.Empty + player.DeadCount;
                playerScore.m_HelpLabel.text = string.Empty + player.HelpCount;
            }
            // The honour value is cast to PlayerInfo.playerHornor for the result icon.
            playerScore.m_playerResult.ShowResultIcon((PlayerInfo.playerHornor)player.PlayerHonor);
        }
    }

    /// <summary>
    /// Waits whole seconds until the counter reaches newTime, so 2.5 waits 3 seconds.
    /// </summary>
    IEnumerator KeepTime(float newTime)
    {
        int i = 0;
        while (i < newTime)
        {
            yield return new WaitForSeconds(1.0f);
            i++;
        }
    }

    void TeamResultIcon(bool myTeam, int result)
    {
        // A draw or any result that is not a known state leaves both values at 2.
        int redResult = 2, blueResut = 2;
        switch (result)
        {
            case (int)GameOverState.GOS_Win:
                redResult = 0;
                blueResut = 1;
                break;
            case (int)GameOverState.GOS_Lose:
                redResult = 1;
                blueResut = 0;
                break;
            case (int)GameOverState.GOS_Draw:
                redResult = 2;
                blueResut = 2;
                break;
            default:
                break;
        }

        // For a red local player the values go as computed; otherwise they are swapped, so a blue
        // player with GOS_Win gives m_redTeam 1 and m_buleTeam 0.
        if (myTeam)
        {
            m_redTeam.StartAccount(redResult);
            m_buleTeam.StartAccount(blueResut);
        }
        else
        {
            m_redTeam.StartAccount(blueResut);
            m_buleTeam.StartAccount(redResult);
        }
    }
    void MySelect(GameObject obj)
    {
        // Deactivates the panel before leaving for the hall.
        gameObject.SetActive(false);
        SpawnPlayerInGroup.Instance.ExitGameToHall(true, false);
    }

    /// <summary>
    /// After waitTime, replaces the tweened label with the final value and an NGUI colour tag, e.g.
    /// 80 and 20 give "80[ff7e00](+20)".
    /// </summary>
    IEnumerator VipNumber(float waitTime, UILabel Label,int former, int VipNum)
    {
        yield return new WaitForSeconds(waitTime);
        Label.text = former + "[ff7e00](+" + VipNum+")";
    }
}
