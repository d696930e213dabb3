/*
 * Guide step that starts monster spawning, shows the KeyGHint hint and completes on either the
 * next-wave notice or PvE game over. Both handlers are unsubscribed in OnGuideStepOk after the
 * base completion, so only the first of the two events finishes the step.
 */
using UnityEngine;

public class GuideSpawnMonsterTrigger : GuideTrigger
{
    public string iconName;
    
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        // Setup failures are only logged; handlers that were not registered then cannot complete
        // the step.
        try
        {
            MonsterSpawn.GetInstance(0).StartSpawnMonster();
            SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave += OnNoticeSpawnNextWave;
            SpawnPlayerInGroup.Instance.OnPveGameOver += OnGameOver;
            HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, false, 0);
        }
        catch
        {
            Debug.LogWarning("There was no MonsterSpawnPosition or warGUIcentre Instance there!");
        }
    }

    public void OnNoticeSpawnNextWave(GameValueDefine.PVP_PVE gMode, int time, int wave, int difficultyMode)
    {
        // Completion runs before the hint is added, so the KeyGHint hint is shown again after the
        // step closes.
        OnGuideStepOk();
        HintManage.Instance.AddHintGv(HintManage.warGuiHint.KeyGHint, false, 0);
    }

    public void OnGameOver(int winOrLose, int exp, int money, int teamKill,
        int killCount, int deadCount, int morphCount, int helpCount, int guardHp, float expPer,
        int levUpExp, int monsterCounts, float mapStar, int mapId, int gameMode, int vipExp, int vipMoney, string cj)
    {
        OnGuideStepOk();
    }

    public override void OnGuideStepOk()
    {
        base.OnGuideStepOk();
        SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave -= OnNoticeSpawnNextWave;
        SpawnPlayerInGroup.Instance.OnPveGameOver-= OnGameOver;
    }
}
