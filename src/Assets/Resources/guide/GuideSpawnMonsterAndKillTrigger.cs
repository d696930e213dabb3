/*
 * Guide step that starts monster spawning and completes when the PvE game-over event fires. If any
 * of that setup throws, m_Started is set so the group-login handler redoes the spawning and the
 * game-over subscription later.
 */
using UnityEngine;

public class GuideSpawnMonsterAndKillTrigger : GuideTrigger
{
    bool m_Started;
	public bool m_IsSpawnMonster = true;
	public override void StartTrigger(GuideModel model = null)
    {
        try
        {
            // When GetInstance(0) returns null without throwing, m_Started keeps its earlier
            // value, so a first start schedules no retry.
            if (MonsterSpawn.GetInstance(0))
            {
                if (m_IsSpawnMonster)
                    MonsterSpawn.GetInstance(0).StartSpawnMonster();
                if (SpawnPlayerInGroup.Instance)
                    SpawnPlayerInGroup.Instance.OnPveGameOver += OnGameOver;
                m_Started = false;
            }
        }
        catch
        {
            // True here means setup still has to be done by OnNetWorkLoginGroupOk.
            m_Started = true;
        }
        if (SpawnPlayerInGroup.Instance)
            SpawnPlayerInGroup.Instance.OnNetWorkLoginGroupOk += OnNetWorkLoginGroupOk;
        base.StartTrigger(model);
    }

    public void OnNetWorkLoginGroupOk()
    {
        if (m_Started)
        {
            if (m_IsSpawnMonster)
                MonsterSpawn.GetInstance(0).StartSpawnMonster();
            SpawnPlayerInGroup.Instance.OnPveGameOver += OnGameOver;
        }
    }

    public void OnGameOver(int winOrLose, int exp, int money, int teamKill,
        int killCount, int deadCount, int morphCount, int helpCount, int guardHp, float expPer,
        int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode, int vipExp, int vipMoney, string cj)
    {
        // The match results are ignored; any game over, won or lost, finishes the step.
        OnGuideStepOk();
    }
}
