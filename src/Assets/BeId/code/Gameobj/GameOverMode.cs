/*
 * Base for game-end rules. Subclasses override CheckGameOver and call GameOver, which latches and
 * flags the bound PlayerGroup. SetGamePlayerGroup binds the group and resets the latch, so it must
 * run before any check.
 */
using System.Timers;

/*
		游戏结束状态基类
		设计思路是 提供继承的接口 使PlayerManger可以调用 来控制游戏是否结束
	  */

public class GameOverMode
{
    #region 变量声明

    protected PlayerGroup m_PlayerGroup = null;
    protected bool m_GameIsOvered = false;
    #endregion

    #region 初始/状态   
    public GameOverMode()
    {
        
    }

    public void SetGamePlayerGroup(PlayerGroup playerG)
    {
        m_GameIsOvered = false;

        m_PlayerGroup = playerG;
    }

    #endregion
    #region 属性
    public bool GameIsOvered
    {
        get { return m_GameIsOvered; }
    }
   
    #endregion

    #region 虚接口部分

    public virtual void CheckGameOver() { }
    
    protected void GameOver()
    {
        // Repeat calls return here, so the group flag is set once per binding.
        if (m_GameIsOvered)
        {
            return;
        }

        m_GameIsOvered = true;
        if (m_PlayerGroup != null)
        {
            m_PlayerGroup.m_GameIsOver = true;
        }
    }

    public virtual PlayerCamp GetWinCamp(PlayerCamp[] pCamps)
    {
        // Only a strictly higher score replaces the current pick, so ties keep the earlier camp;
        // an empty array gives null.
        PlayerCamp _pc = null;
        foreach (PlayerCamp pc in pCamps)
        {
            if (_pc == null)
            {
                _pc = pc;
            }
            else if (_pc.GetCampScore() < pc.GetCampScore())
            {
                _pc = pc;
            }
        }

        return _pc;
    }

    public virtual float getLeftTime()
    {
        return 0;
    }

    #endregion
}
