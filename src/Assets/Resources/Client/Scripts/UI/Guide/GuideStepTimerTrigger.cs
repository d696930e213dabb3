/*
 * A guide step that advances after timerSecond seconds, or at once when that is zero. While a
 * timer runs, a marker string sits in the static lists, so isNotFinished reports true to other
 * code. On advance, each object in timerOverHiddeObjectName has its collider turned off through
 * SetLock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuideStepTimerTrigger : GuideStepTrigger
{
    public int timerSecond;
    public string[] timerOverHiddeObjectName;

    public static List<string> lists = new List<string>();

    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);
        if (timerSecond == 0)
        {
            NextStep(this.gameObject);
        }
        else
        {
            StartCoroutine(TimerSecond());
            lists.Add("guide_timer_not_finished");//用于'引导阻止玩家返回大厅面板打开'
        }


    }

    public override void NextStep(GameObject obj)
    {
        foreach (var item in timerOverHiddeObjectName)
        {
            GuideStepModel.SetLock(item, false, false);
        }
        base.NextStep(obj);
    }

    IEnumerator TimerSecond()
    {
        yield return new WaitForSeconds(timerSecond);
        NextStep(this.gameObject);

        // Removed only after NextStep returns. With two timers running, lists holds two copies;
        // Remove drops one, and isNotFinished stays true until both have finished.
        lists.Remove("guide_timer_not_finished");
    }


    public static bool isNotFinished()
    {
        return lists.Contains("guide_timer_not_finished");
    }
}
