/*
 * Scores the camp from player actions. On top of the usual counters, each kill adds 2 to the camp
 * score and each assist or rescue adds 1.
 */
using UnityEngine;

public class PlayerCamp_Slaughter : PlayerCamp 
{
	public PlayerCamp_Slaughter(PlayerGroup pGroup, playerCamp pCamp)
	{
		m_StartPosition.Clear();
		m_PlayerCamp = pCamp;
		m_PlayerGroup = pGroup;
	}
	
	// 添加玩家击杀数
	public override void AddPlayerKilled()
	{
		// This check also runs here, so a finished game changes neither the counter nor the score.
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		base.AddPlayerKilled();
		AddCampScore(2f);
	}
	
	// 添加玩家助攻数
	public override void AddPlayerHelped()
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		base.AddPlayerHelped();
		AddCampScore(1f);
	}
	
	// 添加玩家被救数
	public override void AddPlayerSaved()
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		base.AddPlayerSaved();
		AddCampScore(1f);
	}
}
