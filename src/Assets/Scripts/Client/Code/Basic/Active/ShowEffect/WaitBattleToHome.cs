/*
 * Polls every half second, starting 0.1 seconds after creation, until EffectPools is alive again;
 * it then stops and plays one queued effect, whose finish callback plays the rest.
 */
using UnityEngine;

public class WaitBattleToHome : MonoBehaviour
{
    void Awake()
    {
        InvokeRepeating("WaitToHome", 0.1f, 0.5f);
    }

    void WaitToHome()
    {
        if (!EffectPools.isDestroy)
        {
            CancelInvoke("WaitToHome");
            var item = EffectPools.waitList.Dequeue();
            EffectPools._PlayNow(item.doAction, item.playOK, item.type, item.waitPlayDelegate);
        }       
    }
}
