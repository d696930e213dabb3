/*
 * Keeps this client's roster of every player and robot in one networked match, keyed by object id,
 * and turns server RPCs into spawned characters, counters, honors and HUD updates.
 * RPC_SyncPlayerCamp registers a PlayerInfo first and creates the shared PlayerGroup on first use.
 * RPC_SyncPlayerRole then queues a spawn, and CreatePlayerRole drains that queue into
 * CreateSyncPlayerRole, which revives or rebuilds the character. Other code reaches this component
 * through the static Instance set in Awake. SetLocaleAutomaton recomputes which robots this client
 * drives whenever the sorted human and robot id lists change, and m_RobortStartFight decides
 * whether a locally driven robot spawns with its AI running. Game-over RPCs assign honors, raise
 * OnGameOver or OnPveGameOver and log the battle result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A simple example that send an unique number to spawn various role.
/// </summary>
[RequireComponent(typeof(NetworkView))]
public class SpawnPlayerInGroup : MonoBehaviour
{
    /// <summary>
    /// Spawn anchors. The first entry is the stand-alone respawn point, and PlayerGroup receives
    /// the whole array when it is created. SetRobortInfo disables each entry's StartPosition, and
    /// SetBornPosition reads each entry's parent.
    /// </summary>
    public GameObject[] m_StartPosition;
    
    public int mapid = 0;
		
    public string[] m_RolePrefabNames;	
    
    /// <summary>
    /// Every object listed here is destroyed in OnDestroy, so these objects live only as long as
    /// this component.
    /// </summary>
    public GameObject[] m_NetObject;

    public string[] m_NetObjectNames;

    /// <summary>
    /// RPC_SyncGuardHp updates every crystal in this array, while RPC_CreateCampLife updates only
    /// the crystals whose camp matches. If the array is null, both handlers log a warning and
    /// return.
    /// </summary>
    public CampCrystalAttribute[] campCrystals;

    /// <summary>
    /// True once the fight has started. A locally driven robot that spawns while this is false has
    /// its AI, AutoFighting and MidTrans child switched off. Game over, a disconnect and
    /// RPC_CloseConnection clear it again.
    /// </summary>
    public bool m_RobortStartFight = false;
	
    /// <summary>
    /// Static, so the value outlives this component. Start clears it and OnDisconnectedFromServer
    /// sets it.
    /// </summary>
    public static bool isDisconnect = false;

    /// <summary>
    /// Static gate that StartBattle checks before it sends a networked spawn request.
    /// </summary>
    public static bool m_GKeyDown = true;
    

    /// <summary>
    /// Roster keyed by object id (objid), not by role id; humans and robots share it.
    /// RPC_SyncPlayerCamp adds entries, and OnPlayerDisconnected or OnDisconnectedFromServer
    /// removes them.
    /// </summary>
    public Dictionary<int, PlayerInfo> m_PlayerInfo = new Dictionary<int, PlayerInfo>();

    /// <summary>
    /// Object ids of human players, re-sorted after every change. SetLocaleAutomaton reads
    /// positions in this list, so its order matters.
    /// </summary>
    public List<int> m_PlayerObjId = new List<int>();

    /// <summary>
    /// Object ids of robots, also kept sorted. A robot's 1-based position in this list decides
    /// whether this client runs its AI.
    /// </summary>
    public List<int> m_AutoObjId = new List<int>();
    
    /// <summary>
    /// The local player's camp. It is set by RPC_SetPlayerCamp, or by RPC_SyncPlayerCamp when the
    /// local role id arrives. CheckCamp and the camp split in GetCampPersonKill compare against it.
    /// </summary>
    private PlayerCamp.playerCamp m_LocalPlayerCamp = PlayerCamp.playerCamp.PC_Null;
    /// <summary>
    /// The vocation last chosen through SelectRace or ChangeVocation. The one-argument
    /// ReliveLocalPlayer respawns with it.
    /// </summary>
    private int m_LocalVocation;

    private NetworkViewID m_LocalTransformViewID;
    private NetworkViewID m_LocalAnimationViewID;


    /// <summary>
    /// Key for every PlayerGroup.GetPlayerGroup lookup made for this client's side. Init replaces
    /// the default value of 1.
    /// </summary>
    private int m_GroupID = 1;

    /// <summary>
    /// Subscribes a handler to OnDestroyGroupEvent. OnPlayerDisconnected raises that event with the
    /// group id just before the group is removed.
    /// </summary>
    public void AddDestroyGroupEvent(DestoryGroupEvent OnDestroyGroup)
    {
        OnDestroyGroupEvent += OnDestroyGroup;
    }

    public void DecDestroyGroupEvent(DestoryGroupEvent OnDestroyGroup)
    {
        OnDestroyGroupEvent -= OnDestroyGroup;
    }

    public event DestoryGroupEvent OnDestroyGroupEvent = null;


    /// <summary>
    /// Adds a handler to OnGameOver, which RPC_GameOver raises. CreateSyncPlayerRole also attaches
    /// each spawned role's OnDoGameOver to this event.
    /// </summary>
    public void AddEventGameOver(EventOnGameOver OnGameOver)
    {
        this.OnGameOver += OnGameOver;
    }

    public event EventOnGameOver OnGameOver = null;

    /// <summary>
    /// RPC_SyncPveResult raises this event and passes 0 for both vipExp and vipMoney.
    /// </summary>
    public delegate void EventPveOnGameOver(int winOrLose, int exp, int money, int teamKill, int killCount, int deadCount, int morphCount, int helpCount, int guardHp, float expPer, int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode,int vipExp, int vipMoney,string cj);
    public event EventPveOnGameOver OnPveGameOver = null;

    /// <summary>
    /// RPC_NoticeSpawnNextWave raises this event, passing the current PVP/PVE mode read from
    /// Netbase.
    /// </summary>
    public delegate void EventNoticeSpawnNextWave(GameValueDefine.PVP_PVE gMode, int nextWaveTime, int waveNum, int difficultyMode);
    public event EventNoticeSpawnNextWave OnNoticeSpawnNextWave = null;

    /// <summary>
    /// RPC_SyncFightState raises this event once the ready count equals the total.
    /// </summary>
    public delegate void EventStartSpawnMonster();
    public event EventStartSpawnMonster OnStartSpawnMonster = null;

    /// <summary>
    /// UpdateScore raises this event with the same array instance that it stores on the group.
    /// </summary>
    public delegate void UpdateScoreEvent(int[] scores);
    public event UpdateScoreEvent OnUpdateScore = null;

    public delegate void EventOnGetDifficultyMode(GameValueDefine.PVE_DIFFICULTY_MODE mode);
    public event EventOnGetDifficultyMode OnGetDifficultyMode = null;

    public delegate void EventSelectRace(int race);
    public event EventSelectRace OnSelectRace = null;

    public delegate void EventOnNetWorkLoginGroupOk();
    public event EventOnNetWorkLoginGroupOk OnNetWorkLoginGroupOk = null;

    /// <summary>
    /// Awake sets this field, so when several instances exist the most recently awakened one is the
    /// one returned.
    /// </summary>
    private static SpawnPlayerInGroup instance = null;
    public static SpawnPlayerInGroup Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Unity does not serialize multidimensional arrays, so although these tables are public, their
    /// three rows of five values come only from this initializer.
    /// </summary>
    public float[,] Difficulty = new float[3, 5] { 
        { 40, 50, 10, 10, 50 }, //low 
        { 30, 40, 8, 5,10 },//mid
        { 20, 20, 5, 5,10 }//high
    };

    public float[,] AttackInterval = new float[3, 5] { 
        { 3, 2, 10, 1.5f, 5 }, //low 
        { 3, 1, 10, 1.5f, 5 },//mid
        { 1.2f, 0.8f, 10, 1f,3 }//high
    };



    /// <summary>
    /// Counts the spawn-start requests sent by StartBattle. A request goes out only while this is 0
    /// or less. RPC_SyncFightState (when everyone is ready) and RPC_NoticeSpawnNextWave set it back
    /// to 0.
    /// </summary>
    private int m_GTimes = 0;
    /// <summary>
    /// One-shot flag: SpawnButtonDown sets it and GetSpawnInput consumes it.
    /// </summary>
    public bool IsSpawnButtonDown = false;

    /// <summary>
    /// Checked by CreatePlayerRole; a call that finds it already set skips the drain loop.
    /// </summary>
    private bool creating = false;

    /// <summary>
    /// Untyped lists of PlayerInfo, one per camp. RPC_SyncPlayerCamp fills them (camp 1 goes to
    /// red, camp 2 to blue) and CheckPlayerAlive reads them. A player with any other camp value is
    /// in neither list.
    /// </summary>
    public ArrayList m_RedPlayerInfos = new ArrayList();
    public ArrayList m_BluePlayerInfos = new ArrayList();

    bool m_CanSpawn = true;

    private int otherChoice = -1;
    private int myChoice = -1;

    /// <summary>
    /// Each of these three checks compares Netbase.Singleton.m_IsPvPMode against one mode: PVP
    /// here, PVE_FB in IsFB and PVE in isTD. At most one of them is true at a time.
    /// </summary>
    public bool isPvP()
    {
        return Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP;
    }

    public bool IsFB()
    {
        return Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE_FB;
    }

    public bool isTD()
    {
        return Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE;
    }

    /// <summary>
    /// Stores the group id used by all later group lookups. The NetworkView group is always set to
    /// 1, whatever groupID is.
    /// </summary>
    public void Init(int groupID)
    {
        m_GroupID = groupID;
        this.networkView.group = 1;
    }

    /// <summary>
    /// Publishes this component as Instance before any Start runs. It also lets an existing
    /// ProduceMonsterInit.ProduceButton rebind its target.
    /// </summary>
    void Awake()
    {
        instance = this;
        if (ProduceMonsterInit.ProduceButton)
        {
            ProduceMonsterInit.ProduceButton.SetButtonTarget();
        }
    }

    /// <summary>
    /// Temp_SyncPlayerCamp calls this method again. Each call clears isDisconnect and registers
    /// this component with ObjectExtend under id 1.
    /// </summary>
    void Start()
    {
        List<GameObject> temp = new List<GameObject>();
        temp.AddRange(m_NetObject);

        if (temp.Count > m_NetObject.Length)
        {
            m_NetObject = temp.ToArray();
        }
        
        isDisconnect = false;
        ObjectExtend.RegObject(this, 1);
    }

    /// <summary>
    /// 取得一个玩家的R役注
    /// </summary>
    public PlayerInfo GetPlayerInfo(int player)
    {
        // Returns null for an unknown object id instead of throwing.
        if (m_PlayerInfo.ContainsKey(player))
        {
            return m_PlayerInfo[player];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 取得一个玩家的d胁
    /// </summary>
    public RoleAttributeBase GetRole(int player)
    {
        if (m_PlayerInfo.ContainsKey(player))
        {
            // Unity's implicit bool conversion is false for destroyed objects as well, so a role
            // whose GameObject has been destroyed also yields null here.
            if (m_PlayerInfo[player].m_RoleAttribute)
            {
                return m_PlayerInfo[player].m_RoleAttribute;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// 取得一个玩家所在阵营的所有玩家的R役注
    /// </summary>
    public PlayerInfo[] GetPlayerInfosInGroup(int player)
    {
        // The player argument is not consulted; the result holds every player in the roster.
        return GetPlayerInfos();
    }

    /// <summary>
    /// 取得一个玩家所在阵营的所有玩家的R役注
    /// </summary>
    public PlayerInfo[] GetPlayerInfos()
    {
        // Copies the dictionary values into a new array, so a caller can change the array without
        // touching the roster. The order follows dictionary enumeration.
        List<PlayerInfo> temp = new List<PlayerInfo>();

        temp.AddRange(m_PlayerInfo.Values);

        return temp.ToArray();
    }

    /// <summary>
    /// 取得一个玩家所在阵营的所有玩家id
    /// </summary>
    public int[] GetPlayersInGroup(int player)
    {
        return GetPlayers();
    }

    public int[] GetPlayers()
    {
        List<int> temp = new List<int>();
        foreach (PlayerInfo info in m_PlayerInfo.Values)
        {
            // Lists only players whose role object still exists, so roster entries that have not
            // spawned yet are left out.
            if (info.m_RoleAttribute)
            {
                temp.Add(info.objid);
            }
        }

        return temp.ToArray();
    }
    /// <summary>
    /// 取得一个玩家所在阵营的所有玩家的d胁
    /// </summary>
    public RoleAttributeBase[] GetRoleAttributesInGroup(int player)
    {
        return GetRoleAttributes();
    }

    public PlayerInfo GetLocalPlayerInfo()
    {
        // Looks up RoleInfo.SelfObjID, which RPC_SyncPlayerCamp sets when the local role id
        // arrives. Returns null before that point and after the local entry has been removed.
        if (m_PlayerInfo.ContainsKey(RoleInfo.SelfObjID))
        {
            return m_PlayerInfo[RoleInfo.SelfObjID];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the names of the three highest scorers, best first. Example: scores 5, 9 and 2 sort
    /// to 2, 5, 9, which gives [nick of 9, nick of 5, nick of 2]. With only two players the third
    /// slot stays null.
    /// </summary>
    public string[] integralPaiMing()
    {

        string[] pm = new string[3];
        PlayerInfo[] pis = new PlayerInfo[m_PlayerInfo.Count];
        int i = 0;
        foreach (PlayerInfo info in m_PlayerInfo.Values)
        {
            pis[i++] = info;
        }
        SelectSort(pis);
        if (pis.Length > 0)
        {
            pm[0] = pis[pis.Length - 1].m_Nick;
        }
        if (pis.Length > 1)
        {
            pm[1] = pis[pis.Length - 2].m_Nick;
        }
        if (pis.Length > 2)
        {
            pm[2] = pis[pis.Length - 3].m_Nick;
        }
        return pm;
    }

    /// <summary>
    /// In-place selection sort by ascending Score. Each pass finds the lowest remaining score and
    /// swaps it into position i. Because of the swaps, players with equal scores can change their
    /// relative order.
    /// </summary>
    static void SelectSort(PlayerInfo[] arr)
    {
        for (int i = 0; i < arr.Length - 1; i++)
        {
            int min = i;
            for (int j = i + 1; j < arr.Length; j++)
            {
                if (arr[j].Score < arr[min].Score)//这里修改比较条件
                {
                    min = j;
                }
            }
            if (min != i)
            {
                PlayerInfo temp = arr[i];
                arr[i] = arr[min];
                arr[min] = temp;
            }
        }
    }

    /// <summary>
    /// 取得一个玩家所在阵营的所有玩家的d胁
    /// </summary>
    public RoleAttributeBase[] GetRoleAttributes()
    {
        // Uses the same filter as GetPlayers, so roles that were destroyed or have not spawned are
        // skipped.
        List<RoleAttributeBase> temp = new List<RoleAttributeBase>();
        foreach (PlayerInfo info in m_PlayerInfo.Values)
        {
            if (info.m_RoleAttribute)
            {
                temp.Add(info.m_RoleAttribute);
            }
        }

        return temp.ToArray();
    }

    /// <summary>
    /// 设置当前玩家阵营
    /// </summary>
    /// <param name="player"></param>
    /// <param name="camp"></param>
    public void SetPlayerCamp(int player, PlayerCamp.playerCamp camp)
    {
        // Sends RPC_SetPlayerCamp to the given player through this.RPC; the receiving client
        // stores the camp as its own local camp.
        this.RPC("RPC_SetPlayerCamp", player, (int)camp);
    }

    [RPC]
    void RPC_SetPlayerCamp(int camp)
    {
        m_LocalPlayerCamp = (PlayerCamp.playerCamp)camp;
    }


    /// <summary>
    /// 用当前玩家的阵营来判断目标阵营
    /// </summary>
    public bool CheckCamp(PlayerCamp.playerCamp camp)
    {
        // True only for the local player's own camp. CreateSyncPlayerRole shows the enemy flag on
        // every remote role for which this returns false.
        if (m_LocalPlayerCamp == camp)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 得到当前是第N个本地操作玩家
    /// </summary>
    public int GetLocalPlayer()
    {
        return RoleInfo.SelfObjID;
    }

    public void ChangeVocation(int voc)
    {
        // Stores the new vocation and copies it to the local role's targetVocation. In PVE_FB the
        // local player is revived at once. In tower-defence PVE the player is revived only while
        // standing in a protected area, once for each MonsterTargetPosition that reports the role
        // as protected.
        m_LocalVocation = voc;
        PlayerInfo info = GetLocalPlayerInfo(); 
        if (info != null && info.m_RoleAttribute != null)
        {
            info.m_RoleAttribute.targetVocation = voc;
        }

        //PVE保护罩
        if (IsFB())
        {
            ReliveLocalPlayer(RoleInfo.SelfObjID);
        }
        else if (isTD())
        {
            foreach (MonsterTargetPosition pos in MonsterTargetPosition.Instances)
            {
                if (pos.IsInProtected(info.m_RoleAttribute))
                {
                    ReliveLocalPlayer(RoleInfo.SelfObjID);
                }

            }
        }
    }

    public void ReliveLocalPlayer(int reliveId, int vocation, bool promptly)
    {
        // Stand-alone mode bypasses the server and queues a respawn through RPC_SyncPlayerRole at
        // the first start position. It passes skate and automaton as 0 with the stored counters,
        // and promptly is not used on this path. reliveId must be in the roster.
        if (ConfigSingle.stand_alone)//单机版，直接显示起始位置重生
        {
            PlayerInfo info = m_PlayerInfo[reliveId];
            RPC_SyncPlayerRole(info.objid,
                            info.m_Nick,
                            m_StartPosition[0].transform.position,
                            0,
                            vocation,
                            info.KillCount,
                            info.HelpCount,
                            info.SaveCount,
                            info.DeadCount,
                            info.MorphCount,
                            info.killMonsterCount,
                            info.m_PlayerLev,
                            info.m_PlayerExp,
                            info.m_VIPLvl,
                            0);
            return;
        }
        // Outside stand-alone mode, the request goes to the server as RPC_ReliveLocalPlayer.
        ObjectExtend.RPC(this, "RPC_ReliveLocalPlayer", RPCMode.Server, reliveId, vocation, promptly);
    }

    public void ReliveLocalPlayer(int reliveId)
    {
        // Respawns with m_LocalVocation and promptly set to false.
        ReliveLocalPlayer(reliveId, m_LocalVocation, false);
    }

    [RPC]
    void RPC_SyncAllCounts(int playerKiller, int KillCount, int monsterPrefabID)
    {
        // Records the kill for the monster prefab, then overwrites killMonsterCount with the
        // server's total, so the local counter always ends up equal to the value sent. The killer
        // must be in the roster.
        PlayerInfo player = m_PlayerInfo[playerKiller];
        player.AddKillMonsterCount(monsterPrefabID);
        player.killMonsterCount = KillCount;
    }

    /// <summary>
    /// Kill
    /// </summary>
    public void PlayerKilling(int roleKiller, int roleHelper, int roleDead)
    {
        // This method gives the killer no credit; only the helper's and the victim's counters
        // change. Each changes only when its RoleInfo is exactly a PlayerInfo, because a subclass
        // fails the typeof comparison.
        RoleInfo roleK = RoleInfo.GetRoleInfo(roleKiller);
        RoleInfo roleH = RoleInfo.GetRoleInfo(roleHelper);
        RoleInfo roleD = RoleInfo.GetRoleInfo(roleDead);

        PlayerGroup deadGroup = PlayerGroup.GetPlayerGroup(roleD.m_GroupID);
    
        
        // The helper gets an assist unless the killer and the victim are the same role.
        if (roleH != null)//需进一步判断是否为死亡者所在阵营
        {
            if (typeof(PlayerInfo) == roleH.GetType() && roleKiller != roleDead)
            {
                ((PlayerInfo)roleH).AddHelpCount();
            }
        }
        

        // The victim's death is counted unless the helper id equals the victim id.
        if (roleD != null)
        {
            if (typeof(PlayerInfo) == roleD.GetType() && roleHelper != roleDead)
            {
                ((PlayerInfo)roleD).AddDeadCount();
            }
        }


    }

    /// <summary>
    /// Save
    /// </summary>
    public void addSaveCount(int playerSaver)
    {

        // Unknown ids are ignored.
        if (m_PlayerInfo.ContainsKey(playerSaver))
        {
            PlayerInfo info = m_PlayerInfo[playerSaver];
            info.AddSaveCount();
        }
    }

    /// <summary>
    /// Save
    /// </summary>
    public void PlayerSaving(int playerSaver, int playerLived)
    {

        // Only the saver's presence is checked; playerLived is read through the indexer, so it
        // must be in the roster as well. The group told about the save is the saver's group.
        if (m_PlayerInfo.ContainsKey(playerSaver))
        {
            //保存者
            PlayerInfo savePlayer = m_PlayerInfo[playerSaver];
            savePlayer.AddSaveCount();

            //被保存者
            PlayerInfo liveInfo = m_PlayerInfo[playerLived];
            liveInfo.AddBeSaveCount();

            PlayerGroup liveGroup = PlayerGroup.GetPlayerGroup(savePlayer.m_GroupID);
            if (liveGroup != null)
            {
                liveGroup.PlayerSave(savePlayer);
            }
               
        }
    }

    /// <summary>
    /// Morph
    /// </summary>
    public void PlayerMorph(int playerMorph, int playerBeMorph)
    {

        // Both ids must be in the roster, otherwise nothing changes. The victim's morph count
        // always rises. The morpher gets a kill only when it is a different player, and the
        // victim's threat list gains the morpher with weight 1.
        if (m_PlayerInfo.ContainsKey(playerBeMorph) && m_PlayerInfo.ContainsKey(playerMorph))
        {
            //被转形
            PlayerInfo liveInfo = m_PlayerInfo[playerBeMorph];
            //转形
            PlayerInfo morphInfo = m_PlayerInfo[playerMorph];
            //组
            PlayerGroup liveGroup = PlayerGroup.GetPlayerGroup(liveInfo.m_GroupID);
            //计数合法性
            liveInfo.AddMorphCount();
            if (playerMorph != playerBeMorph)
            {
                morphInfo.AddKillCount();
            }
            //仇恨、组记录
            liveInfo.m_RoleAttribute.m_ThreatList.AddThreat(morphInfo.m_RoleAttribute, 1);
            if (liveGroup != null)
            {
                liveGroup.PlayerBeMorph(liveInfo, morphInfo);
            }

        }
    }

    /// <summary>
    /// 结束前排序三项个人荣誉
    /// </summary>
    public void SortPlayerHonor()
    {
        // Gives four honors (save, help, kill, and MVP by score) to whichever player each comparer
        // places first, but only when that player differs from the runner-up on the same counter,
        // so a tie for first gives no honor. Nothing happens with two or fewer players. The method
        // returns as soon as it meets a robot role, so players already visited keep PlayerHonor at
        // 0.
        List<PlayerInfo> pList = new List<PlayerInfo>();
        if (m_PlayerInfo.Count <= 2)
        {
            return;
        }
        foreach (PlayerInfo info in m_PlayerInfo.Values)
        {
            if(info.m_RoleAttribute.IsRobot())
            {
                return;
            }
            if (!pList.Contains(info))
            {
                pList.Add(info);
            }
            info.PlayerHonor = 0;
        }
        PlayerInfo.PlayerInfoSaveComparer PinfoSaveComp = new PlayerInfo.PlayerInfoSaveComparer();
        //按保护排序
        pList.Sort(PinfoSaveComp);
        if (pList[0].SaveCount != pList[1].SaveCount)
        {
            pList[0].SetPlayerHonor(PlayerInfo.playerHornor.PH_SAVE);
        }

        PlayerInfo.PlayerInfoHelpComparer PinfoHelpComp = new PlayerInfo.PlayerInfoHelpComparer();

        pList.Sort(PinfoHelpComp);
        if (pList[0].HelpCount != pList[1].HelpCount)
        {
            pList[0].SetPlayerHonor(PlayerInfo.playerHornor.PH_HELP);
        }

        PlayerInfo.PlayerInfoKillComparer PinfoKillComp = new PlayerInfo.PlayerInfoKillComparer();

        pList.Sort(PinfoKillComp);
        if (pList[0].KillCount != pList[1].KillCount)
        {
            pList[0].SetPlayerHonor(PlayerInfo.playerHornor.PH_KILL);
        }

        PlayerInfo.PlayerInfoScoreComparer PinfoScoreComp = new PlayerInfo.PlayerInfoScoreComparer();

        pList.Sort(PinfoScoreComp);
        if (pList[0].Score != pList[1].Score)
        {
            pList[0].SetPlayerHonor(PlayerInfo.playerHornor.PH_MVP);
        }
    }

    /// <summary>
    /// 取得胜利失败
    /// </summary>
    /// <param name="result">结果</param>
    public void GetCampWINorLose(GameOverState result)
    {
        // GetCampPersonKill runs SortPlayerHonor first, so players who earned a special honor keep
        // it and only players still at honor 0 get a win or lose honor. A draw gives lose to both
        // camps, and any other result changes nothing.
        object[] obj = this.GetCampPersonKill();
        if (obj != null)
        {
            if (obj[0] != null && obj[1] != null)
            {
                List<PlayerInfo> localCampPlayer = obj[0] as List<PlayerInfo>;
                List<PlayerInfo> otherCampPlayer = obj[1] as List<PlayerInfo>;
                switch (result)
                {
                    case GameOverState.GOS_Win:
                        foreach (PlayerInfo player in localCampPlayer)
                        {
                            if (player.PlayerHonor == 0)
                            {
                                player.SetPlayerHonor(PlayerInfo.playerHornor.PH_WIN);
                            }
                        }
                        foreach (PlayerInfo player in otherCampPlayer)
                        {
                            if (player.PlayerHonor == 0)
                            {
                                player.SetPlayerHonor(PlayerInfo.playerHornor.PH_LOSE);
                            }
                        }
                        break;
                    case GameOverState.GOS_Lose:
                        foreach (PlayerInfo player in localCampPlayer)
                        {
                            if (player.PlayerHonor == 0)
                            {
                                player.SetPlayerHonor(PlayerInfo.playerHornor.PH_LOSE);
                            }
                        }
                        foreach (PlayerInfo player in otherCampPlayer)
                        {
                            if (player.PlayerHonor == 0)
                            {
                                player.SetPlayerHonor(PlayerInfo.playerHornor.PH_WIN);
                            }
                        }
                        break;
                    case GameOverState.GOS_Draw:
                        foreach (PlayerInfo player in localCampPlayer)
                        {
                            if (player.PlayerHonor == 0)
                            {
                                player.SetPlayerHonor(PlayerInfo.playerHornor.PH_LOSE);
                            }
                        }
                        foreach (PlayerInfo player in otherCampPlayer)
                        {
                            if (player.PlayerHonor == 0)
                            {
                                player.SetPlayerHonor(PlayerInfo.playerHornor.PH_LOSE);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }


    /// <summary>
    /// 获取同阵营和不同阵营队员击杀数量
    /// </summary>
    public object[] GetCampPersonKill()
    {
        // Only players still online (m_PlayerStatus) are split. Those in m_LocalPlayerCamp go to
        // entry 0, and every other camp, including an unset one, goes to entry 1. Both lists are
        // sorted by the score comparer, and both entries are always present, even when a list is
        // empty.
        object[] objArr = new object[2];
        List<PlayerInfo> localCampPlayer = new List<PlayerInfo>();
        List<PlayerInfo> otherCampPlayer = new List<PlayerInfo>();
        //排序
        SortPlayerHonor();

        foreach (PlayerInfo player in m_PlayerInfo.Values)
        {
            if (player.m_PlayerStatus)
            {
                if (player.m_Camp == m_LocalPlayerCamp)
                {
                    localCampPlayer.Add(player);
                }
                else
                {
                    otherCampPlayer.Add(player);
                }
            }
        }

        PlayerInfo.PlayerInfoScoreComparer pinfoscoreComp = new PlayerInfo.PlayerInfoScoreComparer();

        localCampPlayer.Sort(pinfoscoreComp);
        otherCampPlayer.Sort(pinfoscoreComp);
        objArr[0] = localCampPlayer;
        objArr[1] = otherCampPlayer;

        return objArr;
    }

    /// <summary>
    /// 获取玩家记分（提供外部接口用）
    /// </summary>
    public List<PlayerInfo> GetSortScore()
    {
        // Returns online players only, sorted by the score comparer. An empty result comes back as
        // null rather than an empty list.
        List<PlayerInfo> playerInfolist = new List<PlayerInfo>();

        //得到playerinfo
        foreach (PlayerInfo player in m_PlayerInfo.Values)
        {
            if (player.m_PlayerStatus)
            {
                playerInfolist.Add(player);
            }
        }

        //排序
        PlayerInfo.PlayerInfoScoreComparer pinfoscoreComp = new PlayerInfo.PlayerInfoScoreComparer();

        playerInfolist.Sort(pinfoscoreComp);

        //返回
        if (playerInfolist.Count > 0)
        {
            return playerInfolist;
        }
        else
        {
            return null;
        }

    }


    /// <summary>
    /// Select race for current player.
    /// </summary>
    public void SelectRace(int race)
    {
        // The server RPC is sent only while the local player has no role yet. After spawning, a
        // new choice is kept only in m_LocalVocation for the next relive. A failed send is logged
        // and swallowed, and OnSelectRace fires in every case.
        m_LocalVocation = race;

        //网络处理
        RoleAttributeBase roleAtt = GetRole(RoleInfo.SelfObjID);
        if (null == roleAtt) //未进行转职RPC
        {
            try
            {
                ObjectExtend.RPC(this, "RPC_SelectRace", RPCMode.Server, race);
            }
            catch
            {
                Debug.LogWarning("Send RPC Error! RPC_SelectRace.");
            }
            
        }
        if (OnSelectRace != null)
        {
            OnSelectRace(race);
        }

    }

    /// <summary>
    /// 玩家关闭退出后
    /// </summary>
    public void OnPlayerDisconnected(int player)
    {
        // The order of steps matters. The entry is marked offline and passed to monster spawn 0
        // before it leaves the roster and its camp list. Then the group drops it, every player in
        // the group's disconnect list leaves the RoleInfo list, OnDestroyGroupEvent fires and the
        // whole group is removed. Unknown ids do nothing, and the player's group must exist.
        if (m_PlayerInfo.ContainsKey(player))
        {
            PlayerInfo info = m_PlayerInfo[player];
            //玩家断开后设置状态为离线
            info.m_PlayerStatus = false;
            info.jobDic.Clear();

            PlayerGroup group = PlayerGroup.GetPlayerGroup(info.m_GroupID);
            if (MonsterSpawn.GetInstance(0))
            {
                MonsterSpawn.GetInstance(0).PlayerDisconnected(info);
            }
           

            m_PlayerInfo.Remove(player);

            if (info.m_Camp == PlayerCamp.playerCamp.PC_Red)
            {
                if (m_RedPlayerInfos.Contains(info))
                {
                    m_RedPlayerInfos.Remove(info);
                }
            }
            else if (info.m_Camp == PlayerCamp.playerCamp.PC_Blue)
            {
                if (m_BluePlayerInfos.Contains(info))
                {
                    m_BluePlayerInfos.Remove(info);
                }
            }

            group.OnPlayerDisconnected(info);
            foreach (PlayerInfo info2 in group.m_PlayerDisconnect)
            {
                RoleInfo.DelInRoleList(info2);
            }
            if (OnDestroyGroupEvent != null)
            {
                OnDestroyGroupEvent(group.m_GroupID);
            }
            group.m_PlayerDisconnect.Clear();
            PlayerGroup.RemoveGroup(group.m_GroupID, group);
            group = null;

        }
    }

    /// <summary>
    /// 取消网络连接
    /// </summary>
    public void OnDisconnectedFromServer()
    {
         
        // The local entry is read before it is removed, so its group can still be found
        // afterwards; the group is then removed and the RoleInfo list cleared. If ExitGameToHall
        // has already removed the local entry, localPlayer is null and only the two flags change.
        isDisconnect = true;
        m_RobortStartFight = false;

        //移除本地玩家
        PlayerInfo localPlayer = GetLocalPlayerInfo();
        if (m_PlayerInfo.ContainsKey(RoleInfo.SelfObjID))
        {
            m_PlayerInfo.Remove(RoleInfo.SelfObjID);
        }


        if (localPlayer != null)
        {
            RoleInfo.Clear();
            PlayerGroup group = PlayerGroup.GetPlayerGroup(localPlayer.m_GroupID);
            if (group != null)
            {
                PlayerGroup.RemoveGroup(group.m_GroupID, group);
            }
        }
    }

    /// <summary>
    /// 通过队伍获取总数
    /// </summary>
    public int SumTeamCount(List<PlayerInfo> pList, int sumType)
    {
        // sumType chooses the counter: 1 kills, 2 helps, 3 saves, 4 deaths, 5 times saved, 6
        // monster kills. Any other value adds nothing, so the sum is 0. Example: kills of 3 and 4
        // with sumType 1 give 7.
        int sum = 0;
        foreach (PlayerInfo p in pList)
        {
            switch (sumType)
            {
                case 1:
                    sum += p.KillCount;
                    break;
                case 2:
                    sum += p.HelpCount;
                    break;
                case 3:
                    sum += p.SaveCount;
                    break;
                case 4:
                    sum += p.DeadCount;
                    break;
                case 5:
                    sum += p.BeSaveCount;
                    break;
                case 6:
                    sum += p.killMonsterCount;
                    break;
            }
        }
        return sum;
    }

    /// <summary>
    /// Exit game to hall.
    /// </summary>
    public void ExitGameToHall(bool setScreen, bool isFight)
    {
        // Works through the static Instance. The local player and its group are dropped first,
        // then the server-connection state is reset, and DoDestroy then records isFight and tears
        // the scene down.
        Instance.OnPlayerDisconnected(RoleInfo.SelfObjID);

        Instance.OnDisconnectedFromServer();
        DoDestroy(isFight);

    }

    /// <summary>
    /// 延迟销毁
    /// </summary>
    private void DoDestroy(bool isFight)
    {
        // Stores isFight in the private user data before ScenesDestoryControl.DestoryNow(true) is
        // called.
        UserDataHelper.GetPrivateUserData().isFight = isFight;
        ScenesDestoryControl.DestoryNow(true);
    }

    public void pvpGameOver(PlayerGroup pGroup)
    {
    }

    [RPC]
    void RPC_CloseConnection()
    {
        // Exit started by the server: robot fighting stops, then the same path as a voluntary exit
        // runs with isFight set to false.
        m_RobortStartFight = false;
        this.ExitGameToHall(true, false);
    }

    void Update()
    {
        // While the local role is dead, Space advances m_TeamPlayerId for each group whose
        // GameMode is 2 and passes the new value to UpdateChangeCamara. Nothing happens while the
        // role is alive or before a role exists.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            foreach (PlayerGroup group in PlayerGroup.GroupList().Values)
            {
                PlayerInfo localPlayer = instance.GetLocalPlayerInfo();
                if (group.GameMode == 2 && localPlayer != null && localPlayer.m_RoleAttribute != null && localPlayer.m_RoleAttribute.m_LifeState == LifeState.LS_Dead)
                {
                    group.m_TeamPlayerId++;
                    group.UpdateChangeCamara(group.m_TeamPlayerId);
                }
            }
        }
    }

    public void StartBattle()
    {
        // Requires a local player and MonsterSpawn.isCanSpawn for this group. In stand-alone mode
        // spawning starts locally, and RPC_SyncFightState receives a ready count equal to the
        // total, which raises OnStartSpawnMonster and resets m_GTimes.
        PlayerInfo localPlayer = GetLocalPlayerInfo();
        if (localPlayer != null && MonsterSpawn.isCanSpawn(m_GroupID))
        {
            if (ConfigSingle.stand_alone)
            {
                MonsterSpawn.cltStartSpawnMonster();
                RPC_SyncFightState(1234, 1, 1);
            }
            else if (m_GKeyDown && Netbase.IsConnected() && MonsterSpawn.IsAllMonsterLoadOk() && m_GTimes <= 0)
            {
                m_GTimes++;
                ObjectExtend.RPC(this, "RPC_StartSpawnMonster", RPCMode.Server, Instance.GetLocalPlayer());
            }
        }
    }

    void SpawnButtonDown()
    {
        // Sets the one-shot flag and switches the local role's trap shortcuts; the local player
        // and its role must exist.
        IsSpawnButtonDown = true;
        GetLocalPlayerInfo().m_RoleAttribute.m_TrapControl.OnChangeShortCut(true);
    }

    bool GetSpawnInput()
    {
        // Returns true once per press, because reading the flag clears it.
        if (IsSpawnButtonDown)
        {
            IsSpawnButtonDown = false;
            return true;
        }
        return false;
    }

    public void ChangeCamara(RoleInfo role)
    {
        // Points the main camera at the role's LookAt child and uses the role's own transform for
        // the alpha test. rotationDamping is 5 here, against 1000 when the local role spawns.
        GameObject go = role.m_RoleAttribute.gameObject;
        Transform lookAt = go.GetComponent<GameObjectQuote>().LookAt.gameObject.transform;
        CameraCon cameraControl = Camera.main.GetComponent<CameraCon>();
        cameraControl.AlphaTestTarget = go.transform;
        cameraControl.CameraTarget = lookAt;
        cameraControl.rotationDamping = 5;
    }


    [RPC]
    void RPC_GameOver(int result, int exp, int money, float expPer, int levUpExp,string cj)
    {
        // conDisconnect is set first. Exp and money are stored on the local player before
        // OnGameOver subscribers run, so the subscribers can read the new values.
        ScenesDestoryControl.conDisconnect = true;

        //分等级pvp战功活动有这个需求！
        GetPVPOverData(exp, money); 

        m_RobortStartFight = false;

        if (OnGameOver != null)
        {
            OnGameOver(result, exp, money, expPer, levUpExp,cj);
        }

        DelAllUserRole();

        RoomInfoData pvpRoomInfo = RoomTeamHelper.GetRoomInfoData();
        string style = pvpRoomInfo.isSingleAI ? GameTip.GetTip("FIGHT_AI") : GameTip.GetTip("FIGHT_ROOM");
        string kill = pvpRoomInfo.pvpWinCondition + GameTip.GetTip("MIN");
        MapInfo mapInfo = MapInfoHelper.GetMapInfo(pvpRoomInfo.pvpPveFb, pvpRoomInfo.mapId);
        string mapName = mapInfo.name;
        // Result 0 is logged as a completed battle and any other value as failed, with mode, style
        // and map name taken from the room data.
        if (result == 0)
        {
            LogData.LogBattleCompleted(pvpRoomInfo.pvpPveFb.ToString(),style, kill, mapName, "");
        }
        else
        {
            LogData.LogBattleFailed(pvpRoomInfo.pvpPveFb.ToString(),style, kill, mapName, "", "");
        }

    }

    private void DelAllUserRole()
    {
    }


    [RPC]
    void RPC_SyncGuardHp(int hpCur, int guardHP)
    {
        // Updates the watchmen HP, the PVE defence bar and every scene crystal. The bar's crystal
        // progress argument is always 0. When crystals are present the local player must exist,
        // because its camp is passed to each crystal.
        if (warGUIcentre.Instance)
        {
            warGUIcentre.Instance.SetWatchmenHp(hpCur, guardHP);
        }
        else
        {
            Debug.LogWarning("There is no warGUIcentre.Instance !");
        }

        float crystalProgress = 0f;
        if (warGUIPveTc.Instance)
        {
            warGUIPveTc.Instance.m_defendSchedule.SetGuardHPProgress(hpCur, (int)crystalProgress, guardHP);
        }

        if (campCrystals == null)
        {
            Debug.LogWarning("there is no CampCrystalAttribute Object in the scene.");
            return;
        }

        foreach (CampCrystalAttribute crystal in campCrystals)
        {
            crystal.InitPVEAttribute(51, (int)GetLocalPlayerInfo().m_Camp, hpCur, guardHP);
        }

    }

    /// <summary>
    /// 从服务器获得难度系数。
    /// </summary>
    public void GetDifficultyMode(int mode)
    {
        // Casts the raw server value to PVE_DIFFICULTY_MODE without checking its range, then
        // raises the event.
        if (OnGetDifficultyMode != null)
        {
            OnGetDifficultyMode((GameValueDefine.PVE_DIFFICULTY_MODE)mode);
        }
    }

    public void GetPVPOverData(int exp,int money)
    {
        // Overwrites the local player's money and exp rather than adding to them; the local player
        // must exist.
        GetLocalPlayerInfo().Money = money; 
        GetLocalPlayerInfo().Exp = exp;
    }

    public void OnExit()
    {
        // Any failure while clearing isFight or sending RPC_SyncSendExit is swallowed, so the
        // scene is destroyed even without a connection.
        try
        {
            UserDataHelper.GetPrivateUserData().isFight = false;
            this.RPC("RPC_SyncSendExit", RPCMode.Server, RoleInfo.SelfObjID);
        }
        catch
        {

        }
        
        ScenesDestoryControl.DestoryNow(true);
    }

    void OnDestroy()
    {
        // Cancels every pending Invoke on this component, such as CheckClock, StartFight and
        // WaitScene, so none of them fires after teardown. Then it destroys every object in
        // m_NetObject.
        CancelInvoke();
        foreach (GameObject prefab in m_NetObject)
        {
            Destroy(prefab);
        }
    }

    [RPC]
    void RPC_SyncExitRoom(int exitPlayer)
    {
        // Posts a system chat line in which the +b placeholder is replaced by the leaver's
        // nickname; the id must still be in the roster.
        warGUITalkPanel.Instance.UpdateInf(warGUITalkPanel.warGUItalker.Talker_System, "[CHAT_SYSTEM]" + "+b离开房间".Replace("+b", m_PlayerInfo[exitPlayer].m_Nick));
    }


    [RPC]
    void RPC_SyncMonster(int playerRoleID, int point, int roleID, int objid, int team, int camp, string monsterPrefabName, int difficultyMode, Vector3 pos, float rotate, int ai, int pathId)
    {
        // Monsters for unknown spawn points are dropped. For a known point the monster is synced
        // and spawning started.
        if (MonsterSpawn.Instances.ContainsKey(point))
        {
            MonsterSpawn.Instances[point].SyncMonster(playerRoleID, roleID, objid, team, camp, monsterPrefabName, difficultyMode,
                              pos, ai,pathId);
            MonsterSpawn.Instances[point].StartSpawn();
        }
    }

    /// <summary>
    /// monster cross target
    /// </summary>
    /// <param name="roleID"></param>
    [RPC]
    void RPC_OnDoMonsterCross(int roleID)
    {
        // Unknown roles are ignored. A monster that reaches its target runs OnCorssTargetPosition;
        // any other role, or one whose attribute is gone, is removed from the RoleInfo list
        // instead.
        RoleInfo role = RoleInfo.GetRoleInfo(roleID);
        if (role == null)
        {
            return;
        }
        MonsterAttribute monster = null;
        if (role.m_RoleAttribute != null && role.m_RoleAttribute is MonsterAttribute)
        {
            monster = role.m_RoleAttribute as MonsterAttribute;
        }
        if (monster)
        {
            monster.OnCorssTargetPosition();
        }
        else
        {
            RoleInfo.DelInRoleList(role);
        }
    }


    /// <summary>
    /// 当有人玩家走近后,如果人数到了就开始刷怪
    /// </summary>
    [RPC]
    void RPC_SyncFightState(int readyroleid, int ready, int total)
    {
        // The counts come from the server. Once everyone is ready, m_GTimes reopens for new
        // requests and OnStartSpawnMonster fires. MonsterSpawn is told in every case, partial
        // readiness included.
        if (ready == total)
        {
            m_GTimes = 0;
            if (OnStartSpawnMonster != null)
            {
                OnStartSpawnMonster();
            }
        }
        MonsterSpawn.syncFightState(readyroleid, ready, total);
    }

    /// <summary>
    /// 发送通知下一波吧。
    /// </summary>
    public void NoticeSpawnNextWave(int nextWaveTime, int waveNum, int difficultyMode)
    {
        // Calls the RPC handler directly on this client instead of sending it over the network.
        this.RPC_NoticeSpawnNextWave(nextWaveTime, waveNum, difficultyMode);
    }
    [RPC]
    void RPC_NoticeSpawnNextWave(int nextWaveTime, int waveNum, int difficultyMode)
    {
        // Subscribers receive the current mode, m_GTimes reopens for a new start request, and
        // MonsterSpawn receives the wave with 0 as its second argument.
        if (OnNoticeSpawnNextWave != null)
        {
            OnNoticeSpawnNextWave(Netbase.Singleton.m_IsPvPMode, nextWaveTime, waveNum, difficultyMode);
        }
        m_GTimes = 0;
        MonsterSpawn.NoticeSpawnNextWave(nextWaveTime, 0, waveNum, difficultyMode);
    }

    [RPC]
    void RPC_SyncReplayGameClt(int guardHP, int allHP)
    {
       // Resets a PVE round for a replay. Spawn 0 gets the guard HP, a pending CheckChoice is
       // cancelled, the race selection temp object is cleared, the start GUI is shown again and
       // the PVE over panel hidden. MonsterSpawn point 0 and each of these GUI singletons must
       // exist.
       MonsterSpawn.Instances[0].SyncReplayGameClt(guardHP, allHP );
       this.CancelInvoke("CheckChoice");
       warGUIraceSelect.Instance._tempobj = null;
       warGUIcentre.Instance.GUIStartSwicth = true;
       if (warGUIcentre.Instance.GUIStartSwicth)
       {
           warGUIcentre.Instance.GUIStart();
       }
       PlayerInfo localPlayer = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();

       float crystalprogress = 0f;
       warGUIPveTc.Instance.m_defendSchedule.SetGuardHPProgress(guardHP, (int)crystalprogress, allHP);

       warGUI.showGameObj(warGUIPveOverPanel.Instance.gameObject,false);
          
    }

    [RPC]
    void RPC_SyncSendMessage(int type, int groupId, int roleId)
    {
        // Relays the message type to every group member except roleId, one addressed RPC per
        // member; the group must exist.
        PlayerGroup group = PlayerGroup.GetPlayerGroup(groupId);
        PlayerInfo[] players = group.GetPlayerInfos();
        foreach (PlayerInfo info in players)
        {
            //发送
            if (info.objid != roleId)
            {
                //死亡者接受消息
                ObjectExtend.RPC(this, "RPC_SyncPlayerMessage", info.objid, type);
            }
        }

    }


    /// <summary>
    /// 一关完成时，通知调用对象。
    /// </summary>
    /// <param name="_chickenHP"></param>
    /// <param name="crystalValue"></param>
    /// <param name="_killMonsters"></param>
    public void SendGameOver(int _chickenHP, int crystalValue, string _killMonsters)
    {
        // Forwards the round result as RPC_PVEGameOver through this.RPC.
        this.RPC("RPC_PVEGameOver", _chickenHP, crystalValue, _killMonsters);
    }

    [RPC]
    void RPC_SyncPveResult(int winOrLose, int exp, int money, int teamKill, int killCount, int deadCount, int morphCount, int helpCount, int guardHp, float expPer, int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode, string cj)
    {
        // Subscribers receive 0 for VIP exp and VIP money. The result is logged as tower-defence
        // PVE (0 completed, anything else failed), and then ShowGameOverUI starts.
        ScenesDestoryControl.conDisconnect = true;

        if (OnPveGameOver != null)
        {
            OnPveGameOver(winOrLose, exp, money, teamKill, killCount, deadCount, morphCount, helpCount, guardHp, expPer, levUpExp, monsterCounts, mapStar, mapId, gameMode,0,0,cj);
        }
        string style = "塔防";
        MapInfo mapInfo = MapInfoHelper.GetMapInfo(GameValueDefine.PVP_PVE.PVE, mapId);
        string mapName = mapInfo.name;

        if (winOrLose == 0)
        {
            LogData.LogBattleCompleted(GameValueDefine.PVP_PVE.PVE.ToString(),style, string.Empty, mapName, "");
        }
        else
        {
            LogData.LogBattleFailed(GameValueDefine.PVP_PVE.PVE.ToString(),style, string.Empty, mapName, "", "");
        }

        StartCoroutine(ShowGameOverUI(winOrLose, exp, money, teamKill, killCount, deadCount, morphCount, helpCount, guardHp, expPer, levUpExp, monsterCounts, mapStar, mapId, gameMode));
    }

    public IEnumerator ShowGameOverUI(int winOrLose, int exp, int money, int teamKill, int killCount, int deadCount, int morphCount, int helpCount, int guardHp, 
        float expPer, int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode  )
    {
        // Waits 15 seconds, then ends.
        yield return new WaitForSeconds(15);
    }

    public void SyncGroupInfo(int player, float gameRoundEndCurCount, int redKilled, int blueKilled, float redScore, float blueScore)
    {
        //for sync group info.
        try
        {
            // Sends the round timer, kills and scores to one player; a failed send is only logged.
            this.RPC("RPC_SyncGroupInfo", player, gameRoundEndCurCount, redKilled, blueKilled, redScore, blueScore);
        }
        catch
        {
            Debug.LogWarning("There was no player fo RPC_SyncGroupInfo!");
        }
    }

    [RPC]
    void RPC_SyncGroupInfo(float gameRoundEndCurCount, int redKilled, int blueKilled, float redScore, float blueScore)
    {
        // The values are applied to this client's group, and only when the local player is in the
        // roster.
        PlayerGroup group = PlayerGroup.GetPlayerGroup(m_GroupID);
        if (m_PlayerInfo.ContainsKey(RoleInfo.SelfObjID))
        {
            PlayerInfo info = m_PlayerInfo[RoleInfo.SelfObjID];
            if (group != null)
            {
                group.SetGroupInfo(info, gameRoundEndCurCount, redKilled, blueKilled, redScore, blueScore);
            }
        }
    }

    /// <summary>
    /// Client player send login with cltPlayerInfo on camp
    /// </summary>
    public void Temp_SyncPlayerCamp(long roleID, int objid, int camp, string equips, bool isRoomer,
        string magicStuff, string trapListStr, string skillList, int pvporpve, int gameMode, int winMode, int winCondition, float leftTime)
    {
        // Local login path. Start runs again, a roleID of 1 is taken as the local role, and the
        // RPC handler is called directly; skillList moves to last place in its argument order. The
        // guard HP is then set to full, and the group exists by then because RPC_SyncPlayerCamp
        // creates it.
        Start();
        if (roleID == 1)
        {
            RoleInfo.SelfRoleID = roleID;
            RoleInfo.SelfObjID = objid;
        }
        RPC_SyncPlayerCamp(roleID, objid, camp, equips, isRoomer,
        magicStuff, trapListStr, pvporpve, gameMode, winMode, winCondition, leftTime, skillList);
        int guardHP = PlayerGroup.GetPlayerGroup(m_GroupID).m_GuardHP;
        RPC_SyncGuardHp(guardHP, guardHP);

    }
    [RPC]
    void RPC_SyncPlayerCamp(long roleID, int objid, int camp, string equips, bool isRoomer,
        string magicStuff, string trapListStr, 
        int pvporpve, int gameMode, int winMode, int winCondition, float leftTime,string skillList)
    {
        PlayerInfo playerInfo = null;
        // First sight of this objid. Role id 0 marks a robot, whose id joins the sorted robot
        // list. Any other role id is a human: it becomes SelfObjID when it matches the local role,
        // and its id joins the sorted human list. Camp 1 also adds the entry to the red list and
        // camp 2 to the blue list.
        if (false == m_PlayerInfo.ContainsKey(objid))
        {
            playerInfo = new PlayerInfo();
            playerInfo.m_RoleID = roleID;
            if (roleID == 0)
            {
                playerInfo.IsRobot = true;
                m_AutoObjId.Add(objid);
                m_AutoObjId.Sort();
            }
            else
            {
                
                if (RoleInfo.SelfRoleID == roleID)
                {
                    RoleInfo.SelfObjID = objid;
                }
                m_PlayerObjId.Add(objid);
                m_PlayerObjId.Sort();
            }
            playerInfo.objid = objid;
            RoleInfo.Add2RoleList(playerInfo);//用objectId区分角色是机器人还是userRole
            m_PlayerInfo.Add(objid, playerInfo);
            if (camp == 1)
            {
                m_RedPlayerInfos.Add(playerInfo);
            }
            else if (camp == 2)
            {
                m_BluePlayerInfos.Add(playerInfo);
            }


        }
        else
        {

            playerInfo = m_PlayerInfo[objid];
        }
        // Robot AI shares depend on both sorted lists, so they are redealt after every login call,
        // repeated calls included.
        SetLocaleAutomaton();

        AvatorItemHelper.GetAvatorEquipOtherFormat(equips, playerInfo.equips);
        // Empty strings leave the props and skills as they were, while the trap list is replaced
        // on every call.
        if (magicStuff.Length > 0)
        {
            playerInfo.GetPropList(magicStuff);
        }
        //玩家创角同步道具列表
        playerInfo.SetTrapItemList(trapListStr);
        if (skillList.Length > 0)
        {
            playerInfo.selectSkill = skillList;
        }

        // These fields are rewritten on every call, so a repeated login for the same objid changes
        // camp, group and roomer state. The red and blue lists, however, are filled only on the
        // first call.
        playerInfo.m_RoleID = roleID;
        playerInfo.objid = objid;
        playerInfo.m_Camp = (PlayerCamp.playerCamp)camp;
        playerInfo.m_GroupID = m_GroupID;
        playerInfo.IsRoomer = isRoomer;


        if (roleID == RoleInfo.SelfRoleID)
        {
            RoleInfo.SelfObjID = objid;
            m_LocalPlayerCamp = (PlayerCamp.playerCamp)camp;
        }


        // The first login creates the group lazily, with this component's start positions and that
        // login's match settings. Later logins reuse the group, so their settings do not reach it.
        PlayerGroup group = PlayerGroup.GetPlayerGroup(m_GroupID);
        if (group == null)
        {
            group = new PlayerGroup(this, m_GroupID, m_StartPosition, pvporpve, gameMode, winMode, winCondition, leftTime);
            PlayerGroup.AddGroup(m_GroupID, group);
        }
        group.CltPlayerLogin(playerInfo);



        // The login-complete event fires for the local human and for robots that this client
        // drives.
        if (roleID == RoleInfo.SelfRoleID || m_PlayerInfo[objid].IsLocalRobot)
        {

            if (OnNetWorkLoginGroupOk != null)
            {
                OnNetWorkLoginGroupOk();
            }
        }
    }

    public void SyncPlayerNetObject(PlayerInfo player, string objName, NetworkViewID id)
    {
        //for sync team respawn object .
        try
        {
            // Sends to one player through this.RPC; a failure is only logged.
            this.RPC("RPC_SyncPlayerNetObject", player.objid, objName, id);
        }
        catch
        {
            Debug.LogWarning("There was no player for SyncPlayerNetObject!");
        }

    }

    [RPC]
    void RPC_SyncPlayerNetObject(string objName, NetworkViewID id)
    {
        //remote for sync team respawn object .
        PlayerGroup group = PlayerGroup.GetPlayerGroup(m_GroupID);
        if (group != null)
        {
            group.OnSyncNetObject(objName, id);
        }


    }

    [RPC]
    void RPC_SyncFightTime(float leftTime)
    {
        // Only PvP matches with the war GUI present show this timer.
        if (isPvP() && warGUIcentre.Instance)
        {
            warGUIcentre.Instance.SetGameTimeSpan(leftTime);
        }
    }

    [RPC]
    void RPC_SyncPlayerRoleTest()
    {
    }

    public void Temp_SyncPlayerRole(int roleid,
                                    string nickName,
                                    Vector3 spawnPos,
                                    Quaternion quaternion,
                                    int skate,
                                    int vocation,
                                    int killCount,
                                    int helpCount,
                                    int saveCount,
                                    int deadCount,
                                    int morphCount,
                                    int killMonsterCount,
                                    int lev,
                                    int exp,
                                    int vipLevel,
                                    int automaton)
    {
        // The fight flag is raised before spawning, so a locally driven robot starts with its AI
        // on; the cursor is locked afterwards.
        m_RobortStartFight = true;
        RPC_SyncPlayerRoleWithQuaternion(roleid,
                nickName,
                spawnPos,
                quaternion,
                skate,
                vocation,
                killCount,
                helpCount,
                saveCount,
                deadCount,
                morphCount,
                killMonsterCount,
                lev,
                exp,
                vipLevel,
                automaton);
        Screen.lockCursor = true;
    }

    /// <summary>
    /// Queued copy of one RPC_SyncPlayerRole call. It carries no rotation, because
    /// CreateSyncPlayerRole takes the facing from the camp start position.
    /// </summary>
    struct SyncPlayerRoleInfo
    {
        public int roleid;
        public string nickName;
        public Vector3 spawnPos;
        public int skate;
        public int vocation;
        public int killCount;
        public int helpCount;
        public int saveCount;
        public int deadCount;
        public int morphCount;
        public int killMonsterCount;
        public int lev;
        public int exp;
        public int vipLevel;
        public int automaton;
    }

    [RPC]
    void RPC_SyncPlayerRoleWithQuaternion(int roleid,
                                    string nickName,
                                    Vector3 spawnPos,
                                    Quaternion quaternion,
                                    int skate,
                                    int vocation,
                                    int killCount,
                                    int helpCount,
                                    int saveCount,
                                    int deadCount,
                                    int morphCount,
                                    int killMonsterCount,
                                    int lev,
                                    int exp,
                                    int vipLevel,
                                    int automaton)
    {
        // roleid must be in the roster. The spawn transform defaults to this component's own
        // object and is replaced by a start position of the player's camp when the group has one.
        // Errors while finding it are logged, not thrown.
        PlayerInfo playerInfo = m_PlayerInfo[roleid];
        PlayerGroup group = PlayerGroup.GetPlayerGroup(playerInfo.m_GroupID);
        Transform ts = gameObject.transform;
        try
        {
            if (group != null)
            {
                if (group.m_Camps.ContainsKey(playerInfo.m_Camp))
                {
                    StartPosition posP = group.m_Camps[playerInfo.m_Camp].GetAStartPosition();
                    if (posP)
                    {
                        ts = posP.transform;
                    }
                }
            }
        }
        catch
        {
            Debug.LogError("There was no camp born transform." + playerInfo.m_Camp);
        }

        GameObject go = null;
        // With a live role and an unchanged vocation, the existing character is revived at
        // spawnPos instead of being rebuilt. A new vocation or a missing role falls through to
        // destroying any old object and instantiating the vocation's prefab.
        if (null != GetRole(roleid) && vocation == playerInfo.m_OldVocation)
        {
            //根据玩家复活信息，调整复活位置
            go = playerInfo.m_RoleAttribute.gameObject;

            playerInfo.m_RoleAttribute.OnRelive(spawnPos, m_PlayerInfo[roleid].m_PlayerLev);

            playerInfo.m_RoleAttribute.transform.rotation = quaternion;
            // Material colour: outside PvP the room owner shows red and everyone else blue; in PvP
            // each role shows its own camp.
            if (!isPvP())
            {
                if (playerInfo.IsRoomer)
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Red, SendMessageOptions.DontRequireReceiver);
                }
                else
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Blue, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                go.BroadcastMessage("SetMaterial", playerInfo.m_Camp, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (roleid == GetLocalPlayer())
            {
                // The local camera looks at the start position until the new character exists.
                // reserve_id is set on the old role before its object is destroyed.
                Camera.main.GetComponent<CameraCon>().CameraTarget = ts.transform;
            }
            if (playerInfo.m_RoleAttribute != null)
            {
                playerInfo.m_RoleAttribute.reserve_id = true;
                GameObject.DestroyObject(playerInfo.m_RoleAttribute.gameObject);
            }

            // The prefab is loaded from Resources at characters/ plus the hero's prefabName.
            GameObject original = Resources.Load("characters/" + HeroAttrHelper.GetHeroAttr(vocation).prefabName) as GameObject;

            go = Instantiate(original, spawnPos, quaternion) as GameObject;

            PlayerInfo tempPlayerInfo = instance.m_PlayerInfo[roleid];
            bool robotState = false;
            // Robots always get navigation, but AI, AutoFighting and the MidTrans child stay off
            // unless this client drives the robot and the fight has already started.
            if (tempPlayerInfo.IsRobot)
            {
                go.GetComponent<NavMeshAgent>().enabled = true;
            }
            if (tempPlayerInfo.IsLocalRobot && m_RobortStartFight)
            {
                robotState = true;
            }
            go.GetComponent<AIOfCharacter>().enabled = robotState;
            go.GetComponent<AutoFighting>().enabled = robotState;
            go.transform.FindChild("MidTrans").gameObject.SetActive(robotState);
            // automaton is one-based here: 1 sets mode 0 and 2 sets mode 1. A value of 0 or less
            // keeps the prefab's default mode.
            if (automaton > 0)
            {
                go.GetComponent<AutoFighting>().SetMode(automaton - 1);
                go.GetComponent<AIOfCharacter>().SetMode(automaton - 1);
            }
            if (warGUITalkPanel.Instance)
            {
                warGUITalkPanel.Instance.UpdateInf(warGUITalkPanel.warGUItalker.Talker_System, "[CHAT_SYSTEM]" + "+b进入房间".Replace("+b", nickName));
            }
            CharacterEquipments equipment = go.GetComponent<CharacterEquipments>();
            if (null != equipment)
            {
                if (!isPvP())
                {
                    if (playerInfo.IsRoomer)
                    {
                        equipment.SetShowCamp(PlayerCamp.playerCamp.PC_Red);
                    }
                    else
                    {
                        equipment.SetShowCamp(PlayerCamp.playerCamp.PC_Blue);
                    }
                }
                else
                {
                    equipment.m_Camp = playerInfo.m_Camp;
                }

                // If the player has an equipment set for this vocation it is applied; otherwise
                // the component is initialised with null sets.
                if (playerInfo.equips.ContainsKey((StaticData.RoleAct)vocation))
                {
                    equipment.InitCharacterEquientComponent( (StaticData.RoleAct)vocation, playerInfo.equips[(StaticData.RoleAct)vocation], null);
                }
                else
                {
                    equipment.InitCharacterEquientComponent((StaticData.RoleAct)vocation, null, null);
                }
                if (roleid == GetLocalPlayer())
                {
                    equipment.SetMaterialState(StaticData.MaterialControlState.MS_NormalSelf);
                }
            }

            if (!isPvP())
            {
                if (playerInfo.IsRoomer)
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Red, SendMessageOptions.DontRequireReceiver);
                }
                else
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Blue, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                go.BroadcastMessage("SetMaterial", playerInfo.m_Camp, SendMessageOptions.DontRequireReceiver);
            }
        }

        ObjectExtend.RegObject(go, playerInfo.objid);
        // A robot keeps its stored nickname, and the nickName argument is ignored. A stored name
        // that is null or the literal nick is replaced with a random name.
        if (playerInfo.IsRobot)
        {
            if (playerInfo.m_Nick == null || playerInfo.m_Nick.Equals("nick"))
            {
                nickName = RandomNick.GetARandomNick(RoleInfo.randomID);
            }
            else
            {
                nickName = playerInfo.m_Nick;
            }
        }

        playerInfo.m_Nick = nickName;
        playerInfo.m_RoleAttribute = go.GetComponent<RoleAttribute>();
        // On both the revive and the rebuild path, the counters, level, exp and VIP level are
        // overwritten with the values that were sent.
        playerInfo.KillCount = killCount;
        playerInfo.HelpCount = helpCount;
        playerInfo.SaveCount = saveCount;
        playerInfo.DeadCount = deadCount;
        playerInfo.MorphCount = morphCount;
        playerInfo.m_OldVocation = vocation;
        playerInfo.m_NewVocation = vocation;
        playerInfo.m_PlayerLev = lev;
        playerInfo.m_PlayerExp = exp;
        playerInfo.m_VIPLvl = vipLevel;
        playerInfo.Skate = skate;
        playerInfo.m_PlayerStatus = true;

        playerInfo.m_RoleAttribute.SetNetWorkPlayer(playerInfo);
        playerInfo.m_RoleAttribute.InitRoleAttribute(lev, vocation);
        //创建时获得职业技能
        playerInfo.m_RoleAttribute.InitRoleSkillList(vocation);
        //因为重生后，技能列表丢失
        if (roleid == GetLocalPlayer() && !playerInfo.IsRobot)
        {
            // Only the local human gets input, cooldowns, skill control and the follow camera,
            // with the camera limits taken from PlayerInPut; robots and remote players keep these
            // off.
            go.GetComponent<CDTimer>().enabled = true;
            go.GetComponent<PlayerInPut>().enabled = true;
            CharacterOperateDriving operates = go.GetComponent<CharacterOperateDriving>();
            operates.m_GetInput = true;
            operates.SetInputCallBack();
            if (playerInfo.Skate == 1)//enabler skate
            {
                operates.OnSkate();
            }


            go.GetComponent<RoleSkillControl>().enabled = true;

            Transform lookAt = go.GetComponent<GameObjectQuote>().LookAt.gameObject.transform;

            PlayerInPut playerInput = go.GetComponent<PlayerInPut>();

            CameraCon cameraControl = Camera.main.GetComponent<CameraCon>();
            cameraControl.AlphaTestTarget = go.transform;
            cameraControl.CameraTarget = lookAt;
            cameraControl.rotationDamping = 1000;
            cameraControl.Setcamera(playerInput.CamerDis_Now, playerInput.CamerDis_Min, playerInput.CamerDis_Max, playerInput.CamerfieldOfView);
            operates.SetYMinAndMax(cameraControl.minimumY, cameraControl.maximumY);

            if (warGUIcentre.Instance)
            {
                warGUIcentre.Instance.OnRoleRelive();
                // ANGER mode gets its own HUD setup. Other modes build the skill bar from the
                // hero's default skills and the trap list.
                if (GetGameMode() == GameValueDefine.PVP_MODE.ANGER)
                {
                    warGUIcentre.Instance.roleBornAngerMode(playerInfo.m_NewVocation, go);     //角色诞生后进入Angar模式
                }
                else
                {
                    HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr(playerInfo.m_NewVocation);
                    warGUIcentre.Instance.roleBornAI(playerInfo.m_NewVocation, go,playerInfo.m_TrapItemList,heroAttr.GetRoleSkills());
                }
            }
        }
        else
        {
            // On roles whose AI is off, the LookAt child is hidden.
            if (!go.GetComponent<AIOfCharacter>().enabled)
            {
                go.GetComponent<GameObjectQuote>().LookAt.SetActive(false);
            }
            
        }

        go.GetComponent<CharacterOperateDriving>().SetCharacterTargetQuaternion(quaternion);



        // Every spawned character, local or remote, is added to the team panel and to the mini-map
        // as a player mark.
        if (warGUIcentre.Instance && warGUIcentre.Instance)
        {
              warGUIcentre.Instance.AddTeamInforMoble(go);
              warGUIcentre.Instance.AddObject(go, warGUIcentre.MapMark.Player);
        }
    }


    List<SyncPlayerRoleInfo> syncPlayers = new List<SyncPlayerRoleInfo>();
    IEnumerator CreatePlayerRole()
    {
        // Takes queue entries from the front, one character per 0.01-second wait, so a burst of
        // spawn RPCs is spread over several frames.
        if (!creating)
        {
            creating = true;
            yield return new WaitForSeconds(0.01f);
            while (syncPlayers.Count > 0)
            {
                SyncPlayerRoleInfo sInfo = syncPlayers[0];
                lock (syncPlayers)
                {
                    syncPlayers.RemoveAt(0);
                }
                CreateSyncPlayerRole(sInfo);
                yield return new WaitForSeconds(0.01f);
            }
        }
        creating = false;
    }
    void CreateSyncPlayerRole(SyncPlayerRoleInfo playerInfo)
    {

        // Follows the same steps as RPC_SyncPlayerRoleWithQuaternion, except that the facing comes
        // from the start position and the loading bar is updated. A random robot name is also sent
        // to the loading screen, death and game-over handlers are hooked, and remote enemies get a
        // flag.
        PlayerInfo pInfo = m_PlayerInfo[playerInfo.roleid];
        PlayerGroup group = PlayerGroup.GetPlayerGroup(pInfo.m_GroupID);
        Transform ts = gameObject.transform;
        try
        {
            if (group != null)
            {
                if (group.m_Camps.ContainsKey(pInfo.m_Camp))
                {
                    StartPosition posP = group.m_Camps[pInfo.m_Camp].GetAStartPosition();
                    if (posP)
                    {
                        ts = posP.transform;
                    }
                }
            }
        }
        catch
        {
            Debug.LogError("There was no camp born transform." + pInfo.m_Camp);
        }





        GameObject go = null;
        if (null != GetRole(playerInfo.roleid) && playerInfo.vocation == pInfo.m_OldVocation)
        {

            go = pInfo.m_RoleAttribute.gameObject;
            pInfo.m_RoleAttribute.OnRelive(playerInfo.spawnPos, m_PlayerInfo[playerInfo.roleid].m_PlayerLev);
            pInfo.m_RoleAttribute.transform.rotation = ts.rotation;
            if (!isPvP())
            {
                if (pInfo.IsRoomer)
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Red, SendMessageOptions.DontRequireReceiver);
                }
                else
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Blue, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                go.BroadcastMessage("SetMaterial", pInfo.m_Camp, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (playerInfo.roleid == GetLocalPlayer())
            {
                Camera.main.GetComponent<CameraCon>().CameraTarget = ts.transform;
            }
            if (pInfo.m_RoleAttribute != null)
            {
                pInfo.m_RoleAttribute.reserve_id = true;
                GameObject.DestroyObject(pInfo.m_RoleAttribute.gameObject);
            }

            GameObject original = Resources.Load("characters/" + HeroAttrHelper.GetHeroAttr(playerInfo.vocation).prefabName) as GameObject;

            go = Instantiate(original, playerInfo.spawnPos, ts.rotation) as GameObject;

            LoadingSceneAndRole.Instance.SetMyLoading(-1, 100);
            bool robotState = false;

            if (pInfo.IsRobot)
            {
                go.GetComponent<NavMeshAgent>().enabled = true;
            }
            if (pInfo.IsLocalRobot && m_RobortStartFight)
            {
                robotState = true;
            }
            go.GetComponent<AIOfCharacter>().enabled = robotState;
            go.GetComponent<AutoFighting>().enabled = robotState;
            go.transform.FindChild("MidTrans").gameObject.SetActive(robotState);
            if (playerInfo.automaton > 0)
            {
                go.GetComponent<AutoFighting>().SetMode(playerInfo.automaton - 1);
                go.GetComponent<AIOfCharacter>().SetMode(playerInfo.automaton - 1);
            }
            if (warGUITalkPanel.Instance)
            {
                warGUITalkPanel.Instance.UpdateInf(warGUITalkPanel.warGUItalker.Talker_System, "[CHAT_SYSTEM]" + "+b进入房间".Replace("+b", playerInfo.nickName));
            }
            CharacterEquipments equipment = go.GetComponent<CharacterEquipments>();

            if (null != equipment)
            {

                if (!isPvP())
                {
                    if (pInfo.IsRoomer)
                    {
                        equipment.SetShowCamp(PlayerCamp.playerCamp.PC_Red);
                    }
                    else
                    {
                        equipment.SetShowCamp(PlayerCamp.playerCamp.PC_Blue);
                    }

                }
                else
                {
                    equipment.m_Camp = pInfo.m_Camp;
                }

                if (pInfo.equips.ContainsKey((StaticData.RoleAct)playerInfo.vocation))
                {
                    equipment.InitCharacterEquientComponent((StaticData.RoleAct)(playerInfo.vocation), pInfo.equips[(StaticData.RoleAct)(playerInfo.vocation)], null);
                }
                else
                {
                    equipment.InitCharacterEquientComponent((StaticData.RoleAct)(playerInfo.vocation), null, null);
                }

                if (playerInfo.roleid == GetLocalPlayer())
                {
                    equipment.SetMaterialState(StaticData.MaterialControlState.MS_NormalSelf);
                }
            }

            if (!isPvP())
            {
                if (pInfo.IsRoomer)
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Red, SendMessageOptions.DontRequireReceiver);
                }
                else
                {

                    go.BroadcastMessage("SetMaterial", PlayerCamp.playerCamp.PC_Blue, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                go.BroadcastMessage("SetMaterial", pInfo.m_Camp, SendMessageOptions.DontRequireReceiver);
            }

        }
        ObjectExtend.RegObject(go, pInfo.objid);
        if (pInfo.IsRobot)
        {
            if (pInfo.m_Nick == null || pInfo.m_Nick.Equals("nick"))
            {
                playerInfo.nickName = RandomNick.GetARandomNick(RoleInfo.randomID);
                LoadingSceneAndRole.Instance.UpdateAIRoleInfo((int)pInfo.m_Camp, playerInfo.nickName,pInfo.objid);

            }
            else
            {
                playerInfo.nickName = pInfo.m_Nick;
            }
        }

        pInfo.m_Nick = playerInfo.nickName;
        pInfo.m_RoleAttribute = go.GetComponent<RoleAttribute>();
        pInfo.KillCount = playerInfo.killCount;
        pInfo.HelpCount = playerInfo.helpCount;
        pInfo.SaveCount = playerInfo.saveCount;
        pInfo.DeadCount = playerInfo.deadCount;
        pInfo.MorphCount = playerInfo.morphCount;
        pInfo.m_OldVocation = playerInfo.vocation;
        pInfo.m_NewVocation = playerInfo.vocation;
        pInfo.m_PlayerLev = playerInfo.lev;
        pInfo.m_PlayerExp = playerInfo.exp;
        pInfo.m_VIPLvl = playerInfo.vipLevel;
        pInfo.Skate = playerInfo.skate;
        pInfo.m_PlayerStatus = true;

        // Removing the handler before adding it keeps a single subscription even when the same
        // role object is revived many times.
        pInfo.m_RoleAttribute.OnRoleDeadEvent -= OnRoleDead;
        pInfo.m_RoleAttribute.OnRoleDeadEvent += OnRoleDead;
        pInfo.m_RoleAttribute.SetNetWorkPlayer(pInfo);
        pInfo.m_RoleAttribute.InitRoleAttribute(playerInfo.lev, playerInfo.vocation);
        //创建时获得职业技能
        pInfo.m_RoleAttribute.InitRoleSkillList(playerInfo.vocation);

        // Same pattern: each role's OnDoGameOver is attached to OnGameOver only once.
        OnGameOver -= pInfo.m_RoleAttribute.OnDoGameOver;
        OnGameOver += pInfo.m_RoleAttribute.OnDoGameOver;


        if (playerInfo.roleid == GetLocalPlayer())
        {
            go.GetComponent<CDTimer>().enabled = true;
            go.GetComponent<PlayerInPut>().enabled = true;
            CharacterOperateDriving operates = go.GetComponent<CharacterOperateDriving>();
            operates.m_GetInput = true;
            operates.SetInputCallBack();
            if (pInfo.Skate == 1)//enabler skate
            {
                operates.OnSkate();
            }


            go.GetComponent<RoleSkillControl>().enabled = true;


            Transform lookAt = go.GetComponent<GameObjectQuote>().LookAt.gameObject.transform;
            PlayerInPut playerInput = go.GetComponent<PlayerInPut>();

            CameraCon cameraControl = Camera.main.GetComponent<CameraCon>();
            cameraControl.AlphaTestTarget = go.transform;
            cameraControl.CameraTarget = lookAt;
            cameraControl.rotationDamping = 1000;
            cameraControl.Setcamera(playerInput.CamerDis_Now, playerInput.CamerDis_Min, playerInput.CamerDis_Max, playerInput.CamerfieldOfView);
            operates.SetYMinAndMax(cameraControl.minimumY, cameraControl.maximumY);

            if (warGUIcentre.Instance)
            {
                warGUIcentre.Instance.OnRoleRelive();
                if (GetGameMode() == GameValueDefine.PVP_MODE.ANGER)
                {
                    warGUIcentre.Instance.roleBornAngerMode(pInfo.m_NewVocation, go);     //角色诞生后进入Angar模式
                }
                else
                {
                    HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr(pInfo.m_NewVocation);
                    warGUIcentre.Instance.roleBorn(pInfo.m_NewVocation, go, pInfo.m_TrapItemList, 
                        heroAttr.GetRoleSkills(), Netbase.Singleton.m_IsPvPMode, 
                        GetLocalPlayerInfo() == null ? false:GetLocalPlayerInfo().m_PlayerStateSettingTrap);
                }
            }
            pInfo.m_RoleAttribute.ShowSelfFlag(pInfo.m_Camp);
            // Scene progress is marked complete one second after the local character appears.
            Invoke("WaitScene", 1);
        }
        else
        {
            if (!go.GetComponent<AIOfCharacter>().enabled)
            {
                go.GetComponent<GameObjectQuote>().LookAt.SetActive(false);
            }
            // Remote roles stop rotating toward targets, and each one outside the local camp shows
            // the enemy flag.
            if (go.GetComponent<RotateToTarget>())
            {
                go.GetComponent<RotateToTarget>().enabled = false;
            }
            if (!CheckCamp(pInfo.m_Camp))
            {
                pInfo.m_RoleAttribute.ShowEnemyFlag(pInfo.m_Camp);
            }

        }

        go.GetComponent<CharacterOperateDriving>().SetCharacterTargetQuaternion(ts.rotation);
        if (warGUIcentre.Instance && warGUIcentre.Instance)
        {
            warGUIcentre.Instance.AddTeamInforMoble(go);
            warGUIcentre.Instance.AddObject(go, warGUIcentre.MapMark.Player);
        }
    }

    private void WaitScene()
    {
        CancelInvoke("WaitScene");
        // Marks the scene as fully loaded; the CancelInvoke drops any duplicate pending call.
        LoadingSceneAndRole.Instance.SetSceneProgress(1f, false);
    }
    /// <summary>
    /// 设置战场玩家状态
    /// </summary>
    private void SetWarGui()
    {
        if (warGUIcentre.Instance)
        {
            // The local player must exist.
            warGUIcentre.Instance.SetWarGUPublic(Netbase.Singleton.m_IsPvPMode, GetLocalPlayerInfo().m_PlayerStateSettingTrap);
        }
    }

    public void SetRobortInfo()
    {
        // All start positions are switched off, then AI is reassigned from IsLocalRobot alone,
        // without the fight-started check used at spawn. In PVE_FB every AI follows the local
        // player's role as its master. Every roster entry must have a spawned role.
        foreach (GameObject gameObj in this.m_StartPosition)
        {
            gameObj.GetComponent<StartPosition>().SetPosEnable(false);
        }
        foreach (PlayerInfo info in m_PlayerInfo.Values)
        {
            bool robotState = false;
            if (info.IsRobot)
            {
                info.m_RoleAttribute.gameObject.GetComponent<NavMeshAgent>().enabled = true;
            }
            if (info.IsLocalRobot)
            {
                robotState = true;
            }
            info.m_RoleAttribute.gameObject.GetComponent<AIOfCharacter>().enabled = robotState;
            info.m_RoleAttribute.gameObject.GetComponent<AutoFighting>().enabled = robotState;
            info.m_RoleAttribute.gameObject.transform.FindChild("MidTrans").gameObject.SetActive(robotState);
            if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE_FB)
            {
                info.m_RoleAttribute.gameObject.GetComponent<AIOfCharacter>().SetMaster(GetLocalPlayerInfo().m_RoleAttribute,0);
            }

        }
    }


    [RPC]
    void RPC_CreateCampLife(int objid, int camp, Vector3 position, float curHP, float maxHP)
    {
        // Only crystals whose camp equals the sent camp are initialised; a null array logs a
        // warning and returns.
        if (campCrystals == null)
        {
            Debug.LogWarning("there is no CampCrystalAttribute Object in the scene.");
            return;
        }

        foreach (CampCrystalAttribute crystal in campCrystals)
        {
            if ((int)crystal.camp == camp)
            {
                crystal.InitAttribute(objid, camp, position, curHP, maxHP);
            }
        }



    }

    [RPC]
    void RPC_SyncPlayerRole(int roleid,
                                    string nickName,
                                    Vector3 spawnPos,
                                    int skate,
                                    int vocation,
                                    int killCount,
                                    int helpCount,
                                    int saveCount,
                                    int deadCount,
                                    int morphCount,
                                    int killMonsterCount,
                                    int lev,
                                    int exp,
                                    int vipLevel,
                                    int automaton)
    {
        // Copies the arguments into the queue and starts a drain coroutine. The character is built
        // later in CreateSyncPlayerRole, so it does not exist yet when this method returns.
        SyncPlayerRoleInfo info = new SyncPlayerRoleInfo();
        info.roleid = roleid;
        info.nickName = nickName;
        info.spawnPos = spawnPos;
        info.skate = skate;
        info.vocation = vocation;
        info.killCount = killCount;
        info.helpCount = helpCount;
        info.saveCount = saveCount;
        info.deadCount = deadCount;
        info.morphCount = morphCount;
        info.killMonsterCount = killMonsterCount;
        info.lev = lev;
        info.exp = exp;
        info.vipLevel = vipLevel;
        info.automaton = automaton;


        lock (syncPlayers)
        {
            syncPlayers.Add(info);
        }
        StartCoroutine(CreatePlayerRole());
    }

    public void SengChatMessage(string text)
    {
        // Null or empty text is not sent. The server receives the local role id together with the
        // text.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        ObjectExtend.RPC(this, "RPC_SyncChatMessage", RPCMode.Server, RoleInfo.SelfRoleID, text);

    }

    [RPC]
    void RPC_SyncChatMessageClt(int player, string chatTxt)
    {
        // Unknown senders and empty text are dropped. The line appears only while the war GUI
        // exists and is prefixed with the all-chat tag and the sender's nickname.
        if (m_PlayerInfo.ContainsKey(player))
        {
            string s = string.Empty;
            PlayerInfo info = m_PlayerInfo[player];
            if (info == null)
            {
                return;
            }
            if ((warGUIcentre.Instance != null) && (chatTxt.Length > 0))
            {
                s = "[全体]" + info.m_Nick + ":" + chatTxt;
                warGUITalkPanel.Instance.UpdateInf(warGUITalkPanel.warGUItalker.Talker_Palyer, s);
            }
        }
    }

    public GameValueDefine.PVP_MODE GetGameMode()
    {
        // Returns the group's GameMode as a PVP_MODE only when the group is PvP (PVPOrPVE 1).
        // Otherwise, or when there is no group, it returns NULL.
        PlayerGroup group = PlayerGroup.GetPlayerGroup(m_GroupID);
        if (group != null)
        {
            if (group.PVPOrPVE == 1)
            {
                return (GameValueDefine.PVP_MODE)group.GameMode;
            }
        }

        return GameValueDefine.PVP_MODE.NULL;

    }

    public float GetGameWinCondition()
    {
        // Returns 0 while the group does not exist yet.
        PlayerGroup group = PlayerGroup.GetPlayerGroup(m_GroupID);
        if (group != null)
        {
            return group.GetWinCondition();
        }

        return 0;
    }


    public void UpdateScore(int groupID, int[] scores)
    {
        // The group stores the same array instance rather than a copy, and subscribers are told
        // even when the group is missing.
        PlayerGroup group = PlayerGroup.GetPlayerGroup(groupID);
        if (group != null)
        {
            group.m_GroupScore = scores;
        }
        if (OnUpdateScore != null)
        {
            OnUpdateScore(scores);
        }
    }

    [RPC]
    void RPC_OnSetATrap(int ai_player, int gridid, int trapType, int idx, int gPart, int rotate, int trapRoleID, int objid)
    {
        // Traps for unknown grid ids are ignored.
        if (TrapGridComponent.TrapGridList.ContainsKey(gridid))
        {
            TrapGridComponent.TrapGridList[gridid].OnSetATrap(ai_player, trapType, idx, gPart, rotate, trapRoleID, objid);
        }
    }

    [RPC]
    void RPC_SyncGroupScore(string scores)
    {
        // Parses a comma-separated list into ints. Example: 3,x,5 gives [3, 0, 5] and logs a
        // warning for x, so an entry that fails to parse stays 0.
        string[] sArr = scores.Split(',');
        int[] intArr = new int[sArr.Length];
        for (int i = 0; i < sArr.Length; i++)
        {
            try
            {
                intArr[i] = int.Parse(sArr[i]);
            }
            catch
            {
                Debug.LogWarning("RPC_SyncGroupScore int pase error!" + sArr[i]);
            }
        }

        UpdateScore(m_GroupID, intArr);
    }

    public void RemovePlayer(int roleId)
    {
        // Hands the slot over to a robot. The role object is destroyed, its id leaves the human
        // list and robot shares are redealt. The id is unregistered from ObjectExtend even when no
        // role object existed.
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetPlayerInfo(roleId);
        if (player != null)
        {
            player.SetRobot(true);
            if (player.m_RoleAttribute != null && player.m_RoleAttribute.gameObject != null)
            {

                GameObject.Destroy(player.m_RoleAttribute.gameObject);
                m_PlayerObjId.Remove(roleId);
                m_PlayerObjId.Sort();
                SetLocaleAutomaton();
            }
            ObjectExtend.UnregObject(player.objid);
        }
    }

    [RPC]
    void RPC_RemovePlayer(int objid)
    {
        // Keeps the character in the scene as a robot. It is lifted 0.5 units, and its id moves
        // from the human list to the robot list, both re-sorted. The role then switches to robot
        // mode and the AI shares are redealt.
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetPlayerInfo(objid);
        if (player != null)
        {
            player.SetRobot(true);
            if (player.m_RoleAttribute != null && player.m_RoleAttribute.gameObject != null)
            {
                player.m_RoleAttribute.gameObject.transform.position = new Vector3(player.m_RoleAttribute.gameObject.transform.position.x, player.m_RoleAttribute.gameObject.transform.position.y + 0.5f, player.m_RoleAttribute.gameObject.transform.position.z);
                m_PlayerObjId.Remove(objid);
                m_PlayerObjId.Sort();
                m_AutoObjId.Add(objid);
                m_AutoObjId.Sort();
                ((RoleAttribute)player.m_RoleAttribute).SetRobot(true);
                SetLocaleAutomaton();
            }
        }
    }

    [RPC]
    void RPC_OnGetObjState(int res_id, int state)// 1:开  2：关
    {
        // Unknown resource ids are ignored, here and in the next two handlers.
        if (ScenesObjControl.list.ContainsKey(res_id))
        {
            ScenesObjControl.list[res_id].OnGetObjState(state);
        }
    }

    [RPC]
    void RPC_SOC_OnDoEffect(int res_id)
    {
        if (ScenesObjControl.list.ContainsKey(res_id))
        {
            ScenesObjControl.list[res_id].SOC_DoEffect();
        }
    }

    [RPC]
    void RPC_OnScenesObjCoolDown(int res_id)
    {
        if (ScenesObjControl.list.ContainsKey(res_id))
        {
            ScenesObjControl.list[res_id].OnScenesObjCoolDown();
        }
    }

    [RPC]
    void RPC_OnSyncOccupyProgress(int id, float curOccupyProgress)
    {
        // id must be a known resource point, because the dictionary indexer throws otherwise.
        ScenesNetObj_ResourcePoint.m_ResourcePointDic[id].OnSyncOccupyProgress(curOccupyProgress);
    }

    [RPC]
    void RPC_CardInfo(int dropId, string infos)
    {
    }


    /// <summary>
    /// 玩家水晶收集，直接影射到玩家属性
    /// </summary>
    /// <param name="crystal"></param>
    [RPC]
    void RPC_SyncCrystal(float crystal)
    {
        // The HUD refreshes only in tower-defence PVE. The value is truncated to an int for
        // display, so 12.9 shows as 12.
        GetLocalPlayerInfo().CrystalCur = crystal;
        if (isTD() && warGUIPveTc.Instance)
        {
            warGUIPveTc.Instance.UpDateInf((int)crystal);
        }
    }

    /// <summary>
    /// 玩家水晶收集，直接影射到玩家属性
    /// </summary>
    /// <param name="crystal"></param>
    public void UpdateCrystal(float crystal)
    {
        GetLocalPlayerInfo().CrystalCur = crystal;
        if (warGUIPveTc.Instance)
        {
            warGUIPveTc.Instance.UpDateInf((int)crystal);
        }
        //操作区域
        if (warGUITrap.Instance)
        {
            // The trap button shows at 35 crystals or more: 34.9 hides it and 35 shows it.
            if (GetLocalPlayerInfo().CrystalCur >= 35)
            {
                warGUITrap.Instance.SetButtonVisible(true);
            }
            else
            {
                warGUITrap.Instance.SetButtonVisible(false);
            }
        }
    }

    [RPC]
    void PRC_StoryCopyChallengeCount(int cout)
    {
        // Shows the count if the boss HUD exists; otherwise the count is stored on the starting
        // panel for later.
        if (warGUIBossRoot.Instance)
        {
            warGUIBossRoot.Instance.showStoryCopyChallengeCount(cout);
        }
        else
        {//boss世界挑战开始前设置
            warGUIStarting.Instance._StoryCopyChallengeCount = cout;
        }
    }

    /// <summary>
    /// 设置角色在本地的类型控制，是否控制脚本machines还是玩家实例本身:
    /// 按配比来器重
    /// </summary>
    private void SetLocaleAutomaton()
    {
        // r becomes the 1-based position of the last local id in the sorted human list. Each robot
        // whose 1-based position in the sorted robot list is a multiple of r runs its AI on this
        // client. Example: humans [3, 7, 9] with local 7 give r = 2, so robots 11 and 13 from [10,
        // 11, 12, 13] are local and 10 and 12 are not. With r = 1 every robot is local; with r = 0
        // no flag changes.
        int r = 0;
        for (int i = 0, il = m_PlayerObjId.Count; i < il; i++)
        {
            if (RoleInfo.IsLocalPlayerByObjId(m_PlayerObjId[i]))
            {
                r = i + 1;
            }
        }

        for (int i = 0, il = m_AutoObjId.Count; i < il; i++)
        {
            int key = m_AutoObjId[i];
            if (m_PlayerInfo.ContainsKey(key))
            {
                PlayerInfo p = m_PlayerInfo[key];
                if (r != 0)
                {
                    if (((i + 1) % r) == 0)
                    {
                        p.IsLocalRobot = true;
                        if (p.m_RoleAttribute)
                        {
                            ((RoleAttribute)p.m_RoleAttribute).EnableAI(true, 2);
                        }
                    }
                    else
                    {
                        p.IsLocalRobot = false;
                        if (p.m_RoleAttribute)
                        {
                            ((RoleAttribute)p.m_RoleAttribute).EnableAI(false, 2);
                        }
                    }
                }
            }
        }
    }

    [RPC]
    void RPC_Countdown(int count)
    {
        // Passes the countdown to the PvP fight HUD when it exists.
        if (warGuiPVPFight.Instance)
        {
            warGuiPVPFight.Instance.SetTimeTick(count);
        }
    }

    private void CheckClock()
    {
        // Sends the whole seconds elapsed since RPC_Start (45.7 becomes 45) and reschedules itself
        // every 20 seconds. Cancelling first keeps only one call pending.
        ObjectExtend.RPC(this, "RPC_CheckClock", (int)(Time.time - startTime));
        CancelInvoke("CheckClock");
        Invoke("CheckClock", 20);
    }

    private float startTime = 0;

    [RPC]
    void RPC_Start()
    {
        // The clock starts even when the local role is not ready yet. In that case StartFight is
        // retried every 2 seconds until it is.
        startTime = Time.time;
        CheckClock();
        PlayerInfo myinfo = GetLocalPlayerInfo();
        if (myinfo != null && myinfo.m_RoleAttribute)//存取控制
        {
            if (warGuiPVPFight.Instance)
            {
                warGuiPVPFight.Instance.StartFight();
            }

            m_RobortStartFight = true;
            SetWarGui();
            if (IsFB())
            {
                StartBattle();
            }
            HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr(myinfo.m_NewVocation);
            warGUIcentre.Instance.SetGuiSkillData(myinfo.m_TrapItemList, heroAttr.GetRoleSkills(),myinfo.m_PlayerStateSettingTrap, myinfo.m_NewVocation,Netbase.Singleton.m_IsPvPMode);
            myinfo.m_RoleAttribute.FlashHPMP();
            //怪物对象和玩家对象及时startfight
            SetRobortInfo();
        }
        else
        {
            Invoke("StartFight", 2);//couldn't start
        }

    }

    public void StartFight()
    {
        // Repeats the ready branch of RPC_Start. It cancels its own pending retry first and
        // reschedules itself while the local role is missing, so it keeps polling until the
        // character spawns or the component is destroyed.
        CancelInvoke("StartFight");
        PlayerInfo myinfo = GetLocalPlayerInfo();
        if (myinfo != null && myinfo.m_RoleAttribute)
        {
            if (warGuiPVPFight.Instance)
            {
                warGuiPVPFight.Instance.StartFight();
            }

            m_RobortStartFight = true;
            SetWarGui();
            if (IsFB())
            {
                StartBattle();
            }
            HeroAttrDefault heroAttr = HeroAttrHelper.GetHeroAttr(myinfo.m_NewVocation);
            warGUIcentre.Instance.SetGuiSkillData(myinfo.m_TrapItemList, heroAttr.GetRoleSkills(), myinfo.m_PlayerStateSettingTrap, myinfo.m_NewVocation, Netbase.Singleton.m_IsPvPMode);
            myinfo.m_RoleAttribute.FlashHPMP();
            //怪物对象和玩家对象及时startfight
            SetRobortInfo();
        }
        else
        {
            Invoke("StartFight", 2);//couldn't start
        }

    }

    public void LoginGroup()
    {
        // Sends RPC_LoginGroup through ObjectExtend.
        ObjectExtend.RPC(this, "RPC_LoginGroup");
    }
    [RPC]
    void RPC_LoadProgress(long roleId, int pro)
    {
        // Passes one role's loading percentage to the loading screen.
        LoadingSceneAndRole.Instance.SetMyLoading(roleId, pro);
    }

    [RPC]
    void RPC_LoadStart(string name, long roleId, int vocation, int camp)
    {
        // Loading-screen entries are added only in PvP.
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            LoadingSceneAndRole.Instance.SetLoadScene(vocation, name, roleId, camp);
        }
    }

    [RPC]
    void RPC_LoadDone()
    {
        // Sends the DESTROY notify event; in PvP the start panel is also shown.
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DESTROY);
        if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVP)
        {
            warGUIStarting.Instance.PVPStartPanel.SetActive(true);
        }

    }

    /// <summary>
    /// 本地玩家先出现在在起始位置
    /// </summary>
    public void SetBornPosition()
    {
        
        // Each start position in turn overwrites the local role's position with its parent's local
        // position, so the last entry wins. If the role has a CharacterAnimation, its skill is
        // stopped and idle is played. The local player and its role must exist.
        foreach (GameObject gameObj in this.m_StartPosition)
        {
            GetLocalPlayerInfo().m_RoleAttribute.transform.localPosition = gameObj.transform.parent.localPosition;
        }
        if (GetLocalPlayerInfo().m_RoleAttribute.m_CharacterAnimation)
        {
            GetLocalPlayerInfo().m_RoleAttribute.m_CharacterAnimation.SkillStop();
            GetLocalPlayerInfo().m_RoleAttribute.m_CharacterAnimation.AnimationPlay(Actions.idle);
        }
    }

    /// <summary>
    /// 死亡角色处理
    /// </summary>
    /// <param name="role"></param>
    public void OnRoleDead(RoleAttributeBase role)
    {
        // Every monster spawn point is told about the death.
        if (MonsterSpawn.Instances != null)
        {
            foreach (MonsterSpawn spawn in MonsterSpawn.Instances.Values)
            {
                spawn.OnRoleDead(role);
            }
        }
    }


    /// <summary>
    /// 检测是否玩家全部死亡
    /// </summary>
    public void CheckPlayerAlive()
    {
        // For each camp list, if every member's role is dead the HUD shows the wiped-out hint,
        // named Enemy or Friend from the local camp's point of view. An empty list also counts as
        // all dead. Every listed player needs a spawned role, and the local player must exist.
        int rc = 0;
        int bc = 0;
        PlayerCamp.playerCamp playercamp = GetLocalPlayerInfo().m_Camp;
        for (int i = 0; i < m_BluePlayerInfos.Count; i++)
        {
            PlayerInfo pi = m_BluePlayerInfos[i] as PlayerInfo;
            if (pi.m_RoleAttribute.GetLifeState() == LifeState.LS_Dead)
            {
                bc += 1;
            }
        }
        if (bc == m_BluePlayerInfos.Count)
        {
            if (playercamp == PlayerCamp.playerCamp.PC_Red)
            {
                string s = "%s[ffffff]已全灭".Replace("%s", GameTip.GetTip("Enemy"));
                warGUIcentre.Instance.WarGUIUserHint(s);
                bc = 0;
            }
            else if (playercamp == PlayerCamp.playerCamp.PC_Blue)
            {
                string s = "%s[ffffff]已全灭".Replace("%s", GameTip.GetTip("Friend"));
                warGUIcentre.Instance.WarGUIUserHint(s);
                bc = 0;
            }
        }

        for (int i = 0; i < m_RedPlayerInfos.Count; i++)
        {
            PlayerInfo pi = m_RedPlayerInfos[i] as PlayerInfo;
            if (pi.m_RoleAttribute.GetLifeState() == LifeState.LS_Dead)
            {
                rc += 1;
            }
        }
        if (rc == m_RedPlayerInfos.Count)
        {
            if (playercamp == PlayerCamp.playerCamp.PC_Red)
            {
                string s = "%s[ffffff]已全灭".Replace("%s", GameTip.GetTip("Friend"));
                warGUIcentre.Instance.WarGUIUserHint(s);
                rc = 0;
            }
            else if (playercamp == PlayerCamp.playerCamp.PC_Blue)
            {
                string s = "%s[ffffff]已全灭".Replace("%s", GameTip.GetTip("Enemy"));
                warGUIcentre.Instance.WarGUIUserHint(s);
                rc = 0;
            }
        }
    }
}
