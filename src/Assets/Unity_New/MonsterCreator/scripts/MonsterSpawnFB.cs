/*
 * Runs a looping wave spawner for a local monster group, with bosses whose death ends the game.
 * CltStartSpawnMonster waits until monster assets are loaded, then starts the SpawnMonster
 * coroutine, which walks the wave list by m_CurSpawnMonsterInfoIndex and creates each monster
 * through SyncMonster. When a wave finishes, NoticeSpawnNextWave0 schedules AutoStartNextWave,
 * which starts the next wave. When the index runs past the last wave, round grows, the list
 * restarts and later passes spawn only type 0 entries at higher levels. The inherited m_Spawning
 * flag is shared by all of these; clearing it from a death handler stops the running coroutine at
 * its next check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterSpawnFB : MonsterSpawn
{

    public LinkedPointPathComponent[] m_PointPath;

    public LinkedPointPathComponent[] m_PointPathFly;

    /// <summary>
    /// Counts how often the wave list has wrapped back to index 0. It is added to each monster's
    /// level and, once above zero, makes SpawnMonster skip entries whose MonsterType is not 0.
    /// </summary>
    int round = 0;
    float score = 0;

    //-1----怪物组支线和主线目标没出现，冻结刷怪
    int m_CurSpawnMonsterInfoIndex = 0;

    float m_AutoSpawnNextTime = 0.0f;


    string m_SubPath = "monster/";

    public static int MSFBCount = 0;

    /// <summary>
    /// Every spawned monster with MonsterType 2 is added here. IsAllBossDead removes dead entries
    /// from it, and after each finished wave every monster still in it gains one level.
    /// </summary>
    List<MonsterAttribute> monsterBoss = new List<MonsterAttribute>();


    #region Monster Dead

    /// <summary>
    /// Subscribed to each spawned MonsterAttribute's death event in SyncMonster. It ends the game
    /// with a result of 100 when the dying monster is the last tracked boss.
    /// </summary>
    public override void OnMonsterDead(MonsterAttribute monster)
    {
        MonsterGroup mg = getMonsterGroup();


        if (mg == null)
            return;

        if (IsAllBossDead(monster))
        {
            string killedMonsterIDstr = mg.GetKilledMonsterIDStr();
            // The index goes back to 0 rather than -1, so the wave list can restart if spawning is
            // started again.
            m_CurSpawnMonsterInfoIndex = 0;

            PlayerInfo localInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            SpawnPlayerInGroup.Instance.SendGameOver(100, (int)localInfo.CrystalCur, killedMonsterIDstr);
            
            m_AutoSpawnNextTime = 0.0f;
            // Clearing the flag makes the running SpawnMonster coroutine leave its loops after its
            // current wait, without finishing the wave or scheduling another one.
            m_Spawning = false;
        }

    }
    /// <summary>
    /// Ends the game with a result of -1 when the role that died belongs to the local player and is
    /// not a robot. Other roles are ignored.
    /// </summary>
    public override void OnRoleDead(RoleAttributeBase role)
    {
        MonsterGroup mg = getMonsterGroup();


        if (mg == null)
            return;

        if (role.IsMine() && !role.IsRobot())
        {
            string killedMonsterIDstr = mg.GetKilledMonsterIDStr();
            m_CurSpawnMonsterInfoIndex = 0;

            PlayerInfo localInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            SpawnPlayerInGroup.Instance.SendGameOver(-1, (int)localInfo.CrystalCur, killedMonsterIDstr);
            
            m_AutoSpawnNextTime = 0.0f;
            m_Spawning = false;
        }

    }

    /// <summary>
    /// Returns true only when the list holds exactly this one monster. Otherwise it removes the
    /// monster if present and returns false. With bosses A and B: A dies, so A is removed and the
    /// result is false; then B dies, the count is 1 and B matches, so the result is true. B stays
    /// in the list. With an empty list the result is always false.
    /// </summary>
    public bool IsAllBossDead(MonsterAttribute monster)
    {
        if (monsterBoss.Count == 1 && monsterBoss[0] == monster)
        {
            return true;
        }
        else
        {
            if (monsterBoss.Contains(monster))
                monsterBoss.Remove(monster);

            return false;
        }
    }

    /// <summary>
    /// Wired to each monster's destroy event. It unsubscribes both handlers that SyncMonster added,
    /// so a destroyed monster no longer calls back into this spawner. The Unity bool test returns
    /// early for null or already-destroyed objects.
    /// </summary>
    public void DestroyMonster(MonsterAttribute monster)
    {
        if (!monster)
            return;

        monster.OnDoMonsterDead -= OnMonsterDead;
        monster.OnDoMonsterDestroy -= DestroyMonster;
    }

    #endregion
    
    #region Monster Spawn
    public override void CltStartSpawnMonster()
    {
        // Re-invokes itself every 0.5 seconds until all monsters are loaded. The CancelInvoke
        // beforehand keeps only one pending retry.
        if (!MonsterSpawn.IsAllMonsterLoadOk())
        {
            CancelInvoke("CltStartSpawnMonster");
            Invoke("CltStartSpawnMonster", 0.5f);
            return;
        }

        PlayerInfo localInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        MonsterGroup mg = null;
        // The local group's MonsterGroup is created here, with -1, if none exists, so the lookups
        // in SyncMonster find it.
        if (MonsterSpawn.m_MonsterGroups.ContainsKey(localInfo.m_GroupID))
        {
            mg = MonsterSpawn.m_MonsterGroups[localInfo.m_GroupID];
        }
        else
        {
            mg = new MonsterGroup(localInfo.m_GroupID, -1);
            MonsterSpawn.m_MonsterGroups.Add(localInfo.m_GroupID, mg);
        }
        SpawnNextWave();

        StartSpawn();

    }

    public void SpawnNextWave()
    {
        if (IsCanSpawn(0))
        {
            StartCoroutine(SpawnMonster(-1));
        }
    }


    /// <summary>
    /// The group id is ignored. Spawning is allowed only while no wave is running.
    /// </summary>
    public override bool IsCanSpawn(int groupId)
    {
        return !m_Spawning;
    }
    /// <summary>
    /// Counts the copies of the current entry spawned so far. It is reset to 0 after each entry.
    /// </summary>
    int m_CurTeamMonsterCount = 0;
    /// <summary>
    /// The wavId is an explicit wave index when 0 or more. The -1 passed by SpawnNextWave keeps the
    /// current index.
    /// </summary>
    IEnumerator SpawnMonster(int wavId)
    {

        // Returns at once when a wave is already running or when the index holds the -1 freeze
        // value.
        if (!m_Spawning && m_CurSpawnMonsterInfoIndex != -1)
        {

            m_Spawning = true;

            float nextCountTime = 1;
            if (wavId >= 0)
            {
                m_CurSpawnMonsterInfoIndex = wavId;
            }

            List<SpawnMonsterInfo> smwav = m_MapSpawnMonsterInfo.GetSpawnMonsterInfos(-1, m_CurSpawnMonsterInfoIndex);

            // An empty or missing wave means the list has been passed. For example, with waves 0
            // to 2, index 3 finds nothing, so round goes from 0 to 1 and wave 0 is loaded again.
            if (smwav == null || smwav.Count <= 0)
            {
                round++;
                m_CurSpawnMonsterInfoIndex = 0;
                smwav = m_MapSpawnMonsterInfo.GetSpawnMonsterInfos(-1, m_CurSpawnMonsterInfoIndex);

            }
            // Each path through the body clears m_Spawning, either at the end of the wave or
            // through a death handler, so this loop runs one pass per call.
            while (m_Spawning)
            {
                SpawnMonsterInfo smLast = null;
                foreach (var smi in smwav)
                {
                    smLast = smi;
                    // smLast is set before this skip, so the delay of the last entry is used even
                    // when that entry was skipped.
                    if (round > 0 && smi.MonsterType != 0)
                        continue;


                    // With the pre-increment, a SpawnCount of 3 runs with counter values 1, 2 and
                    // 3 and stops at 4. A SpawnCount of 0 spawns nothing.
                    while (++m_CurTeamMonsterCount <= smi.SpawnCount)
                    {
                        int count = smi.MonsterNames.Length;
                        // The entry's SpawnTime is spread evenly over every monster it creates.
                        // With a SpawnTime of 10, a SpawnCount of 2 and five names, each monster
                        // is followed by a 10 / (2 * 5) = 1 second wait.
                        nextCountTime = smi.SpawnTime / (smi.SpawnCount * count);
                        foreach (var monsterName in smi.MonsterNames)
                        {
                            MonsterInfo monster = new MonsterInfo();
                            monster.m_GroupID = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_GroupID;
                            // The wave index is stored as the team. SyncMonster uses it to look up
                            // this entry again and to show the wave number.
                            monster.m_Team = m_CurSpawnMonsterInfoIndex;

                            monster.m_MonsterPrefabName = monsterName;
                            monster.m_Camp = PlayerCamp.playerCamp.PC_Monster;
                            monster.m_position = smi.GetPosition();
                            monster.objid = RoleInfo.AllocateRoleID();
                            monster.m_PathId = smi.GetSpawnMonsterPathId(monsterName);
                            monster.m_BrainId = smi.GetSpawnMonsterBrainId(monsterName);


                            // This overload passes -1 as the difficulty mode, which matches the -1
                            // used to fetch the wave list.
                            SyncMonster(monster, round);
                            yield return new WaitForSeconds(nextCountTime);
                            // The flag is checked after every wait, so a game over set during the
                            // wait stops spawning.
                            if (!m_Spawning)
                                break;
                        }

                        if (!m_Spawning)
                            break;
                    }


                    // Reached both after a full entry and after a break. The reset keeps the
                    // counter from carrying a stale value into the next entry.
                    m_CurTeamMonsterCount = 0;
                    yield return new WaitForSeconds(smi.NextTime);
                    if (!m_Spawning)
                        break;

                }

				// Reached with the flag still set only when every entry ran to completion.
				if (m_Spawning == true) {
					m_CurSpawnMonsterInfoIndex ++;
					// Bosses left alive from earlier waves grow one level for each finished wave.
					foreach (MonsterAttribute mos in monsterBoss) {
						
						mos.UpdateMonsterLvAttribute(mos.m_Level + 1);
					}
                    // The flag is cleared before the notice, so a next wave that the notice
                    // triggers passes IsCanSpawn.
                    m_Spawning = false;
                
                    if (smLast != null)
                        NoticeSpawnNextWave0(smLast.NextTime, round, m_CurSpawnMonsterInfoIndex, -1);
				}
            }

        }




    }

    #endregion

    /// <summary>
    /// Shows the countdown and wave number in the war GUI, schedules AutoStartNextWave after
    /// nextWaveTime seconds, or 0.1 seconds when that value is 0 or less, and then runs the base
    /// notice.
    /// </summary>
    public override void NoticeSpawnNextWave0(float nextWaveTime, int round, int waveNum, int difficultyMode)
    {
        warGUIcentre.Instance.WaveValue(GameValueDefine.PVP_PVE.PVE_FB, (int)nextWaveTime,
            waveNum, difficultyMode);

        if (nextWaveTime > 0)
        {
            Invoke("AutoStartNextWave", nextWaveTime);
        }
        else
        {
            Invoke("AutoStartNextWave", 0.1f);
        }
        
		base.NoticeSpawnNextWave0 (nextWaveTime, round, waveNum, difficultyMode);
    }

    /// <summary>
    /// Starts the next wave only in stand-alone configuration or in the network single mode.
    /// Otherwise nothing is started here.
    /// </summary>
    void AutoStartNextWave()
    {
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

    #region  Sync
    /// <summary>
    /// Looks up the group given in the info. When it exists, forwards the fields to the round-aware
    /// overload with a difficulty mode of -1. When it is missing, the call does nothing.
    /// </summary>
    public void SyncMonster(MonsterInfo monsterInfo, int round)
    {
        MonsterGroup mg = getMonsterGroup(monsterInfo.m_GroupID);
        if (mg != null)
        {
            SyncMonster(RoleInfo.SelfObjID, monsterInfo.m_RoleID, monsterInfo.objid, monsterInfo.m_Team, (int)monsterInfo.m_Camp, monsterInfo.m_MonsterPrefabName, -1, monsterInfo.m_position, monsterInfo.m_BrainId, monsterInfo.m_PathId, round);
        }

    }

    /// <summary>
    /// Same forwarding as above, but to the overload without a round, which uses the entry's base
    /// level.
    /// </summary>
    public void SyncMonster(MonsterInfo monsterInfo)
    {
        MonsterGroup mg = getMonsterGroup(monsterInfo.m_GroupID);
        if (mg != null)
        {
            SyncMonster(RoleInfo.SelfObjID, monsterInfo.m_RoleID, monsterInfo.objid, monsterInfo.m_Team, (int)monsterInfo.m_Camp, monsterInfo.m_MonsterPrefabName, -1, monsterInfo.m_position, monsterInfo.m_BrainId, monsterInfo.m_PathId);
        }

    }

    /// <summary>
    /// Builds one monster locally. It finds or creates the local group, instantiates the prefab,
    /// registers it by objid, sets equipment, attributes, events and brain from the matching wave
    /// entry, and records bosses.
    /// </summary>
    public void SyncMonster(int player, long roleID, int objid, int team, int camp, string monsterPrefabName, int difficultyMode, Vector3 pos, int ai, int pathId, int round)
    {

        if (warGUIcentre.Instance)
        {
            warGUIcentre.Instance.ShowWaveValue(team);
        }
        MonsterGroup mg = null;
        PlayerInfo localInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (localInfo != null)
        {
            int monsterGroupId = localInfo.m_GroupID;


            // The group is keyed by the local player's group, not by the info's group id. A newly
            // created group gets the players of the local player's group.
            if (MonsterSpawn.m_MonsterGroups.ContainsKey(monsterGroupId))
            {
                mg = MonsterSpawn.m_MonsterGroups[monsterGroupId];
            }
            else
            {
                mg = new MonsterGroup(monsterGroupId, difficultyMode);
                MonsterSpawn.m_MonsterGroups.Add(monsterGroupId, mg);
                mg.SetPlayerList(SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(SpawnPlayerInGroup.Instance.GetLocalPlayer()));
            }




            if (mg != null)
            {
                GameObject instantiateMonster = null;
                GameObject prefab = GetMonsterPrefabWithName(monsterPrefabName);
                instantiateMonster = Spawner_c.Spawn(prefab, pos, this.transform.rotation);
                // A prefab without Locomotion_Base throws here. The catch logs a warning and the
                // setup continues.
                try
                {
                    instantiateMonster.GetComponent<Locomotion_Base>().enabled = true;
                    if (instantiateMonster.GetComponent<NavMeshAgent>())
                    {
                        instantiateMonster.GetComponent<NavMeshAgent>().enabled = true;
                    }
                }
                catch
                {
                    Debug.LogWarning("There was no Locomotion Component in the Monster!" + instantiateMonster.name);
                }

                ObjectExtend.RegObject(instantiateMonster, objid);
                // The entry is fetched by difficulty, team (the wave index) and prefab name. Its
                // size, level, drop, type and path type are all read below.
                SpawnMonsterInfo smi = m_MapSpawnMonsterInfo.GetSpawnMonsterInfo(difficultyMode, team, monsterPrefabName);

                mg.SpawnMonster(player, roleID, objid, monsterGroupId, team, camp, monsterPrefabName, instantiateMonster, 1);

                CharacterEquipments charEquip = instantiateMonster.GetComponent<CharacterEquipments>();
                if (charEquip)
                {
                    charEquip.InitCharacterEquientComponent(charEquip.m_Occupation, null, null, true, smi.size);

                }
                MonsterAttribute monsterTmp = instantiateMonster.GetComponent<MonsterAttribute>();
                if (monsterTmp)
                {
                    monsterTmp.InitMonsterPrefab();
                    instantiateMonster.GetComponent<Locomotion_Point>().InitAnimation();
                    //add the dead and the destroy events
                    MonsterItem m_Item = MonsterInfoHelper.GetMonsterItem(monsterTmp.m_MonsterPrefabID);
                    // Death and destroy handlers are attached to each monster. DestroyMonster
                    // removes them again.
                    monsterTmp.OnDoMonsterDead += OnMonsterDead;
                    monsterTmp.OnDoMonsterDestroy += DestroyMonster;

                    // The level gains the wrap count, so an entry with MonsterLv 5 spawns at level
                    // 7 in round 2.
                    monsterTmp.InitMonsterAttribute(smi.MonsterLv + round, smi.DropId, difficultyMode);
                    monsterTmp.m_MonsterType = (MonsterAttribute.MonsterType)smi.MonsterType;
                    warGUIcentre.Instance.AddObject(instantiateMonster, warGUIcentre.MapMark.Monster);

					//a multi monster can only have one brain
                    MonsterBrain[] tmpBrains = instantiateMonster.GetComponents<MonsterBrain>();
                    // Prefabs without a brain get one added from the ai id. Prefabs with several
                    // brains configure only the first brain whose id matches ai and leave the
                    // others as they are.
                    if (tmpBrains.Length == 0)
                    {
                        MonsterBrain brain = GetAIClass((MonsterBrain.MonstersBrainID)ai, instantiateMonster);
                        SetTheBrainData(brain, pathId, m_Item, smi, pos, ai);
                    }
                    else
                    {
                        foreach (MonsterBrain tmpBrain in tmpBrains)
                        {
                            if (ai == (int)tmpBrain.m_MonsterBrainID)
                            {
                                SetTheBrainData(tmpBrain, pathId, m_Item, smi, pos, ai);
                                break;
                            }
                        }
                    }
                    // Type 2 entries become tracked bosses whose last death triggers the game
                    // over.
                    if (smi.MonsterType == 2)
                    {
                        monsterBoss.Add(monsterTmp);
                    }
                }
            }
            else
            {
                Debug.LogError("There is no MonsterGroup !");
            }
        }
        else
        {
            Debug.LogWarning("There is no spawnPlayerInGroup !");
        }
    }
    #endregion
    /// <summary>
    /// A variant of the round overload: no NavMeshAgent or equipment setup, no monster type or map
    /// mark, no round added to the level, and no error log when the group is missing.
    /// </summary>
    public override void SyncMonster(int player, long roleID, int objid, int team, int camp, string monsterPrefabName, int difficultyMode, Vector3 pos, int ai, int pathId)
    {

        if (warGUIcentre.Instance)
        {
            warGUIcentre.Instance.ShowWaveValue(team);
        }
        MonsterGroup mg = null;
        PlayerInfo localInfo = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        if (localInfo != null)
        {
            int monsterGroupId = localInfo.m_GroupID;


            if (MonsterSpawn.m_MonsterGroups.ContainsKey(monsterGroupId))
            {
                mg = MonsterSpawn.m_MonsterGroups[monsterGroupId];
            }
            else
            {
                mg = new MonsterGroup(monsterGroupId, difficultyMode);
                MonsterSpawn.m_MonsterGroups.Add(monsterGroupId, mg);
                mg.SetPlayerList(SpawnPlayerInGroup.Instance.GetPlayerInfosInGroup(SpawnPlayerInGroup.Instance.GetLocalPlayer()));
            }
            if (mg != null)
            {
                GameObject instantiateMonster = null;
                GameObject prefab = GetMonsterPrefabWithName(monsterPrefabName);
                instantiateMonster = Spawner_c.Spawn(prefab, pos, this.transform.rotation);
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

                mg.SpawnMonster(player, roleID, objid, monsterGroupId, team, camp, monsterPrefabName, instantiateMonster, 1);

                MonsterAttribute monsterTmp = instantiateMonster.GetComponent<MonsterAttribute>();
                if (monsterTmp)
                {


                    monsterTmp.InitMonsterPrefab();
                    instantiateMonster.GetComponent<Locomotion_Point>().InitAnimation();
                    //add the dead and the destroy events
                    MonsterItem m_Item = MonsterInfoHelper.GetMonsterItem(monsterTmp.m_MonsterPrefabID);
                    monsterTmp.OnDoMonsterDead += OnMonsterDead;
                    monsterTmp.OnDoMonsterDestroy += DestroyMonster;

                    monsterTmp.InitMonsterAttribute(smi.MonsterLv, smi.DropId, difficultyMode);

                    MonsterBrain[] tmpBrains = instantiateMonster.GetComponents<MonsterBrain>();
                    if (tmpBrains.Length == 0)
                    {
                        MonsterBrain brain = GetAIClass((MonsterBrain.MonstersBrainID)ai, instantiateMonster);
                        SetTheBrainData(brain, pathId, m_Item, smi, pos, ai);
                    }
                    else
                    {
                        foreach (MonsterBrain tmpBrain in tmpBrains)
                        {
                            if (ai == (int)tmpBrain.m_MonsterBrainID)
                            {
                                SetTheBrainData(tmpBrain, pathId, m_Item, smi, pos, ai);
                                break;
                            }
                        }
                    }
                    if (smi.MonsterType == 2)
                    {
                        monsterBoss.Add(monsterTmp);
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
    /// Adds the behaviour component for the brain id and returns it. MB_HelpSkillAndFollowAttack
    /// adds the same Behave_SW_HealthAndRun component as MB_HealthAndRun. Any other id adds nothing
    /// and returns null.
    /// </summary>
    MonsterBrain GetAIClass(MonsterBrain.MonstersBrainID ai, GameObject instantiateMonster)
    {
        switch (ai)
        {
            case MonsterBrain.MonstersBrainID.MB_FollowAttack:
                {
                    return instantiateMonster.AddComponent<Behave_SW_FollowAttack>();
                }
            case MonsterBrain.MonstersBrainID.MB_HitAndRun:
                {
                    return instantiateMonster.AddComponent<Behave_SW_HitAndRun>();
                }
            case MonsterBrain.MonstersBrainID.MB_BossBrain:
                {
                    return instantiateMonster.AddComponent<Behave_SW_BossAroundAndAttack>();
                }
            case MonsterBrain.MonstersBrainID.MB_HealthAndRun:
                {
                    return instantiateMonster.AddComponent<Behave_SW_HealthAndRun>();
                }
            case MonsterBrain.MonstersBrainID.MB_HelpSkillAndFollowAttack:
                {
                    return instantiateMonster.AddComponent<Behave_SW_HealthAndRun>();
                }
            case MonsterBrain.MonstersBrainID.MB_ExplosionAndFollowAttack:
                {
                    return instantiateMonster.AddComponent<Behave_SW_ExplosionAndFollowAttack>();
                }
            case MonsterBrain.MonstersBrainID.MB_AroundAndFollowAttack:
                {
                    return instantiateMonster.AddComponent<Behave_SW_AroundAndFollowAttack>();
                }
            default:
                {
                    return null;
                }
        }
    }

    /// <summary>
    /// Enables the brain and gives it the spawn point and path type without a target. Type 0
    /// monsters get the local player as their threat, the ai id is stored on the brain, and the
    /// ranges come from the monster item when one is found.
    /// </summary>
    public void SetTheBrainData(MonsterBrain brain, int pathId, MonsterItem item, SpawnMonsterInfo smi, Vector3 pos, int ai)
    {
        brain.enabled = true;
        brain.SetTargetAndPath(null, smi.PathType, null, pos);
        if (smi.MonsterType == 0)
        {
            brain.SetTheThreatList(SpawnPlayerInGroup.Instance.GetLocalPlayerInfo().m_RoleAttribute);
        }
        brain.m_MonsterBrainID = (MonsterBrain.MonstersBrainID)ai;
        if (item != null)
        {
            // Only the MA_Archer_Fly prefab id turns on the fly flag. Every other item leaves the
            // flag unchanged.
            if (item.id == StaticData.MonsterPrefabID.MA_Archer_Fly)
            {
                brain.m_IsFly = true;
            }
            brain.SetTheRange(item.viewRange, item.helpRange, item.fightRange, item.maxFollowDis);
        }
    }


}
