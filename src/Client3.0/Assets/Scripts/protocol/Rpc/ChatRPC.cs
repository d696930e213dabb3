/*
 * Sends chat and handles chat replies. SendChat passes the type, name and content to RpcChat.
 * Incoming chat is added through ChatInfoHelper and announced with FLUSH_CHAT_INFO, and a ban
 * reply stores the ban state and shows a tip.
 */
using JALMENO.Rpc;
using JALMENO.UnityApi;
using JALMENO.Core;

namespace JALMENO
{
    namespace RPC
    {
        public class ChatAction
        {
            public static void SendChat(ChatInfo.ChatType type, string name, string content)
            {
                RpcNetwork.RPC("RpcChat", null, new object[] { type, name, content });
            }

            public static void SystemMsg(string content)
            { 
                      
            }

            [RPCClient]
            static void RpcChatBack(string name, string content, int type)
            {
                // The sender name is passed twice to AddChatData, and the entry it returns travels
                // with the notification.
                WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_CHAT_INFO, null, ChatInfoHelper.AddChatData((ChatInfo.ChatType)type, name, name, content, false), true);
            }

			[RPCClient]
			static void RpcBandChat(int bandType){
				UserDataHelper.GetPrivateUserData().bandChat = (GameValueDefine.BAND_CHAT)bandType;
				switch(bandType){
				case -1:
					PopupTipInfoMsg.SetMsg("BAND_CHAT_REMOVE", 0f);
					break;
				default:
					PopupTipInfoMsg.SetMsg("BAND_CHAT", 0f);
					break;
				}
			}
        }
    }
}
