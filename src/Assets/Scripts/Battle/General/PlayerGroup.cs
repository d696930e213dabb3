/*
 * Keeps the state of one battle group: its camps keyed by camp enum value, the joined and
 * disconnected players, the scene network objects and the mode settings. A static registry maps
 * group IDs to groups. InitGroup, called by the full constructor, creates one camp object per
 * distinct StartPosition camp, using a subclass chosen by the PVP mode. It then queues the
 * spawner's net objects as pending, and OnSyncNetObject later moves each matched object into the
 * active list. Most queries delegate to the asking player's camp or to the first other camp found,
 * and scores travel between peers as comma-separated camp,score pairs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Timers;

public class PlayerGroup
{
	/// <summary>
	/// Set by InitGroup; UpdateChangeCamara reads the local player's m_GroupID, not this field, to
	/// find a group in the static registry.
	/// </summary>
	public int m_GroupID;

	public string m_GroupName = "PlayerGroup";
	
	/// <summary>
	/// Holds one entry per distinct camp found among the start positions; the concrete subclass
	/// stored depends on the mode handled in InitGroup.
	/// </summary>
	public Dictionary<PlayerCamp.playerCamp, PlayerCamp> m_Camps = new Dictionary<PlayerCamp.playerCamp, PlayerCamp>();

    /// <summary>
    /// InitGroup takes the PVP branch only when this is 1; every other value builds plain
    /// PlayerCamp objects.
    /// </summary>
    private int m_PVPOrPVE = 0;
    public int PVPOrPVE
    {
        get
        {
            return m_PVPOrPVE;
        }
    }
    private int m_GameMode;
    public int GameMode
    {
        get {
            return m_GameMode;
        }
    }

    private int m_WinMode;
    public int WinMode
    {
        get
        {
            return m_WinMode;
        }
    }

    private int m_WinCondition;
    public int WinCondition
    {
        get
        {
            return m_WinCondition;
        }
    }

	/// <summary>
	/// A player moves between this list and m_PlayerDisconnect through CltPlayerLogin and
	/// OnPlayerDisconnected.
	/// </summary>
	public List<PlayerInfo> m_PlayerInfo = new List<PlayerInfo>();
	public List<PlayerInfo> m_PlayerDisconnect = new List<PlayerInfo>();
	
	/// <summary>
	/// Active objects, which SyncNetObj2Clt announces; m_ScenesNetObjectsTemp holds spawner objects
	/// still waiting for a matching OnSyncNetObject call.
	/// </summary>
	public List<GameObject> m_ScenesNetObjects = new List<GameObject>();
	public List<GameObject> m_ScenesNetObjectsTemp = new List<GameObject>();
	
	private SpawnPlayerInGroup m_SpawnPlayerGroup;
	
	public bool firstBlood = false;	//一血
	
	public float m_GameRoundEndMaxCount = 3600;
	/// <summary>
	/// Both counters start at 3600; SetGroupInfo overwrites the current one with the value it is
	/// given.
	/// </summary>
	public float m_GameRoundEndCurCount = 3600f;

	/// <summary>
	/// Zero means pveTimeSpan has not run yet; afterwards it holds the current time in whole
	/// seconds (Ticks / 10^7) plus the wait.
	/// </summary>
	protected long totalTime = 0;
	
	//游戏结束
	public bool m_GameIsOver = false;
	/// <summary>
	/// While this is null, getLeftTime returns -1, GetWinCamp returns null and GetCampWinOrLose
	/// returns false.
	/// </summary>
	public GameOverMode m_GameOverMode;
	
	/// <summary>
	/// Static, so every PlayerGroup instance shares it; Clear empties it.
	/// </summary>
	protected static Dictionary<int, PlayerGroup> m_GroupList = new Dictionary<int, PlayerGroup>();	
	
	public Dictionary<ScenesNetObj_ResourcePoint, int> m_ResourcePointDic = new Dictionary<ScenesNetObj_ResourcePoint, int>();
	public int[] m_GroupScore;
	
	private System.Timers.Timer timer;
	public int m_TeamPlayerId = -1;
	public int m_GuardHP = 100;
		
	public static Dictionary<int, PlayerGroup> GroupList()
	{
		return m_GroupList;
	}
	
	/// <summary>
	/// teamId indexes the local player's teammates as returned by its camp. With 3 teammates and
	/// teamId 3 it wraps to 0, and m_TeamPlayerId of the local player's registered group is reset
	/// to 0. Returns early when there is no local player or that group is not registered. The local
	/// player's camp must already be a key of m_Camps, or the indexer throws.
	/// </summary>
	public void UpdateChangeCamara(int teamId)
	{
		PlayerInfo playerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
		if (playerInfo == null)
			return;
				
		PlayerInfo[] infos = m_Camps[playerInfo.m_Camp].GetTeamPlayerInfos(playerInfo);
		
		PlayerGroup player = GetPlayerGroup(playerInfo.m_GroupID);
		if (player == null)
			return;	
		
		if (teamId >= infos.Length)
		{
			player.m_TeamPlayerId = 0;
			teamId = 0;
		}		
		
		m_SpawnPlayerGroup.ChangeCamara(infos[teamId]);
	}
	
	public static void Clear()
	{
		m_GroupList.Clear();
	}
	
	public float getLeftTime()
	{
		if (m_GameOverMode != null)
			return m_GameOverMode.getLeftTime ();
		else
			return -1;
	}
	/// <summary>
	/// Leaves every setting at its default; InitGroup has to be called before camps or the spawner
	/// reference exist.
	/// </summary>
	public PlayerGroup()
	{
	}
	
	/**
	 * groupID为组ID
	 * startPosition里面为每个阵营的StartPostion
	 */
	public PlayerGroup(SpawnPlayerInGroup spawnPlayerGroup, int groupID, GameObject[] startPosition, int pvporpve,
						int gameMode, int winMode, 
						int winCondition, float leftTime)
	{
		InitGroup(spawnPlayerGroup, groupID, startPosition, pvporpve, gameMode, winMode, winCondition, leftTime);	
	}
	
	/// <summary>
	/// Only the first call has effect, while totalTime is still 0. waitTime is truncated to whole
	/// seconds, so 2.7 adds 2 to totalTime and gives a 2000 ms interval.
	/// </summary>
	public void pveTimeSpan(float waitTime)
	{
		if (totalTime == 0)
		{
			totalTime = (System.DateTime.Now.Ticks / 10000000) + (long)waitTime;
			
			timer = new System.Timers.Timer ((double)(((long)waitTime) * 1000));
			timer.Elapsed += new ElapsedEventHandler (timer_Elapsed2);
			timer.Start ();
		}
	}
	/// <summary>
	/// Stops and closes the timer on its first Elapsed event, so it fires once; System.Timers
	/// raises this event on a thread-pool thread, not on Unity's main thread.
	/// </summary>
	private void timer_Elapsed2(object sender, System.Timers.ElapsedEventArgs e)
	{
		timer.Stop ();
		timer.Close ();
	}
	
	public void InitGroup(SpawnPlayerInGroup spawnPlayerGroup, int groupID, GameObject[] startPosition, int pvporpve, int gameMode,
							int winMode, int winCondition, float leftTime)
	{
		m_SpawnPlayerGroup = spawnPlayerGroup;
		m_GroupID = groupID;
		m_PVPOrPVE = pvporpve;
		m_GameMode = gameMode;
		m_WinMode = winMode;
		m_WinCondition = winCondition;
			
		// The default label shares the SLAUGHTER body, so unknown mode values build slaughter
		// camps; PUSH adds no camps, leaving m_Camps empty.
		if (pvporpve == 1)
		{
			//PVP
			switch ((GameValueDefine.PVP_MODE)gameMode)
			{
				case GameValueDefine.PVP_MODE.OCCUPY:
					//占领模式:占领
					foreach (GameObject go in startPosition)
					{
						// Start positions without a StartPosition component are logged and
						// skipped; the same check appears in every branch.
						StartPosition sp = go.GetComponent<StartPosition>();
						if(!sp)
						{
							Debug.LogWarning("There was no StartPosition component in the GameObject!" + go);
							continue;
						}
						
						PlayerCamp_Occupy camp = null;
						// Several start positions of one camp accumulate on one camp object. The
						// else-branch cast expects the existing entry to be of this mode's type.
						if(!m_Camps.ContainsKey(sp.m_PlayerCamp))
						{
							camp = new PlayerCamp_Occupy(this, sp.m_PlayerCamp);
							m_Camps.Add(sp.m_PlayerCamp, camp);
						}
						else
						{
							camp = (PlayerCamp_Occupy)m_Camps[sp.m_PlayerCamp];
						}
						camp.AddStartPosition(sp);	
					}
					break;
				case GameValueDefine.PVP_MODE.ANNIHILATE:
					//消灭模式:消灭
					foreach (GameObject go in startPosition)
					{
						StartPosition sp = go.GetComponent<StartPosition>();
						if(!sp)
						{
							Debug.LogWarning("There was no StartPosition component in the GameObject!" + go);
							continue;
						}
						
						PlayerCamp_Annihilate camp = null;
						if(!m_Camps.ContainsKey(sp.m_PlayerCamp))
						{
							camp = new PlayerCamp_Annihilate(this, sp.m_PlayerCamp);
							m_Camps.Add(sp.m_PlayerCamp, camp);
						}
						else
						{
							camp = (PlayerCamp_Annihilate)m_Camps[sp.m_PlayerCamp];
						}
						camp.AddStartPosition(sp);	
					}				
					break;
				case GameValueDefine.PVP_MODE.PUSH:
				
					break;
				case GameValueDefine.PVP_MODE.ANGER:
					//激流模式:激流
					foreach (GameObject go in startPosition)
					{
						StartPosition sp = go.GetComponent<StartPosition>();
						if(!sp)
						{
							Debug.LogWarning("There was no StartPosition component in the GameObject!" + go);
							continue;
						}
						
						PlayerCamp_Anger camp = null;
						if(!m_Camps.ContainsKey(sp.m_PlayerCamp))
						{
							camp = new PlayerCamp_Anger(this, sp.m_PlayerCamp);
							m_Camps.Add(sp.m_PlayerCamp, camp);
						}
						else
						{
							camp = (PlayerCamp_Anger)m_Camps[sp.m_PlayerCamp];
						}					
						camp.AddStartPosition(sp);
					}
					break;
				case GameValueDefine.PVP_MODE.SLAUGHTER:
				default:
					//屠戮模式:屠杀
					foreach (GameObject go in startPosition)
					{
						StartPosition sp = go.GetComponent<StartPosition>();
						if(!sp)
						{
							Debug.LogWarning("There was no StartPosition component in the GameObject!" + go);
							continue;
						}
						
						PlayerCamp_Slaughter camp = null;
						if(!m_Camps.ContainsKey(sp.m_PlayerCamp))
						{
							camp = new PlayerCamp_Slaughter(this, sp.m_PlayerCamp);
							m_Camps.Add(sp.m_PlayerCamp, camp);
						}
						else
						{
							camp = (PlayerCamp_Slaughter)m_Camps[sp.m_PlayerCamp];
						}
						camp.AddStartPosition(sp);	
					}
					break;
			}
		}
		else
		{
			//PVE
			foreach (GameObject go in startPosition)
			{
				StartPosition sp = go.GetComponent<StartPosition>();
				if(!sp)
				{
					Debug.LogWarning("There was no StartPosition component in the GameObject!" + go);
					continue;
				}
				
				PlayerCamp camp = null;
				if(!m_Camps.ContainsKey (sp.m_PlayerCamp))
				{
					camp = new PlayerCamp(this, sp.m_PlayerCamp);
					m_Camps.Add(sp.m_PlayerCamp, camp);
				}
				else
				{
					camp = m_Camps[(sp.m_PlayerCamp)];
				}
				camp.AddStartPosition(sp);	
			}
		}
		
		// Every spawner net object starts out pending; it only becomes active once OnSyncNetObject
		// matches its name.
		foreach (GameObject netObj in spawnPlayerGroup.m_NetObject)
		{
			m_ScenesNetObjectsTemp.Add(netObj);
		}
	}
	
	public void  UpdateScore()
	{
		List<int> data = new List<int>();
        foreach (PlayerCamp camp in m_Camps.Values)
        {
            data.Add((int)camp.m_PlayerCamp);
            data.Add((int)camp.m_CampScore);
        }
		
        if(m_SpawnPlayerGroup != null)
        {
        }
	}

    public void SyncCampScore()
    {
        if (m_SpawnPlayerGroup != null)
        {
        }
    }

    /// <summary>
    /// Parses the format produced by GetCampScoreStr: "1,50,2,30" sets camp 1 to 50 and camp 2 to
    /// 30. A bad number or a trailing unpaired element throws inside the try, and that pair is
    /// skipped while the loop goes on. Camps that are not present are ignored because GetCamp
    /// returns null.
    /// </summary>
    public void OnSyncCampScore(string score)
    {
        string[] data = score.Split(new char[] { ',' });
        for (int i = 0; i < data.Length; i += 2)
        {
            try
            {
                int campType = int.Parse(data[i]);
                int campScore = int.Parse(data[i + 1]);

                PlayerCamp camp = GetCamp((PlayerCamp.playerCamp)campType);
                if (camp != null)
                {
                    camp.SetCampScore(campScore);
                }
            }
            catch
            {
            }
        }
    }
	
	/// <summary>
	/// Replaces any group already registered under the same ID.
	/// </summary>
	public static void AddGroup(int groupID, PlayerGroup group)
	{
		if (m_GroupList.ContainsKey(groupID))
		{
			m_GroupList[groupID] = group;
		}
		else
		{
			m_GroupList.Add(groupID, group);	
		}
	}
	public static PlayerGroup GetPlayerGroup(int groupID)
	{
		if (m_GroupList.ContainsKey(groupID))
		{
			return m_GroupList[groupID];
		}
		else
		{
			return null;
		}
	}
	/// <summary>
	/// Removes the entry only when the registered instance is this very group, so an older group
	/// cannot remove its replacement.
	/// </summary>
	public static void RemoveGroup(int groupID, PlayerGroup group)
	{
		if (m_GroupList.ContainsKey(groupID) && m_GroupList[groupID] == group)
		{
			m_GroupList.Remove(groupID);
		}
	}
	
	/// <summary>
	/// Sends the name and view ID of every active object that has a networkView to the given
	/// player.
	/// </summary>
	public void SyncNetObj2Clt(PlayerInfo player)
	{
		foreach (GameObject go in m_ScenesNetObjects)
		{
			if (go.networkView)
				m_SpawnPlayerGroup.SyncPlayerNetObject(player, go.name, go.networkView.viewID);
		}
	}
	
	/**
	 * 同步网物件
	 */
	public void OnSyncNetObject(string objName, NetworkViewID id)
	{
		foreach (GameObject go in m_ScenesNetObjectsTemp)
		{
			if (go.name.Replace("(Clone)", string.Empty) == objName.Replace("(Clone)", string.Empty))
			{
				ScenesNetObj_Base[] scenesNetObjs = go.GetComponents<ScenesNetObj_Base>();
				if (scenesNetObjs.Length > 0)
				{
					foreach (ScenesNetObj_Base son in scenesNetObjs)
					{
						son.Init(this, id);
					}
					m_ScenesNetObjects.Add(go);
					m_ScenesNetObjectsTemp.Remove(go);
					break;
				}
				else
				{
					Debug.LogWarning("Have No Components with ScenesNetObj_Base!!");
				}
			}
		}
	}

	public void CampLose(PlayerCamp.playerCamp camp)
	{
		foreach(PlayerInfo info in m_PlayerInfo)
		{
			if(info.m_RoleAttribute != null && camp == info.m_Camp)
			{
			}
		}	
	}
	
	public void CampWin(PlayerCamp.playerCamp camp)
	{
		foreach(PlayerInfo info in m_PlayerInfo)
		{
			if (info.m_RoleAttribute != null && camp == info.m_Camp)
			{
			}
		}
	}
	
	/// <summary>
	/// Picks the camp with the fewest players; the strict comparison keeps the earlier camp in
	/// enumeration order on a tie. With no camps, each spawner start position in turn has a 50%
	/// chance of being chosen, falling back to the first. PC_Null is returned when there is no
	/// spawner instance.
	/// </summary>
	public PlayerCamp.playerCamp GetLowPlayerCountCamp()
	{

		PlayerCamp playerCamp = null;
		foreach (PlayerCamp camp in m_Camps.Values)
		{
			if (playerCamp == null)
			{
				playerCamp = camp;
			}
			else
			{
				if (m_Camps[playerCamp.m_PlayerCamp].GetPlayerCount() > m_Camps[camp.m_PlayerCamp].GetPlayerCount())
				{
					playerCamp = camp;
				}
			}
		}
		
		if (playerCamp == null)
		{
			if (SpawnPlayerInGroup.Instance)
			{
				if (SpawnPlayerInGroup.Instance.m_StartPosition.Length > 0)
				{
				    foreach(GameObject daurt in SpawnPlayerInGroup.Instance.m_StartPosition)
				    {
				    	if (Random.Range(0.0f, 1.0f) > 0.5f)
				    		return daurt.GetComponent<StartPosition>().m_PlayerCamp;
				    }
				    return SpawnPlayerInGroup.Instance.m_StartPosition[0].GetComponent<StartPosition>().m_PlayerCamp;
				}
			}
			else
			{
				return PlayerCamp.playerCamp.PC_Null;
			}
			
		}		
		return playerCamp.m_PlayerCamp;
	}
	
	/// <summary>
	/// The camp of pInfo receives the red values and every other camp receives the blue ones, so
	/// with camps 1 and 2 and pInfo in camp 2, camp 2 gets redKilled.
	/// </summary>
	public void SetGroupInfo(PlayerInfo pInfo, float gameRoundEndCurCount, int redKilled, int blueKilled, float redScore, float blueScore)
	{
		m_GameRoundEndCurCount = gameRoundEndCurCount;
		

		m_Camps[pInfo.m_Camp].m_KilledCount = redKilled;
		
		m_Camps[pInfo.m_Camp].m_CampScore = redScore;
		
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			if(camp.m_PlayerCamp != pInfo.m_Camp)
			{
				camp.m_KilledCount = blueKilled;
				
				camp.m_CampScore = blueScore;
			}
		}		
		
		int[] data = new int[4];
		data[0] = 1;
		data[1] = (int)redScore;
		data[2] = 2;
		data[3] = (int)blueScore;
	}

	
	/// <summary>
	/// Adding to the player lists is idempotent, but AddPlayer on the camp runs on every call, and
	/// only when the player's camp exists.
	/// </summary>
	public void CltPlayerLogin(PlayerInfo pinfo)
	{
		if(!m_PlayerInfo.Contains(pinfo))
		{
			m_PlayerInfo.Add(pinfo);	
		}
		
		if(m_PlayerDisconnect.Contains(pinfo))
		{
			m_PlayerDisconnect.Remove(pinfo);
		}
		
		if(m_Camps.Count > 0 && m_Camps.ContainsKey(pinfo.m_Camp))
		{
			m_Camps[pinfo.m_Camp].AddPlayer(pinfo);
		}
	}

	/// <summary>
	/// Like the camp getters below, this indexes m_Camps directly, so the player's camp must be
	/// present or the indexer throws.
	/// </summary>
	public void SetPlayerDead(PlayerInfo pinfo)
	{
		m_Camps[pinfo.m_Camp].AddPlayerDead();
	}
	
	public int GetCampKilled(PlayerInfo pInfo)
	{		
		return m_Camps[pInfo.m_Camp].m_KilledCount;
	}
	public int GetCampHelp(PlayerInfo pInfo)
	{
		return m_Camps[pInfo.m_Camp].GetPlayersHelpCount();
	}
	public int GetCampSaved(PlayerInfo pInfo)
	{
		return m_Camps[pInfo.m_Camp].GetPlayersSaveCount();
	}
	public int GetCampDead(PlayerInfo pInfo)
	{
		return m_Camps[pInfo.m_Camp].GetPlayersDeadCount();
	}
	public int GetCampBeSaved(PlayerInfo pInfo)
	{
		return m_Camps[pInfo.m_Camp].GetPlayersBeSaveCount();
	}
	public int GetCampAvgLv(PlayerInfo pInfo)
	{
		return m_Camps[pInfo.m_Camp].GetPlayersAvgLv();
	}

	/// <summary>
	/// Returns the kill count of the first camp in enumeration order that differs from the
	/// player's, or 0 when there is none.
	/// </summary>
	public int GetOtherCampKilled(PlayerInfo pInfo)
	{
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			if(pInfo.m_Camp != camp.m_PlayerCamp)
			{
				return camp.m_KilledCount;
			}
		}
		return 0;	
	}
	
	public PlayerCamp GetWinCamp()
	{
		if (m_GameOverMode != null)
		{
        	// Camps are passed to the game-over mode in dictionary enumeration order.
        	PlayerCamp[] tempCamps = new PlayerCamp[m_Camps.Count];
        	m_Camps.Values.CopyTo(tempCamps, 0);
        	return m_GameOverMode.GetWinCamp(tempCamps);
		}	
		
		return null;		
	}
	
	public bool GetCampWinOrLose(PlayerInfo pInfo)
	{
        PlayerCamp[] tempCamps = new PlayerCamp[m_Camps.Count];
        m_Camps.Values.CopyTo(tempCamps, 0);
		if (m_GameOverMode != null)
		{
			// Compares references, so this is true only when the returned object is the player's
			// own camp.
			if (m_Camps[pInfo.m_Camp] == m_GameOverMode.GetWinCamp(tempCamps))
			{
				return true;
			}
			return false;
		}	
		return false;
	}
	
	public float GetCampScore(PlayerInfo pinfo)
	{
		if(m_Camps.ContainsKey(pinfo.m_Camp))
			return m_Camps[pinfo.m_Camp].GetCampScore();
		else 
			return 0;
	}

    public float GetCampScore(PlayerCamp.playerCamp pCamp)
    {
        if (m_Camps.ContainsKey(pCamp))
            return m_Camps[pCamp].GetCampScore();
        else
            return 0;
    }

    /// <summary>
    /// Builds "camp,score" pairs with the trailing comma removed, truncating scores toward zero:
    /// camp 1 at 50.7 and camp 2 at 30 give "1,50,2,30". With no camps it returns an empty string.
    /// </summary>
    public string GetCampScoreStr()
    {
        string res = string.Empty;
        foreach (PlayerCamp camp in m_Camps.Values)
        {
            res += (int)camp.m_PlayerCamp + ",";
            res += (int)camp.m_CampScore + ",";
        }
        if (res.Length > 0)
        {
            res = res.Substring(0, res.Length - 1);
        }
        return res;
    }

	public float GetOtherCampScore(PlayerInfo pInfo)
	{
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			if(pInfo.m_Camp != camp.m_PlayerCamp)
			{
				return camp.GetCampScore();
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Starts at 0, so with no camps, or only negative scores, the result is 0.
	/// </summary>
	public float GetCampMaxScore()
	{
		float curmax = 0;
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			if(curmax < camp.GetCampScore())
			{
				curmax = camp.GetCampScore();
			}
		}
		return curmax;
	}
	
	public float GetCampMinScore()
	{
		// With no camps, float.MaxValue is returned.
		float curmin = float.MaxValue;
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			if(curmin > camp.GetCampScore())
			{
				curmin = camp.GetCampScore();
			}
		}
		return curmin;
	}
	
	public int GetWinCondition()
	{
		return m_WinCondition;
	}
	
	public int GetCampBeMorph(PlayerInfo pInfo)
	{
		return m_Camps[pInfo.m_Camp].m_MorphedCount;
	}
	
	public int GetOtherCampBeMorph(PlayerInfo pInfo)
	{
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			if(pInfo.m_Camp != camp.m_PlayerCamp)
			{
				return camp.m_MorphedCount;
			}
		}
		return 0;
	}
	
    /// <summary>
    /// The helper's camp is credited only when killer and victim have different objid; this
    /// comparison reads pInfoKiller whenever a helper is given. A death without a killer counts as
    /// a death when m_GameMode is 2 and as a relive otherwise; any death with a killer counts as a
    /// death.
    /// </summary>
    public void PlayerKilling(RoleInfo pInfoKiller, RoleInfo pInfoHelper, RoleInfo pInfoDead)
	{
		if(pInfoHelper != null && m_Camps.ContainsKey(pInfoHelper.m_Camp) && pInfoKiller.objid != pInfoDead.objid)
		{
			m_Camps[pInfoHelper.m_Camp].AddPlayerHelped();	
		}

        if (pInfoDead != null && m_Camps.ContainsKey(pInfoDead.m_Camp))
        {
            if (pInfoKiller == null)
            {
                if (m_GameMode == 2)
                {
                    m_Camps[pInfoDead.m_Camp].AddPlayerDead(pInfoDead);
                }
                else
                {
                    m_Camps[pInfoDead.m_Camp].PlayerRelive(pInfoDead);
                }
            }
            else
            {
                m_Camps[pInfoDead.m_Camp].AddPlayerDead(pInfoDead);
            }
        }		
    }
	
	/// <summary>
	/// A morph is tallied as a kill for the morphing player's camp and as a morph for the victim's
	/// camp, each only if that camp exists.
	/// </summary>
	public void PlayerBeMorph(PlayerInfo pBeMorph, PlayerInfo pMorph)
	{
		if(m_Camps.ContainsKey(pMorph.m_Camp))
		{
			m_Camps[pMorph.m_Camp].AddPlayerKilled();
		}
		
		if(m_Camps.ContainsKey(pBeMorph.m_Camp))
		{
			m_Camps[pBeMorph.m_Camp].AddPlayerMorphed();
		}
	}
	
	public void PlayerSave(PlayerInfo pSaver)
	{
		m_Camps[pSaver.m_Camp].AddPlayerSaved();	
	}

	/// <summary>
	/// Counts how many times each vocation was chosen in the player's jobDic; a first selection
	/// stores 1.
	/// </summary>
	void JobSelectCount(PlayerInfo player)
	{
		if(player.jobDic.ContainsKey((StaticData.RoleAct)player.m_NewVocation))
			player.jobDic[(StaticData.RoleAct)player.m_NewVocation] += 1;
		else
			player.jobDic.Add((StaticData.RoleAct)player.m_NewVocation, 1);
	}

	/// <summary>
	/// The lock on m_PlayerInfo covers the removal from camp and list and the move into
	/// m_PlayerDisconnect; a null player is ignored.
	/// </summary>
	public void OnPlayerDisconnected(PlayerInfo player)
	{
		lock(m_PlayerInfo)
		{
			if (player != null)
			{		
				m_Camps[player.m_Camp].RemovePlayer(player);
				
				m_PlayerInfo.Remove(player);
				
				m_PlayerDisconnect.Add(player);			
			}
		}
	}
  
	/// <summary>
	/// Concatenates the role attributes of all camps in enumeration order.
	/// </summary>
	public RoleAttributeBase[] GetRoleAttributes()
	{
		List<RoleAttributeBase> tempPlayers = new List<RoleAttributeBase>();
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			tempPlayers.AddRange(camp.GetRoleAttributes());
		}
		return tempPlayers.ToArray();
	}
	
	public RoleAttributeBase GetARandomRoleAttribute()
	{
		RoleAttributeBase[] allAttributes = GetRoleAttributes();
		if(allAttributes.Length > 0)
		{
			// Unity's integer Random.Range excludes the upper bound, so val lies between 0 and
			// Length - 1.
			int val = Random.Range(0,allAttributes.Length);
			return allAttributes[val];
		}
		return null;
	}
	
	public PlayerInfo[] GetPlayerInfos()
	{
		List<PlayerInfo> tempPlayers = new List<PlayerInfo>();
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			tempPlayers.AddRange(camp.GetPlayerInfos());
		}
		return tempPlayers.ToArray();
	}
	
	/// <summary>
	/// Collects only the players of the local player's camp; the local player must exist, because
	/// its m_Camp is read for each camp.
	/// </summary>
	public PlayerInfo[] GetPlayerInfosInCamp()
	{
		List<PlayerInfo> tempPlayers = new List<PlayerInfo>();
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			if (camp.m_PlayerCamp == SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_Camp)
				tempPlayers.AddRange(camp.GetPlayerInfos());
		}
		return tempPlayers.ToArray(); 
	}
	
	public PlayerInfo GetARandomPlayerInfo()
	{
		PlayerInfo[] allPlayers = GetPlayerInfos();
		
		if(allPlayers.Length > 0)
		{
			int val = Random.Range(0,allPlayers.Length);
			return allPlayers[val];
		}
		return null;
	}
	
	/// <summary>
	/// Gathers each camp's NetworkPlayer entries in an ArrayList and converts them to a typed
	/// array.
	/// </summary>
	public NetworkPlayer[] GetPlayers()
	{
		ArrayList lstAllPlayers = new ArrayList();
		foreach(PlayerCamp camp in m_Camps.Values)
		{
			lstAllPlayers.AddRange(camp.GetPlayers());
		}
		return (NetworkPlayer[])lstAllPlayers.ToArray(typeof(NetworkPlayer));
	}

	public PlayerCamp GetCamp(PlayerCamp.playerCamp camp)
	{
		if(m_Camps.ContainsKey(camp))
		{
			return m_Camps[camp];	
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first camp in enumeration order whose key differs from the one given, or null
	/// when there is no such camp.
	/// </summary>
	public PlayerCamp GetOtherCamp(PlayerCamp.playerCamp camp)
	{
		foreach(PlayerCamp tempCamp in m_Camps.Values)
		{
			if(camp != tempCamp.m_PlayerCamp)
			{
				return tempCamp;	
			}
		}
		return null;
		
	}
}
