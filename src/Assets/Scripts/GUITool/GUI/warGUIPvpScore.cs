/*
 * Keeps a two-team scoreboard up to date. While the panel is shown, or after startScore(true),
 * killScore polls the camp lists from SpawnPlayerInGroup every two seconds. For each player,
 * refreshInf writes the name, score and kill, help, dead and morph counts into a row of the red or
 * blue array. The local player's row is written with a white colour prefix and has its background
 * turned on.
 */
using UnityEngine;
using System.Collections.Generic;

public class warGUIPvpScore : warGUIFloat
{
    public warGUIPlayerInf[] redScore;
    public warGUIPlayerInf[] blueScore;

    private static warGUIPvpScore inst = null;

    public static warGUIPvpScore Instance
    {
        get { return inst; }
    }

    void Awake()
    {
        inst = this;
    }

    public override void ShowPanel()
    {
        // The first refresh runs immediately, then every two seconds until HidePanel or
        // startScore(false) cancels it.
        InvokeRepeating("killScore", 0, 2f);
    }

    public override void HidePanel()
    {
        CancelInvoke("killScore");
    }

    /// <summary>
    /// Starts or stops the same repeating killScore call that ShowPanel and HidePanel control.
    /// </summary>
    public void startScore(bool key)
    {
        if (key)
        {
            InvokeRepeating("killScore", 0, 2f);
        }
        else
        {
            CancelInvoke("killScore");
        }
    }

    void killScore()
    {
        // Expects an object array whose elements 0 and 1 are lists of PlayerInfo; a null element
        // is skipped.
        object[] tempCampList = SpawnPlayerInGroup.Instance.GetCampPersonKill();
        if (tempCampList != null)
        {
            if (tempCampList[0] != null)
            {
                List<PlayerInfo> tempList = tempCampList[0] as List<PlayerInfo>;
                // The row index is the player's position in its list; refreshInf picks the red or
                // blue rows from the player's own camp, not from which list the player came from.
                for (int i = 0; i < tempList.Count; i++)
                {
                    refreshInf(i, tempList[i]);
                }
            }
            if (tempCampList[1] != null)
            {
                List<PlayerInfo> tempList = tempCampList[1] as List<PlayerInfo>;
                for (int i = 0; i < tempList.Count; i++)
                {
                    refreshInf(i, tempList[i]);
                }
            }
        }
    }

    void refreshInf(int num, PlayerInfo value)
    {
        warGUIPlayerInf tempInf;
        // Any camp other than red goes to the blue rows; num must be within the chosen array or
        // the lookup throws.
        if (value.m_Camp == PlayerCamp.playerCamp.PC_Red)
            tempInf = redScore[num];
        else
            tempInf = blueScore[num];
        if (tempInf != null)
        {
            // "[ffffff]" is NGUI colour markup that renders the local player's text white. Each
            // label is checked first, so a row can leave any of them out.
            if (value.m_RoleID == RoleInfo.SelfRoleID)
            {
                if (tempInf.m_nameLabel)
                    tempInf.m_nameLabel.text = "[ffffff]" + value.m_Nick;
                if (tempInf.m_scoresLabel)
                    tempInf.m_scoresLabel.text = "[ffffff]" + value.Score;
                if (tempInf.m_killLabel)
                    tempInf.m_killLabel.text = "[ffffff]" + value.KillCount;
                if (tempInf.m_HelpLabel)
                    tempInf.m_HelpLabel.text = "[ffffff]" + value.HelpCount;
                if (tempInf.m_DeadlLabel)
                    tempInf.m_DeadlLabel.text = "[ffffff]" + value.DeadCount;
                if (tempInf.m_MorphLabel)
                    tempInf.m_MorphLabel.text = "[ffffff]" + value.MorphCount;
                if (tempInf.bg)
                    tempInf.bg.SetActive(true);
            }
            else
            {
                // Other players' values get no colour prefix, so they keep the label's default
                // colour.
                if (tempInf.m_nameLabel)
                    tempInf.m_nameLabel.text = "" + value.m_Nick;
                if (tempInf.m_scoresLabel)
                    tempInf.m_scoresLabel.text = "" + value.Score;
                if (tempInf.m_killLabel)
                    tempInf.m_killLabel.text = "" + value.KillCount;
                if (tempInf.m_HelpLabel)
                    tempInf.m_HelpLabel.text = "" + value.HelpCount;
                if (tempInf.m_DeadlLabel)
                    tempInf.m_DeadlLabel.text = "" + value.DeadCount;
                if (tempInf.m_MorphLabel)
                    tempInf.m_MorphLabel.text = "" + value.MorphCount;
            }
        }
    }
}
