/*
 * Static front for prop cooldowns: its static initializer creates one PropCDTimer on a new
 * GameObject, and both methods forward to it.
 */
using UnityEngine;

/// <summary>
/// 道具CD计时
/// </summary>
static class CDTimeThread
{
    private static PropCDTimer callback = new GameObject("PropCDTimer").AddComponent<PropCDTimer>();

    public static void SetPropCDTimer(int cdId, long subCDTime, long cdTime)
    {
        callback.SetPropCDTime(cdId, subCDTime, cdTime);
    }

    public static void AddCDTimerComponent(int propId, UIFilledSprite filled)
    {
        // Id 0 returns early; a propCDId of -1 attaches nothing.
        if (propId == 0)
        {
            return;
        }
        PropItem propItem = PropItemHelper.GetGamePropItem(propId);
        if (propItem.propCDId != -1)
        {
            callback.AddCDTimeComponent(propItem.propCDId, filled);
        }
    }
}
