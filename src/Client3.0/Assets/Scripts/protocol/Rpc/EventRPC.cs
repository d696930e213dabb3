/*
 * Handles event requests and replies. SendGetEventInfo opens the gift panel once
 * GameEvent_new.descInited is set; otherwise it shows a wait tip and requests events. The reply
 * then loads user and game event data and calls SendGetEventInfo again. The other senders request
 * events by type, descriptions, sign-in, awards, gift codes and rankings, and their replies update
 * event data and raise FLUSH_EVENT notifications.
 */
using System.Collections.Generic;
using JALMENO.Core;
using JALMENO.Rpc;
using JALMENO.UnityApi;
using LitJson;


namespace JALMENO
{
    namespace RPC
    {
        public class EventsAction
        {
            public static void SendGetEventInfo()
            {
                // Returning here ends the round trip, because RpcGetEventsBack calls this method
                // again after loading.
                if (GameEvent_new.descInited)
                {
                    LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.GIFT_PANEL, null, true);
                    return;
                }
                WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_WAIT_TIP, null, true);
                RpcNetwork.RPC("RpcGetEvents", null, new object[] { });
            }

            public static void SendGetEventInfoByType(int eventType)
            {
                RpcNetwork.RPC("RpcGetEventInfoByType", null, new object[] { eventType });
            }

            public static void SendGetEventDesc(int eventId)
            {
                RpcNetwork.RPC("RpcGetEventDescStr", null, new object[] { eventId });
            }

            public static void SendSign(bool bu)
            {
                RpcNetwork.RPC("RpcSign", null, new object[] { bu });
            }

            [RPCClient]
            static void RpcGetEventAwardBack(string param)
            {                
                // Empty replies are ignored. Otherwise the id returned by UpdateEvent is sent with
                // the notification.
                if (!string.IsNullOrEmpty(param))
                {
                    int eventId = UserEventData.UpdateEvent(param);
                    WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_EVENT_DATA, null, eventId);
                }
            }

			public static void SendGetEventAward(int eventId){
				RpcNetwork.RPC("RpcGetEventAward", null, new object[] { eventId });
			}
			
			[RPCClient]
            static void RpcGetEventsBack(string gameEventDatas, string userEventDatas)
            {
                // User event data is initialised before the game events are parsed.
                // SendGetEventInfo then checks descInited again.
                UserEventData.InitEvent(userEventDatas);
                GameEvent_new.jsonToObject(gameEventDatas);
                SendGetEventInfo();
            }

            [RPCClient]
            static void RpcGetEventDescStrBack(string gameEventDescs, string eventParams)
            {
                // The two JSON arrays are paired by index, so eventParams needs at least as many
                // entries as gameEventDescs. GameEvent.descInited is set only after every event is
                // stored.
                List<GameEvent> gameEvents = JsonMapper.ToObject<List<GameEvent>>(gameEventDescs);
                string[] eventParam = JsonMapper.ToObject<string[]>(eventParams);
                for (int i = 0; i < gameEvents.Count; i++)
                {
                    gameEvents[i].SetEventData(eventParam[i]);
                    GameEvent.SetGameEvent(gameEvents[i]);
                }
                GameEvent.descInited = true;
                WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_EVENT_DATA);
            }

            public static void GetGiftByCode(string code)
            {
                RpcNetwork.RPC("RpcGetGiftByCode", null, new object[] { code });
            }


            /// <summary>
            /// Page and count pass through unchanged, and the reply echoes them with the tops
            /// string in FLUSH_EVENT_TOPS.
            /// </summary>
            public static void SendGetEventTops(int eventId, int page, int num)
            {                
                RpcNetwork.RPC("RpcGetUserGameEventTops", null, new object[] { eventId, page, num});            
            }

            [RPCClient]
            static void RpcOnGetUserGameEventTops(int eventId, int page, int num, string tops)
            {
                WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_EVENT_TOPS, null, eventId, page, num, tops);
            }

          
        }
    }
}
