/*
 * Shows an effect object once the wait of an online-time or monthly-pay event has run out. On
 * enable it hides the effect, polls once a second until event definitions exist, and starts one
 * countdown for each of the two events that is present. Whichever countdown reaches zero first
 * turns the effect on.
 */
using UnityEngine;
using System.Collections;

public class GiftTime : MonoBehaviour
{
    public GameObject effect;

    void OnEnable()
    {
        effect.SetActive(false);
        StartCoroutine(CheckInit());
    }
    //计算时间
    void StartEventCheckTime(GameEvent_new gEvent)
    {
        if (UserEventData.userEvents.ContainsKey(gEvent.id))
        {
            UserEventData data = UserEventData.userEvents[gEvent.id];
            // Remaining seconds are the event's duration minus the time passed since startTime.
            int waitTime = (int)(data.GetTime(-1) - (StringUtil.CurrentTime(StringUtil.DateDefine.Second) - data.startTime));
            StartCoroutine(CalcTime(waitTime));
        }
    }

    IEnumerator CheckInit()
    {
        while (GameEvent_new.gameEventMap.Count == 0)
        {
            yield return new WaitForSeconds(1);
        }
        if (GameEvent_new.gameEventMap.ContainsKey(GameEnum.GameEventType.EVENTTYPE_ONLINE_TIME))
        {
            StartEventCheckTime(GameEvent_new.gameEventMap[GameEnum.GameEventType.EVENTTYPE_ONLINE_TIME]);
        }
        if (GameEvent_new.gameEventMap.ContainsKey(GameEnum.GameEventType.EVENTTYPE_PayMonth))
        {
            StartEventCheckTime(GameEvent_new.gameEventMap[GameEnum.GameEventType.EVENTTYPE_PayMonth]);
        }
    }

    public IEnumerator CalcTime(int waitTime)
    {
        while (true)
        {
            waitTime--;
            int sec = waitTime % 60;
            int min = waitTime / 60;
            int hour = min / 60;
            // True once the decremented value drops below 1; e.g. a wait of -5 becomes -6, giving
            // sec -6 and min 0, so the effect shows at once.
            if (sec < 1 && min < 1 && hour < 1)
            {
                effect.SetActive(true);
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }
}
