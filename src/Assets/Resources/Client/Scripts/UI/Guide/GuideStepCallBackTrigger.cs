/*
 * A guide step that advances when a named Messenger message arrives. Unless enableClickToNextStep
 * is set, clicks on its arrow objects do not advance it. Awake maps callType to callback in the
 * static cblist, and StartTrigger listens for that message. Other code calls Broadcast with a
 * CALL_BACK_TYPE to fire the mapped message. NextStepCall removes the message and the map entry,
 * then advances.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideStepCallBackTrigger : GuideStepTrigger
{

    public enum CALL_BACK_TYPE
    {
        FRIEND,
        PACKET,
        STRONG_STAR,
        STRONG_EQUIP,
        STRONG_GEM,
        STRONG_SYNTHESIS,
        OK,
        STRONG_TRAP,
        MELTING_GEM,
        PVE_ROOM_MAP_CLICK,
        PVE_ROOM_MAP_OK,
        USE_TRAP,
        USE_ROLE_CARD,
    }
    public GuideStepCallBackTrigger.CALL_BACK_TYPE callType;

    public bool enableClickToNextStep = false;
    public string callback = string.Empty;

    /// <summary>
    /// Shared by every instance; a later Awake with the same callType overwrites the message name
    /// stored earlier.
    /// </summary>
    public static Dictionary<GuideStepCallBackTrigger.CALL_BACK_TYPE, string> cblist = new Dictionary<GuideStepCallBackTrigger.CALL_BACK_TYPE,string>();

    protected override void Awake()
    {
        base.Awake();
        cblist[callType] = callback;
    }
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);

        if (!string.IsNullOrEmpty(callback))
        {
            Messenger.AddListener(callback, NextStepCall);
        }

        // The base StartTrigger may have hooked NextStep on these objects; unhooking it here
        // leaves the message as the only way to advance.
        if (null != eventTrans && eventTrans.Length > 0 && !enableClickToNextStep)
        {
            foreach (var item in eventTrans)
            {
                UIEventListener.Get(item.gameObject).onClick -= NextStep;
            }
        }
    }

    public void NextStepCall()
    {
        if (!string.IsNullOrEmpty(callback))
        {
            Messenger.Remove(callback);
        }
        cblist.Remove(callType);
        NextStep(this.gameObject);
    }

    public static void Broadcast(CALL_BACK_TYPE type)
    {
        // Broadcasts only when a mapping exists and something still listens, so a type whose step
        // is not active is ignored.
        if (cblist.ContainsKey(type) && Messenger.existListener(cblist[type]))
        {
            Messenger.Broadcast(cblist[type]);
        }
    }

    public static void CleanMap()
    {
        cblist.Clear();
    }
}
