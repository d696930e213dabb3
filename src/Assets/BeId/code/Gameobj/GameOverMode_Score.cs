/*
 * Ends the game on score. In DPM_Add mode the game ends when the top camp score reaches
 * m_ScoreMax. In DPM_Dec mode it ends when the lowest camp score falls to zero or below. The mode
 * also picks the winner: the highest score when adding, the lowest when decreasing. A tie at the
 * lowest score gives no winner.
 */
using UnityEngine;
/*	GameOverMode_Score (分数游戏结束模式)
 * 	分数模式 意味着游戏到走到最后打倒大Boss或者怎么样为止
 * 
 * */

public class GameOverMode_Score : GameOverMode
{
    public enum GameOverSocreMode
    {
        DPM_Dec = 0,//分数递减模式 , 用于Bossbattle 
        DPM_Add, //分数递增模式 ,有一方先到达指定分数获胜,对应moba游戏

    }
    //-----------------
    private float m_ScoreMax;
    GameOverSocreMode m_DPMode;

    public GameOverMode_Score(PlayerGroup pGroup, float maxPoint, GameOverSocreMode mode)
    {
        SetGamePlayerGroup(pGroup);
        m_ScoreMax = maxPoint;
        // An undefined mode leaves m_DPMode at its default value of 0, which is DPM_Dec.
        switch (mode)
        {
            case GameOverSocreMode.DPM_Add:
                m_DPMode = GameOverSocreMode.DPM_Add;
                break;
            case GameOverSocreMode.DPM_Dec:
                m_DPMode = GameOverSocreMode.DPM_Dec;
                break;
            default:
                break;
        }
    }

    public override void CheckGameOver()
    {
        base.CheckGameOver();

        switch (m_DPMode)
        {
            case GameOverSocreMode.DPM_Add:
                // Example: with m_ScoreMax 100, a camp reaching exactly 100 ends the game.
                if (m_PlayerGroup.GetCampMaxScore() >= m_ScoreMax)
                {
                    GameOver();
                }
                break;
            case GameOverSocreMode.DPM_Dec:
                if (m_PlayerGroup.GetCampMinScore() <= 0)
                {
                    GameOver();
                }
                break;


        }

    }

    public override PlayerCamp GetWinCamp(PlayerCamp[] pCamps)
    {
        switch (m_DPMode)
        {
            case GameOverSocreMode.DPM_Add:
                return base.GetWinCamp(pCamps);

            case GameOverSocreMode.DPM_Dec:
                // Tracks the lowest score. A later equal score sets tie, and a strictly lower
                // score clears it. Scores 5, 3, 3 give null; scores 3, 3, 1 give the camp with 1.
                PlayerCamp p = null;
                bool tie = false;

                foreach (PlayerCamp pc in pCamps)
                {
                    if (p == null)
                    {
                        p = pc;
                    }
                    else if (p.GetCampScore() > pc.GetCampScore())
                    {
                        p = pc;
                        tie = false;
                    }
                    else if (p.GetCampScore() == pc.GetCampScore())
                    {
                        tie = true;
                    }
                }
                return tie ? null : p;
        }
        return null;
    }
}
