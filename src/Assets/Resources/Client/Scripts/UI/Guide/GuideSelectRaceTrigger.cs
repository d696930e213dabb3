/*
 * A guide trigger that completes its step once SpawnPlayerInGroup raises OnSelectRace. It
 * subscribes when it starts and unsubscribes both when the step completes and when it stops. Each
 * access is wrapped, so an exception, such as one from a missing instance, only logs an error.
 */
using UnityEngine;

public class GuideSelectRaceTrigger : GuideTrigger
{
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        try
        {
            SpawnPlayerInGroup.Instance.OnSelectRace += OnSelectRace;
        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }

    }
    public override void OnGuideStepOk()
    {
        base.OnGuideStepOk();
        try
        {
            SpawnPlayerInGroup.Instance.OnSelectRace -= OnSelectRace;
        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }

    }

    public override void StopTrigger()
    {
        base.StopTrigger();
        try
        {
            SpawnPlayerInGroup.Instance.OnSelectRace -= OnSelectRace;
        }
        catch
        {
            Debug.LogError("no player or player no playerInput!");
        }

    }

    /// <summary>
    /// The race value is ignored; any selection completes the step.
    /// </summary>
    void OnSelectRace(int race)
    {
        OnGuideStepOk();
    }
}
