/*
 * Death and relive panel. StartPromptlyRelive shows the panel, re-enables the quick-relive button,
 * shows the cost and the personal score, and starts a once-per-second countdown. The countdown
 * writes the remaining ticks to every label and sprite number. Clicking the button disables its
 * collider. Then, if the local player is not in the game-over state and has enough of the RMB coin
 * type, the click logs the purchase and asks the role attribute to relive at once. The ticking
 * flag ends the countdown loop and is reset in OnDisable.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// GUI上的快速复活按钮.
/// </summary>
public class warGUIPromptlyRelive: MonoBehaviour
{
    public UILabel[] reliveTickLabel;

    public SpriteNumbers[] reliveTickSN;
    public UILabel promptlyReliveCostLabel;


    public GameObject promptlyReliveBtn;

    public UILabel killerName;
    public UILabel personScore;
    public UILabel teamScore;

    public Collider colliderRelive;

 
    /// <summary>
    /// Set in Awake, so Instance refers to the last panel that woke.
    /// </summary>
    private static warGUIPromptlyRelive inst;
    public static warGUIPromptlyRelive Instance
    {
        get { return inst; }
    }


    void Awake()
    {
        inst = this;
        if (killerName)
        {
            killerName.text = string.Empty;
        }

        if (personScore)
        {
            personScore.text = "0";
        }
        if (teamScore)
        {
            teamScore.text = "0";
        }
        // Registers the click handler in Awake; promptlyReliveBtn must be assigned by then.
        UIEventListener.Get(promptlyReliveBtn).onClick = OnClickPromptlyReliveBtn;
    }


    /// <summary>
    /// 设置队伍评分
    /// </summary>
    /// <param name="blueNum"></param>
    /// <param name="redNum"></param>
    public void SetTeamScore(int blueNum, int redNum)
    {
        // 队伍总和
        PlayerInfo localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // Shows the local player's share of their own camp's total as a percentage with two
        // decimals; for example, a Score of 30 against a blueNum of 120 gives "25.00%". A total of
        // zero leaves the old text and avoids a division by zero.
        if (localPlayer.m_Camp == PlayerCamp.playerCamp.PC_Blue)
        {
            if (blueNum > 0)
            {
                if (teamScore)
                {
                    string str_teamScore = (((float)localPlayer.Score / (float)blueNum) * 100f).ToString("F2");
                    teamScore.text = str_teamScore + "%";
                }
            }
        }
        else if (localPlayer.m_Camp == PlayerCamp.playerCamp.PC_Red)
        {
            if (redNum > 0)
            {
                if (teamScore)
                {
                    string str_teamScore = (((float)localPlayer.Score / (float)redNum) * 100f).ToString("F2");
                    teamScore.text = str_teamScore + "%";
                }
            }
        }
    }

    public void SetKillerInfo(string name)
    {
        if (killerName)
        {
            killerName.text = name;
        }
    }

    /// <summary>
    /// 若使用快速复活，则计时中断，播放相关复活特效，并按照快速复活消耗消减金币
    /// </summary>
    /// <param name="go"></param>
    private void OnClickPromptlyReliveBtn(GameObject go)
    {
        // The collider stays disabled on every path below, including the case where the player
        // lacks the money; only StartPromptlyRelive turns it back on.
        if (promptlyReliveBtn.GetComponent<Collider>() != null)
        {
            promptlyReliveBtn.GetComponent<Collider>().enabled = false;
        }
        RoleInfo localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (localPlayer != null)
        { 
            if (localPlayer.m_RoleAttribute != null)
            {
                if (localPlayer.m_RoleAttribute.m_LifeState == LifeState.LS_GameOver)
                    return;
                // The cost is read back from the label text that StartPromptlyRelive wrote, so
                // that label must hold a plain integer.
                if (int.Parse(promptlyReliveCostLabel.text) <= UserDataHelper.GetPrivateUserData().GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB))
                {
                    LogData.LogPurchase(GameTip.GetTip("RELIVE"), 1, int.Parse(promptlyReliveCostLabel.text));
                    ((RoleAttribute)localPlayer.m_RoleAttribute).RelivePlayerPromptly();
                }
            }
        }
    }

    void OnDisable()
    {
        // If the object is deactivated, its coroutine is killed before it can clear ticking;
        // resetting the flag here lets the next countdown run.
        ticking = false;
    }

    public void StartPromptlyRelive(int reliveTick, int promptlyCost)
    {
        if (promptlyReliveBtn.GetComponent<Collider>() != null)
        {
            promptlyReliveBtn.GetComponent<Collider>().enabled= true;
        }
        // Activated before StartCoroutine, because a coroutine cannot start on an inactive object.
        gameObject.SetActive(true);
         
        promptlyReliveCostLabel.text = promptlyCost.ToString();
        // Example: a reliveTick of 5 shows 4, 3, 2, 1, 0 one second apart; the first value appears
        // at once, already decremented.
        tick = reliveTick;
        personScore.text = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().Score.ToString();
        StartCoroutine(CountTick());
    }

    private bool ticking;
    private int tick;
    private IEnumerator CountTick()
    {
        if (!ticking)
        {
            ticking = true;
            while (tick > 0 && ticking)
            {
                tick--;
                if (reliveTickLabel != null && reliveTickLabel.Length > 0)
                {
                    foreach (UILabel label in reliveTickLabel)
                    {
                        label.text = tick.ToString();
                    }
                }

                if (reliveTickSN != null && reliveTickSN.Length > 0)
                {
                    foreach (SpriteNumbers sn in reliveTickSN)
                    {
                        sn.ShowNumber(tick);
                    }
                }

                yield return new WaitForSeconds(1);
            }
        }
        // Reached when the count hits zero or ticking is cleared, which allows a later countdown
        // to start.
        ticking = false;
    }
}
