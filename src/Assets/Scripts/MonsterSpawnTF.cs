/*
 * Drives tower-defence waves on the client: it turns the per-difficulty wave table in
 * m_MapSpawnMonsterInfo into monsters, one wave at a time, and decides when a wave may start and
 * when the game ends. Waves start from CltStartSpawnMonster, a server notice through
 * NoticeSpawnNextWave0, or a delay; SpawnNextWave checks IsCanSpawn and then runs the SpawnMonster
 * coroutine. That coroutine builds each monster with SyncMonster, which adds it to the local
 * group's MonsterGroup in the shared static MonsterSpawn.m_MonsterGroups and attaches a brain.
 * When the group empties, OnMonsterDead either announces the next wave or reports game over. The
 * fields m_Spawning, m_CurSpawnMonsterInfoIndex and the static m_DifficultyMode are shared by all
 * of these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LibHsProtocal;
using UnityEngine;

public class MonsterSpawnTF : MonsterSpawn
{
    /// <summary>
    /// Ground paths, searched before m_PointPathFly when a monster's path id is resolved in
    /// GetLinkedPointPath.
    /// </summary>
    public LinkedPointPathComponent[] m_PointPath;
    public LinkedPointPathComponent[] m_PointPathFly;
    int m_CurStartPos = 0;

    public GameObject[] m_MonsterPrefab;
    public LinkedPointPathComponent[] m_WavePointPath;
    /// <summary>
    /// Trap grids whose per-group traps are removed when a group loses its last player.
    /// </summary>
    public TrapGridComponent[] m_TrapGirds;
    /// <summary>
    /// Target handed to every monster brain; it may be left unset, and brains then get a null
    /// target.
    /// </summary>
    public GameObject m_MonsterTarget;

    /// <summary>
    /// Static, so every spawner shares one difficulty; the server's answer to RPC_GetDifficultyMode
    /// sets it through OnDifficultyMode.
    /// </summary>
    public static GameValueDefine.PVE_DIFFICULTY_MODE m_DifficultyMode = GameValueDefine.PVE_DIFFICULTY_MODE.EASY;

    int m_GTimes = 0;

    /// <summary>
    /// Index of the next wave to spawn; SpawnMonster raises it after each wave, and OnMonsterDead
    /// compares it with the wave count to detect the last wave.
    /// </summary>
    int m_CurSpawnMonsterInfoIndex = 0;
    float m_AutoSpawnNextTime = 0;
    /// <summary>
    /// Per-entry repeat counter for SpawnMonster's inner loop; it is reset to 0 after each
    /// SpawnMonsterInfo entry.
    /// </summary>
    int m_CurTeamMonsterCount = 0;

    public GameObject[] GetMonsterPrefab()
    {
        return m_MonsterPrefab;
    }

    /// <summary>
    /// Returns each distinct m_MonsterPrefabID in first-seen order, skipping prefabs without a
    /// MonsterAttribute; ArrayList.Contains compares the boxed ints by value, so duplicates are
    /// dropped.
    /// </summary>
    public ArrayList MonsterIdList()
    {
        ArrayList arr = new ArrayList();
        for (int i = 0; i < m_MonsterPrefab.Length; i++)
        {
            MonsterAttribute monsterAtt = m_MonsterPrefab[i].GetComponent<MonsterAttribute>();
            if (monsterAtt != null)
            {
                if (arr.Contains((int)monsterAtt.m_MonsterPrefabID))
                {
                    continue;
                }
                arr.Add((int)monsterAtt.m_MonsterPrefabID);
            }
        }
        return arr;
    }

    /// <summary>
    /// Subscribes to group-login and difficulty events, so login leads to OnNetWorkLoginGroupOk and
    /// then the difficulty request.
    /// </summary>
    void Start()
    {
        if (SpawnPlayerInGroup.Instance)
        {
            SpawnPlayerInGroup.Instance.OnNetWorkLoginGroupOk += OnNetWorkLoginGroupOk;
            SpawnPlayerInGroup.Instance.OnGetDifficultyMode += OnDifficultyMode;
        }
    }

    public override void StartSpawnMonster()
    {
        // Only a connected, non-stand-alone client asks the server to start; otherwise this does
        // nothing.
        if (Netbase.IsConnected() && !ConfigSingle.stand_alone)
        {
            this.RPC("RPC_StartSpawnMonster", RPCMode.Server, SpawnPlayerInGroup.Instance.GetLocalPlayer());
        }
    }

    /// <summary>
    /// Handles the notice that a wave is coming: it updates the wave display and, in PvE mode 0,
    /// shows the trap buttons and (when networked) the countdown text from the first entry of wave
    /// waveNum. A positive nextWaveTime schedules AutoStartNextWave; zero or less schedules
    /// nothing.
    /// </summary>
    public override void NoticeSpawnNextWave0(float nextWaveTime, int round, int waveNum, int difficultyMode)

    {
        warGUIcentre.Instance.WaveValue(Netbase.Singleton.m_IsPvPMode, (int)nextWaveTime, waveNum, difficultyMode);

        if (Netbase.Singleton.m_IsPvPMode == 0)
        {
            warGUITrap.Instance.SetButtonVisible(true);
            if (!ConfigSingle.stand_alone)//联网版，倒计时由服务器通知
                warGUIcentre.Instance.SetSpawnTime((int)nextWaveTime, m_MapSpawnMonsterInfo.GetSpawnMonsterInfos(difficultyMode, waveNum)[0].Desc);
        }

        if (Pve_audio)
            Pve_audio.WaitAudioPlay();

        if (nextWaveTime > 0)
        {
            Invoke("AutoStartNextWave", nextWaveTime);
        }

        base.NoticeSpawnNextWave0(nextWaveTime, round, waveNum, difficultyMode);

    }
    void AutoStartNextWave()
    {
        if (Pve_audio)
            Pve_audio.CombatAudioPlay();

        // Only stand-alone or single mode spawns locally here; in other networked modes this only
        // switches to combat music.
        if (ConfigSingle.stand_alone)
        {
            SpawnNextWave();
        }
        else
        {
            if (Netbase.Singleton.m_IsSingleMode)
                SpawnNextWave();
        }
    }

    /// <summary>
    /// Maps a difficulty name to a multiplier: EASY 1, NORMAL 1.2, HARD 1.5, other enum values 1.
    /// Enum.Parse throws for a name that is not in the enum.
    /// </summary>
    public static float GetDifficultyModeUpgrade(string difficultyMode)
    {
        GameValueDefine.PVE_DIFFICULTY_MODE code = (GameValueDefine.PVE_DIFFICULTY_MODE)Enum.Parse(typeof(GameValueDefine.PVE_DIFFICULTY_MODE), difficultyMode);
        switch (code)
        {
            case GameValueDefine.PVE_DIFFICULTY_MODE.EASY:
                return 1;
            case GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL:
                return 1.2f;
            case GameValueDefine.PVE_DIFFICULTY_MODE.HARD:
                return 1.5f;
        }
        return 1;
    }

    /// <summary>
    /// Removes the player from their group; when the group becomes empty it is destroyed, dropped
    /// from the shared table, and its traps are cleared. Traps for the group id are also cleared
    /// when no group exists.
    /// </summary>
    public override void PlayerDisconnected(PlayerInfo roleInfo)
    {
        if (roleInfo != null)
        {
            if (MonsterSpawn.m_MonsterGroups.ContainsKey(roleInfo.m_GroupID))
            {
                MonsterGroup monsterGroup = (MonsterGroup)MonsterSpawn.m_MonsterGroups[roleInfo.m_GroupID];
                monsterGroup.OnPlayerDisconnected(roleInfo);

                if (monsterGroup.m_PlayerList.Count == 0)
                {
                    monsterGroup.DestroyGroup();
                    MonsterSpawn.m_MonsterGroups.Remove(roleInfo.m_GroupID);

                    foreach (TrapGridComponent trapGrid in m_TrapGirds)
                    {
                        if (trapGrid != null)
                        {
                            trapGrid.DestroyGroup(roleInfo.m_GroupID);
                        }
                    }
                }
            }
            else
            {
                foreach (TrapGridComponent trapGrid in m_TrapGirds)
                {
                    if (trapGrid != null)
                    {
                        trapGrid.DestroyGroup(roleInfo.m_GroupID);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Returns null when the group does not exist, but an empty list when it exists with no
    /// monsters, so callers can tell the two cases apart.
    /// </summary>
    public ArrayList GetMonsterListWithMonsterGroup(int groupID)
    {
        ArrayList arr = new ArrayList();

        if (MonsterSpawn.m_MonsterGroups.ContainsKey(groupID))
        {
            MonsterGroup mg = (MonsterGroup)MonsterSpawn.m_MonsterGroups[groupID];

            foreach (MonsterInfo monsterInfo in mg.m_MonsterList.Values)
            {
                arr.Add(monsterInfo);
            }

            return arr;
        }

        return null;
    }

    public void OnNetWorkLoginGroupOk()
    {
        // The 0.1 s delay defers the difficulty request out of the login callback.
        Invoke("GetDifficultyMode", 0.1f);
    }

    void GetDifficultyMode()
    {
        this.RPC("RPC_GetDifficultyMode", RPCMode.Server, SpawnPlayerInGroup.Instance.GetLocalPlayer());
    }
    public GameObject Pve_door;
    public PveBackgroundAudioControl Pve_audio;
    /// <summary>
    /// Also refreshes the total-wave label, using the first MonsterSpawn instance's table for the
    /// new difficulty.
    /// </summary>
    public void OnDifficultyMode(GameValueDefine.PVE_DIFFICULTY_MODE mode)
    {
        m_DifficultyMode = mode;
        if (MonsterSpawn.Instances.Count > 0 && warGUIPveTc.Instance.m_allWave)
            warGUIPveTc.Instance.m_allWave.text = MonsterSpawn.Instances[0].m_MapSpawnMonsterInfo.GetAllWave((int)m_DifficultyMode).ToString();
    }
    public void OnDifficultyMode(int mode)
    {
        OnDifficultyMode((GameValueDefine.PVE_DIFFICULTY_MODE)mode);
    }

    bool m_Waiting = false;
    /// <summary>
    /// A group that does not exist yet never blocks spawning; an existing one blocks while a wave
    /// is still spawning or any of its monsters is alive.
    /// </summary>
    public override bool IsCanSpawn(int groupId)
    {
        MonsterGroup mg = MonsterSpawn.getMonsterGroup(groupId);

        if (mg != null)
        {
            return !m_Spawning && 0 == mg.GetAliveMonster();
        }

        return true;
    }

    public override void CltStartSpawnMonster()
    {
        // Waits until all monster prefabs are loaded; a later call must start the waves.
        if (!MonsterSpawn.IsAllMonsterLoadOk())
            return;

        PlayerInfo spegip = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();

        MonsterGroup mg = null;

        // Creates the local group if needed so that SpawnNextWave's IsCanSpawn check and
        // SyncMonster find it.
        if (MonsterSpawn.m_MonsterGroups.ContainsKey(spegip.m_GroupID))
        {
            mg = (MonsterGroup)MonsterSpawn.m_MonsterGroups[spegip.m_GroupID];
        }
        else
        {
            mg = new MonsterGroup(spegip.m_GroupID, (int)m_DifficultyMode);
            MonsterSpawn.m_MonsterGroups.Add(spegip.m_GroupID, mg);
        }

        SpawnNextWave();
        StartSpawn();
    }

    public override void SyncFightState(int readyroleid, int ready, int total)
    {

        // Combat music starts only once every player reports ready, for example ready 3 of total
        // 3.
        if (ready == total)
        {
            if (Pve_audio)
                Pve_audio.CombatAudioPlay();
        }
    }


    public void SyncFightState(int type)
    {
        // Type 3 resets m_GTimes and starts combat music; other types do nothing.
        if (type == 3)
        {
            m_GTimes = 0;
            if (Pve_audio)
                Pve_audio.CombatAudioPlay();
        }
    }

    /// <summary>
    /// Opens the level by collapsing the door (if one is assigned) and switches to combat music.
    /// </summary>
    public override void StartSpawn()
    {
        if (Pve_door)
        {
            Pve_door.GetComponent<DoorCon>().collapsed();
        }
        if (Pve_audio)
            Pve_audio.CombatAudioPlay();

    }

    /// <summary>
    /// Forwards to the full SyncMonster with the local object id as owner and the static
    /// difficulty; nothing is spawned if the monster's group does not exist.
    /// </summary>
    public void SyncMonster(MonsterInfo monsterInfo)
    {
        MonsterGroup mg = MonsterSpawn.getMonsterGroup(monsterInfo.m_GroupID);
        if (mg != null)
        {
            SyncMonster(RoleInfo.SelfObjID, monsterInfo.m_RoleID, monsterInfo.objid,
                monsterInfo.m_Team, (int)monsterInfo.m_Camp, monsterInfo.m_MonsterPrefabName,
                (int)m_DifficultyMode, monsterInfo.m_position, monsterInfo.m_BrainId, monsterInfo.m_PathId);
        }
    }

    /// <summary>
    /// The first match wins, ground paths before fly paths; null when no path has this id.
    /// </summary>
    public LinkedPointPathComponent GetLinkedPointPath(int pathId)
    {
        foreach (LinkedPointPathComponent path in m_PointPath)
        {
            if (path != null && path.pathID == pathId)
                return path;
        }
        foreach (LinkedPointPathComponent path in m_PointPathFly)
        {
            if (path.pathID == pathId)
                return path;
        }
        return null;
    }

    /// <summary>
    /// Builds one monster: it creates the local group on first use, spawns the named prefab at pos,
    /// registers objid, adds the monster to the group, then wires up attributes and AI. The
    /// SpawnMonsterInfo for (difficulty, team, name) supplies level, drop id and path type.
    /// </summary>
    public override void SyncMonster(int player, long roleID, int objid, int team, int camp,
        string monsterPrefabName, int difficultyMode, Vector3 pos, int ai, int pathId)

    {

        if ( (bool)warGUIcentre.Instance)
        {
            // team is the wave index, so the wave display follows the monster being spawned.
            warGUIcentre.Instance.ShowWaveValue(team);
        }
        MonsterGroup mg = null;

        PlayerInfo spegip = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (spegip != null)
        {
            int groupId = spegip.m_GroupID;

            if (MonsterSpawn.m_MonsterGroups.ContainsKey(groupId))
            {
                mg = (MonsterGroup)MonsterSpawn.m_MonsterGroups[groupId];
            }
            else
            {
                mg = new MonsterGroup(groupId, difficultyMode);
                MonsterSpawn.m_MonsterGroups.Add(groupId, mg);
                mg.SetPlayerList(SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(SpawnPlayerInGroup.Instance.GetLocalPlayer())); //不能在SpawnOk中创建Group
            }

            if (mg != null)
            {
                GameObject instantiateMonster = null;
                instantiateMonster = Spawner_c.Spawn(GetMonsterPrefabWithName(monsterPrefabName), pos, transform.rotation);

                // GetComponent returns null when the prefab has no Locomotion_Base, and the catch
                // turns the resulting exception into a warning instead of stopping the spawn.
                try
                {
                    instantiateMonster.GetComponent<Locomotion_Base>().enabled = true;
                }
                catch
                {
                    Debug.LogWarning("There was no Locomotion Component in the Monster!" + instantiateMonster.name);
                }

                ObjectExtend.RegObject(instantiateMonster, objid);
                SpawnMonsterInfo smi = m_MapSpawnMonsterInfo.GetSpawnMonsterInfo(difficultyMode, team, monsterPrefabName);
                mg.SpawnMonster(player, roleID, objid, groupId, team, camp, monsterPrefabName, instantiateMonster, 1);
                MonsterAttribute instantiateMonsterAttribute = instantiateMonster.GetComponent<MonsterAttribute>();


                if (instantiateMonsterAttribute)
                {
                    instantiateMonsterAttribute.InitMonsterPrefab();
                    instantiateMonster.GetComponent<Locomotion_Point>().InitAnimation();

                    MonsterItem item = MonsterInfoHelper.GetMonsterItem(instantiateMonsterAttribute.m_MonsterPrefabID);

                    // These subscriptions are undone in DestroyMonster when the monster is
                    // destroyed.
                    instantiateMonsterAttribute.OnDoMonsterDead += OnMonsterDead;
                    instantiateMonsterAttribute.OnDoMonsterDestroy += DestroyMonster;

                    instantiateMonsterAttribute.InitMonsterAttribute(smi.MonsterLv, smi.DropId, difficultyMode);
                    warGUIcentre.Instance.AddObject(instantiateMonster, warGUIcentre.MapMark.Monster);

                    MonsterBrain[] brains = instantiateMonster.GetComponents<MonsterBrain>();

                    // A prefab with no brain gets one added according to ai; otherwise only the
                    // first attached brain whose id equals ai is configured, and if none match, no
                    // brain is configured.
                    if (brains.Length == 0)
                    {
                        MonsterBrain monsterBrain = GetAIClass((MonsterBrain.MonstersBrainID)ai, instantiateMonster);
                        SetTheBrainData(monsterBrain, pathId, item, smi, pos, ai);
                    }
                    else
                    {
                        foreach (MonsterBrain mb in brains)
                        {
                            if (ai == (int)mb.m_MonsterBrainID)
                            {
                                SetTheBrainData(mb, pathId, item, smi, pos, ai);
                                break;
                            }
                        }
                    }
                }
            }


        }
        else
        {
            Debug.LogWarning("There is no spawnPlayerInGroup !");
        }
    }

    /// <summary>
    /// Returns a new brain component for the listed ids and null for any other id.
    /// </summary>
    MonsterBrain GetAIClass(MonsterBrain.MonstersBrainID ai, GameObject instantiateMonster)
    {
        switch (ai)
        {
            case MonsterBrain.MonstersBrainID.MB_FollowAttack:
                return instantiateMonster.AddComponent<Behave_SW_FollowAttack>();
            case MonsterBrain.MonstersBrainID.MB_HitAndRun:
                return instantiateMonster.AddComponent<Behave_SW_HitAndRun>();
            case MonsterBrain.MonstersBrainID.MB_BossBrain:
                return instantiateMonster.AddComponent<Behave_SW_BossAroundAndAttack>();
            case MonsterBrain.MonstersBrainID.MB_HealthAndRun:
                return instantiateMonster.AddComponent<Behave_SW_HealthAndRun>();
            case MonsterBrain.MonstersBrainID.MB_HelpSkillAndFollowAttack:
                return instantiateMonster.AddComponent<Behave_SW_HealthAndRun>();
            case MonsterBrain.MonstersBrainID.MB_ExplosionAndFollowAttack:
                return instantiateMonster.AddComponent<Behave_SW_ExplosionAndFollowAttack>();
            case MonsterBrain.MonstersBrainID.MB_AroundAndFollowAttack:
                return instantiateMonster.AddComponent<Behave_SW_AroundAndFollowAttack>();
        }
        return null;
    }
    /// <summary>
    /// Enables the brain and gives it the target, path type, path (null if pathId is unknown) and
    /// start position. Ranges come from the MonsterItem when one exists, and the MA_Archer_Fly
    /// prefab is marked as flying.
    /// </summary>
    public void SetTheBrainData(MonsterBrain brain, int pathId, MonsterItem item, SpawnMonsterInfo smi, Vector3 pos, int ai)
    {
        brain.enabled = true;
        LinkedPointPathComponent lp = GetLinkedPointPath(pathId);
        Transform targetPos = null;
        if (m_MonsterTarget != null)
        {
            targetPos = m_MonsterTarget.transform;
        }
        brain.SetTargetAndPath(targetPos, smi.PathType, lp, pos);
        brain.m_MonsterBrainID = (MonsterBrain.MonstersBrainID)ai;

        if (item != null)
        {
            if (item.id == StaticData.MonsterPrefabID.MA_Archer_Fly)
            {
                brain.m_IsFly = true;
            }
            brain.SetTheRange(item.viewRange, item.helpRange, item.fightRange, item.maxFollowDis);
        }

    }
    /// <summary>
    /// Passes a monster that reached the target on to its owner's group; monsters without a player
    /// or group are ignored.
    /// </summary>
    public void OnMonsterCross(MonsterAttribute monster)
    {
        if (!monster)
            return;

        MonsterGroup mg = null;

        if (monster.m_Player != null)
        {
            if (MonsterSpawn.m_MonsterGroups.ContainsKey(monster.m_Player.m_GroupID))
            {
                mg = (MonsterGroup)MonsterSpawn.m_MonsterGroups[monster.m_Player.m_GroupID];
            }
            if (mg != null)
            {
                mg.OnMonsterCross(monster);
            }
        }
    }
    /// <summary>
    /// Ignored while a wave is still spawning, so deaths mid-wave never trigger the next step. It
    /// acts only once the local group's monster list is empty: after the last wave it reports game
    /// over and resets the index; otherwise it announces wave m_CurSpawnMonsterInfoIndex while the
    /// guard still has HP.
    /// </summary>
    public override void OnMonsterDead(MonsterAttribute monster)
    {
        if (m_Spawning)
            return;
        MonsterGroup mg = MonsterSpawn.getMonsterGroup();
        if (mg == null)
            return;

        if (mg.m_MonsterList.Count == 0)
        {
            // For example, with 5 waves, the index reaches 5 after the fifth wave, so the check is
            // 5 >= 5 and the game ends.
            if (m_CurSpawnMonsterInfoIndex >= m_MapSpawnMonsterInfo.GetSpawnMonsterInfos((int)m_DifficultyMode).Count)
            {
                string monsterIds = mg.GetKilledMonsterIDStr();
                m_CurSpawnMonsterInfoIndex = 0;
                PlayerInfo spIP = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
                SpawnPlayerInGroup.Instance.SendGameOver(warGUIcentre.Instance._watchmenHpCurValue, (int)spIP.CrystalCur, monsterIds);
                m_AutoSpawnNextTime = 0;
                m_Spawning = false;
            }
            else
            {
                // m_AutoSpawnNextTime of 0 means no timed auto start; the next wave then depends
                // on the notice.
                if (m_AutoSpawnNextTime > 0)
                {
                    Invoke("OnAutoSpawnNext", m_AutoSpawnNextTime);
                }

                if (warGUIcentre.Instance._watchmenHpCurValue > 0)
                {
                    if (Netbase.Singleton.m_IsPvPMode == GameValueDefine.PVP_PVE.PVE_FB)
                    {

                        // PVE_FB mode sends the notice through MonsterSpawn, and other modes
                        // through SpawnPlayerInGroup; both then set the countdown from the next
                        // wave's first entry.
                        MonsterSpawn.NoticeSpawnNextWave((int)m_AutoSpawnNextTime, 0, m_CurSpawnMonsterInfoIndex, (int)m_DifficultyMode);

                        int count = m_CurSpawnMonsterInfoIndex;
                        List<SpawnMonsterInfo> smwav = m_MapSpawnMonsterInfo.GetSpawnMonsterInfos((int)m_DifficultyMode, count);
                        SpawnMonsterInfo smtemp = smwav[0];

                        warGUIcentre.Instance.SetSpawnTime((int)smtemp.NextTime, smtemp.Desc);
                    }
                    else
                    {
                        SpawnPlayerInGroup.Instance.NoticeSpawnNextWave((int)m_AutoSpawnNextTime, m_CurSpawnMonsterInfoIndex, (int)m_DifficultyMode);

                        int count = m_CurSpawnMonsterInfoIndex;
                        List<SpawnMonsterInfo> smwav = m_MapSpawnMonsterInfo.GetSpawnMonsterInfos((int)m_DifficultyMode, count);
                        SpawnMonsterInfo smtemp = smwav[0];

                        warGUIcentre.Instance.SetSpawnTime((int)smtemp.NextTime, smtemp.Desc);
                    }
                }
            }
        }
    }

    /// <summary>
    /// In PvE mode 0 a game-over report is sent only when the guard's HP has reached 0. In other
    /// modes it is sent on every call with zero HP and zero crystals, and the killed-monster list
    /// is empty when there is no group.
    /// </summary>
    public override void CheckGameOver()
    {
        if (Netbase.Singleton.m_IsPvPMode == 0)
        {
            if (warGUIcentre.Instance._watchmenHpCurValue <= 0)
            {
                SpawnPlayerInGroup.Instance.SendGameOver(0, SpawnPlayerInGroup.Instance.GetLocalPlayerInfo() != null ? (int)SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().CrystalCur : 0,
                    MonsterSpawn.getMonsterGroup() != null ? MonsterSpawn.getMonsterGroup().GetKilledMonsterIDStr() : string.Empty);
            }
        }
        else
        {
            SpawnPlayerInGroup.Instance.SendGameOver(0, 0, MonsterSpawn.getMonsterGroup() != null ? MonsterSpawn.getMonsterGroup().GetKilledMonsterIDStr() : string.Empty);
        }
    }

    void OnAutoSpawnNext()
    {
        SpawnNextWave();
    }

    /// <summary>
    /// Detaches the handlers added in SyncMonster.
    /// </summary>
    public void DestroyMonster(MonsterAttribute monster)
    {
        if (!monster)
            return;

        monster.OnDoMonsterDead -= OnMonsterDead;
        monster.OnDoMonsterDestroy -= DestroyMonster;
    }


    /// <summary>
    /// Resets the client for a replay: it cancels the pending CheckChoice, restarts the GUI,
    /// restores the guard bar to guardHP of allHP and hides the game-over panel.
    /// </summary>
    public override void SyncReplayGameClt(int guardHP, int allHP)
    {
        CancelInvoke("CheckChoice");
        warGUIraceSelect.Instance._tempobj = null;
        warGUIcentre.Instance.GUIStartSwicth = true;
        if (warGUIcentre.Instance.GUIStartSwicth)
            warGUIcentre.Instance.GUIStart();

        PlayerInfo localPlayerInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        float resumeGuardFloatEnd = 0f;
        warGUIPveTc.Instance.m_defendSchedule.SetGuardHPProgress(guardHP, (int)resumeGuardFloatEnd, allHP);

        warGUI.showGameObj(warGUIPveOverPanel.Instance.gameObject, false);
    }


    /// <summary>
    /// Spawns after time seconds, but only if no wave is running and m_Waiting is still set;
    /// SpawnNextWave clears m_Waiting, so a wave started some other way in the meantime cancels
    /// this one.
    /// </summary>
    public IEnumerator WaitToAutoStart(float time)
    {
        m_Waiting = true;
        yield return new WaitForSeconds(time);
        if (!m_Spawning && m_Waiting)
        {
            SpawnNextWave();
        }
    }

    /// <summary>
    /// Does nothing while IsCanSpawn is false; -1 tells SpawnMonster to keep the current wave
    /// index.
    /// </summary>
    public void SpawnNextWave()
    {
        if (IsCanSpawn(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_GroupID))
        {
            m_GTimes = 0;
            m_Waiting = false;
            StartCoroutine(SpawnMonster(-1));

        }

    }
    /// <summary>
    /// Spawns every entry of the current wave. For each SpawnMonsterInfo it repeats SpawnCount
    /// times, spawning every name in MonsterNames and waiting SpawnTime / (SpawnCount * names)
    /// between monsters. For example, SpawnTime 10, SpawnCount 5 and 2 names give 10 monsters 1 s
    /// apart. Afterwards it clears m_Spawning and moves to the next wave.
    /// </summary>
    private IEnumerator SpawnMonster(int wavId)
    {
        // An index of -1 stops the coroutine before anything is spawned.
        if (m_CurSpawnMonsterInfoIndex == -1)
            yield break;
        m_Spawning = true;
        float nextCountTime = 1.0f;

        if (wavId >= 0)
        {
            m_CurSpawnMonsterInfoIndex = wavId;
        }

        List<SpawnMonsterInfo> smwav = m_MapSpawnMonsterInfo.GetSpawnMonsterInfos((int)m_DifficultyMode, m_CurSpawnMonsterInfoIndex);

        while (m_Spawning)
        {
            SpawnMonsterInfo smLast = null;

            // The wave description is shown only for the first wave in PvE mode 0, and ClearDesc
            // hides it 2 s later.
            if (Netbase.Singleton.m_IsPvPMode == 0 && m_CurSpawnMonsterInfoIndex == 0)
            {
                Invoke("ClearDesc", 2.0f);
                warGUIcentre.Instance.SetDescVisible(true, smwav[0].Desc);
            }

            foreach (SpawnMonsterInfo smi in smwav)
            {

                // The pre-increment runs SpawnCount passes: with SpawnCount 3 the counter takes 1,
                // 2, 3 and the loop exits at 4, then it is reset to 0.
                while (++m_CurTeamMonsterCount <= smi.SpawnCount)
                {

                    int count = smi.MonsterNames.Length;
                    nextCountTime = smi.SpawnTime / (smi.SpawnCount * count);

                    foreach (string monsterName in smi.MonsterNames)
                    {

                        MonsterInfo monster = new MonsterInfo();
                        monster.m_GroupID = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_GroupID;
                        monster.m_Team = m_CurSpawnMonsterInfoIndex;
                        monster.m_MonsterPrefabName = monsterName;
                        monster.m_Camp = PlayerCamp.playerCamp.PC_Monster;
                        monster.m_position = smi.GetPosition();
                        // Each monster gets a freshly allocated role id, which SyncMonster
                        // registers as its object id.
                        monster.objid = RoleInfo.AllocateRoleID();
                        monster.m_PathId = smi.GetSpawnMonsterPathId(monsterName);
                        monster.m_BrainId = smi.GetSpawnMonsterBrainId(monsterName);
                        SyncMonster(monster);
                        yield return new WaitForSeconds(nextCountTime);
                        if (!m_Spawning)
                        {
                            yield return null;
                        }
                    }
                }
                m_CurTeamMonsterCount = 0;
                smLast = smi;
            }
            // m_Spawning is cleared here, so the outer loop runs once per call; only then can
            // OnMonsterDead and IsCanSpawn move to the next wave.
            m_Spawning = false;
            m_CurSpawnMonsterInfoIndex++;
        }//end while
    }
    /// <summary>
    /// Hides the wave description; it is cancelled first so that repeated scheduling leaves no
    /// pending call.
    /// </summary>
    void ClearDesc()
    {
        CancelInvoke("ClearDesc");
        warGUIcentre.Instance.SetDescVisible(false, string.Empty);
    }

}
