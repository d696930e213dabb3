/*
 * Runs round-based elimination. When a death leaves every member dead, the opposing camp wins the
 * round and scores one point. Both teams are then told the result along with m_TeamReliveTime, and
 * each camp revives all its members.
 */
using UnityEngine;

public class PlayerCamp_Annihilate : PlayerCamp 
{
	// 团队复活等待时间
	public int m_TeamReliveTime = 5;
	
	public PlayerCamp_Annihilate(PlayerGroup pGroup, playerCamp pCamp)
	{
		m_StartPosition.Clear();
		m_PlayerCamp = pCamp;
		m_PlayerGroup = pGroup;
	}

	// 添加玩家死亡数
	public override void AddPlayerDead(RoleInfo roleInfo)
	{
		AddPlayerDead();
		if (IsTeamAllDead())
		{
			// If the other camp is not of this type, only the losing side is handled.
			PlayerCamp pCamp = m_PlayerGroup.GetOtherCamp(m_PlayerCamp);
			if (pCamp != null && pCamp is PlayerCamp_Annihilate)
			{
				((PlayerCamp_Annihilate)pCamp).TeamRoundWin();
			}
			TeamRoundLose();
		}
	}
	
	public void TeamRoundWin()
	{
		m_PlayerGroup.m_TeamPlayerId = -1;
		AddCampScore(1f);
		foreach (PlayerInfo playerInfo in m_PlayerInfo)
		{
			playerInfo.m_RoleAttribute.TeamRoundWin(m_TeamReliveTime);
		}
		
		ReliveTeamAll();
	}
	
	public void TeamRoundLose()
	{
		foreach (PlayerInfo playerInfo in m_PlayerInfo)
		{
			playerInfo.m_RoleAttribute.TeamRoundLose(m_TeamReliveTime);
		}
		
		ReliveTeamAll();
	}
	
	bool IsTeamAllDead()
	{
		foreach (PlayerInfo playerInfo in m_PlayerInfo)
		{
			// An empty team counts as all dead.
			if (playerInfo.m_RoleAttribute.m_LifeState != LifeState.LS_Dead)
			{
				return false;
			}
		}
		
		return true;
	}
	
	// 团队所有成员复活
	public void ReliveTeamAll()
	{
		foreach (PlayerInfo playerInfo in m_PlayerInfo)
		{
			playerInfo.m_RoleAttribute.Relive(m_TeamReliveTime);
		}
	}
}
