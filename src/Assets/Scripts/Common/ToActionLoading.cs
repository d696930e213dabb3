/*
 * Button handler that runs one of a fixed set of static actions, chosen by actionType, on each
 * click; when close is set it shows the NO_SUPPORT tip instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JALMENO.RPC;
using GameProtocol;

public class ToActionLoading :MonoBehaviour {

    public enum ActionType
    {
        None =0,
        MainGift,
        Match,
        AI,
        PVE_FB
    };

    public ActionType actionType;

    public bool close = false;
    /// <summary>
    /// None has no entry here, so the click lookup needs actionType set to one of the other four
    /// values.
    /// </summary>
    private static Dictionary<ActionType, Action> actionCache = new Dictionary<ActionType, Action>()
    {
        {ActionType.MainGift,()=>{
            EventsAction.SendGetEventInfo();
        }},{
            ActionType.Match,()=>{
                WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP,true);
                MatchSystemAction.SendBeginMatch(GameValueDefine.PVP_MODE.SLAUGHTER);
            }
        },{
            ActionType.AI,()=>{
                PvpLobbyHome.createRoom(true, mapid);
                // mapid is static and shared by every instance; resetting it here means a map id
                // from SetGuideMapId applies to one AI room only.
                mapid = 0;
            }
        },{
            ActionType.PVE_FB,()=>{
                PveFBRoomInfoset.CreateRoom(0);
            }
        }
    };

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnToClick;
    }

    private static int mapid = 0;

    public void SetGuideMapId()
    {
        mapid = 10000;
    }

    public void OnToClick(GameObject obj)
    {
        if (close)
        {
            PopupTipInfoMsg.SetMsg("NO_SUPPORT", 0f);
            return;
        }
        actionCache[actionType]();
    }
}
