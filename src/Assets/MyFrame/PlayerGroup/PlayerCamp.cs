/*
 * Holds one side of a match: its spawn points, its member player records, and running tallies of
 * kills, assists, morphs, rescues, deaths and a float score. Every counter and score setter first
 * checks the owning PlayerGroup and its game-over mode. The update is ignored unless both exist
 * and the game has not ended. Reporting a death with a role counts the death and then passes the
 * role to the overridable PlayerRelive hook, which game-mode subclasses can replace. Query methods
 * copy the member list into new arrays, so changing a returned array does not change membership.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerCamp 
{																
	
	/// <summary>
	/// Default for m_ReliveInterval; each camp gets its own public copy that can be changed.
	/// </summary>
	public const float RELIVE_TIME = 6f;
	
	public enum playerCamp																	
	{																			
		PC_Null = 0,		// 无
		PC_Red = 1,			// 红队
		PC_Blue = 2,		// 蓝队
		PC_Player = 3,
		PC_NPC = 4,
        PC_RedNPC = 5,       // 红队NPC
        PC_BlueNPC = 6,       // 蓝队NPC
        PC_NeutralNPC = 7,   // 中立NPC
		PC_Monster = 8,		// 怪物	
		/// <summary>
		/// The values are not contiguous: no member has a value from 9 to 15.
		/// </summary>
		PC_Other = 16,																
	}
	public playerCamp m_PlayerCamp = playerCamp.PC_Null;			// 阵营
	public int m_KilledCount = 0;									// 击杀数
	public int m_HelpedCount = 0;									// 助攻
	public int m_MorphedCount = 0;									// 被Morph数																						
	public int m_SavedCount = 0;									// 被救数																						
	public int m_DeadCount = 0;										// 死亡数															
	public float m_CampScore = 0;									// 阵营分值
	
	/// <summary>
	/// AddStartPosition never adds a duplicate, and GetAStartPosition picks an entry at random.
	/// </summary>
	public List<StartPosition> m_StartPosition = new List<StartPosition>();			// 一个阵营可以有多个出生地
	protected List<PlayerInfo> m_PlayerInfo = new List<PlayerInfo>();					// 阵营中所有玩家信息

	public PlayerGroup m_PlayerGroup = null;
	
	public float m_ReliveInterval = RELIVE_TIME;									// 复活时间

	/// <summary>
	/// Leaves m_PlayerGroup null, so every counter and score update is ignored until the group is
	/// assigned.
	/// </summary>
	public PlayerCamp()
	{
	}
	
	public PlayerCamp(PlayerGroup pGroup, playerCamp pCamp)
	{
		m_StartPosition.Clear();
		m_PlayerCamp = pCamp;
		m_PlayerGroup = pGroup;
	}
	
	
	// 添加一个出生地点,如果已经添加过则不操作
	public void AddStartPosition(StartPosition po)
	{
		if (!m_StartPosition.Contains(po))
		{
			m_StartPosition.Add(po);
		}
	}
	
	// 删除一个出生地点,如果没有则不操作
	public void RemoveStartPosition(StartPosition po)
	{
		if (m_StartPosition.Contains(po))
		{
			m_StartPosition.Remove(po);
		}
	}
	
	// 获得一个出生地点
	public StartPosition GetAStartPosition()
	{
		// An empty list yields null, so callers must handle a camp with no spawn points.
		if (m_StartPosition.Count <=0)
		{
			return null;
		}
		
		// The int overload of Random.Range excludes its upper bound: with 3 positions the index is
		// 0, 1 or 2.
		int indexTemp = Random.Range(0, m_StartPosition.Count);
		return m_StartPosition[indexTemp];
	}
		
	// 添加玩家信息
	public void AddPlayer(PlayerInfo player)
	{
		if (!m_PlayerInfo.Contains(player))
		{
			m_PlayerInfo.Add(player);
		}
	}
	
	#region 分数接口
	// 获得阵营分值
	public virtual float GetCampScore()
	{
		return m_CampScore;
	}
	
	// 添加阵营分值
	public virtual void AddCampScore(float score)
	{
		// After a change is accepted, the group is told through UpdateScore.
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		m_CampScore = m_CampScore + score;
		m_PlayerGroup.UpdateScore();
	}
	
	// 设置阵营分值
	public virtual void SetCampScore(float score)
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		m_CampScore = score;	
		m_PlayerGroup.UpdateScore();
	}
	
	// 减少阵营分值
	public virtual void DecCampScore(float score)
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		// No lower bound is applied, so the score can drop below zero.
		m_CampScore = m_CampScore - score;
		m_PlayerGroup.UpdateScore();
	}
	
	// 添加玩家击杀数
	public virtual void AddPlayerKilled()
	{
		// Unlike the score methods, the counters do not call UpdateScore.
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		m_KilledCount = m_KilledCount + 1;
	}
	
	// 添加玩家助攻数
	public virtual void AddPlayerHelped()
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		m_HelpedCount = m_HelpedCount + 1;
	}
	
	// 添加玩家被Morph数
	public void AddPlayerMorphed()
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		m_MorphedCount = m_MorphedCount + 1;
	}
	
	// 添加玩家被救数
	public virtual void AddPlayerSaved()
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		m_SavedCount = m_SavedCount + 1;
	}
	
	// 添加玩家死亡数
	public virtual void AddPlayerDead()
	{
		if (m_PlayerGroup == null || m_PlayerGroup.m_GameOverMode == null || m_PlayerGroup.m_GameOverMode.GameIsOvered)
		{
			return;
		}
		
		m_DeadCount = m_DeadCount + 1;
	}
	
	// 添加玩家死亡数
	public virtual void AddPlayerDead(RoleInfo roleInfo)
	{
		// PlayerRelive is called even when the game-over check skipped the death count.
		AddPlayerDead();
		// 玩家复活
		PlayerRelive(roleInfo);
	}
	
	// 玩家复活
	public virtual void PlayerRelive(RoleInfo roleInfo)
	{
		
	}
	
	// 获得玩家助攻数
	public int GetPlayersHelpCount()
	{
		return m_HelpedCount;
	}
	
	// 获得玩家被救数
	public int GetPlayersSaveCount()
	{
		return m_SavedCount;
	}
	
	// 获得玩家死亡数
	public int GetPlayersDeadCount()
	{
		return m_DeadCount;
	}
	
	// 获得玩家被救助数
	public int GetPlayersBeSaveCount()
	{
		// Returns the same counter as GetPlayersSaveCount.
		return m_SavedCount;
	}

	// 获得阵营玩家平均等级
	public int GetPlayersAvgLv()
	{
		int percLevs = 0;
		// With no players this returns 0 and never divides by zero.
		if (m_PlayerInfo.Count <= 0)
		{
			return percLevs;
		}
		
		foreach (PlayerInfo player in m_PlayerInfo)
		{
			percLevs += player.m_PlayerLev;
		}
		
		// Integer division truncates: levels 3 and 4 give 7 / 2 = 3.
		return percLevs / m_PlayerInfo.Count;
	}
	#endregion
	

	// 删除玩家信息
	public void RemovePlayer(PlayerInfo player)
	{
		if (m_PlayerInfo.Contains(player))
		{
			m_PlayerInfo.Remove(player);
		}
	}
	
	// 获得阵营中玩家数
	public int GetPlayerCount()
	{
		return m_PlayerInfo.Count;
	}
	
	// 获得阵营中所有玩家的RoleAttribute组件
	public RoleAttributeBase[] GetRoleAttributes()
	{
		List<RoleAttributeBase> roleAttributeList = new List<RoleAttributeBase>();
		
		foreach (PlayerInfo playerInfo in m_PlayerInfo)
		{
			// Entries with an unset m_RoleAttribute are skipped, so the array can be shorter than
			// GetPlayerCount.
			if (playerInfo.m_RoleAttribute)
			{
				roleAttributeList.Add(playerInfo.m_RoleAttribute);
			}
		}
		
		return roleAttributeList.ToArray();
	}

	public int[] GetPlayers()
	{
		List<int> ids = new List<int>();
		
		foreach (PlayerInfo playerInfo in m_PlayerInfo)
		{
			// Only players with a role attribute contribute their objid.
			if (playerInfo.m_RoleAttribute)
			{
				ids.Add(playerInfo.objid);
			}
		}
		
		return ids.ToArray();
	}

	public PlayerInfo[] GetPlayerInfos()
	{
		// Returns a new array; editing it leaves the camp's membership unchanged.
		return m_PlayerInfo.ToArray();
	}
	
	// 获得阵营中其他玩家的RoleInfo
	public PlayerInfo[] GetTeamPlayerInfos(PlayerInfo pinfo)
	{
		List<PlayerInfo> roleInfoList = new List<PlayerInfo>();
		
		foreach (PlayerInfo playerInfo in m_PlayerInfo)
		{
			// Excludes every entry whose objid equals pinfo's, so pinfo must not be null.
			if (playerInfo.m_RoleAttribute && playerInfo.objid != pinfo.objid)
			{
				roleInfoList.Add(playerInfo);
			}
		}
		
		return roleInfoList.ToArray();
	}
}
