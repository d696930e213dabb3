/*
 * Sends free-form GM commands as name and value pairs, and shows two kinds of server messages: a
 * closable titled tip window and a shutdown notice that stays on screen for 10 seconds.
 */
using UnityEngine;
using HLMSG;
using Google.ProtocolBuffers;
using JALMENO.Rpc;
using JALMENO.RPC;
using HLProto;
using JALMENO.Lib;
using JALMENO.Net;
using Ghost.Utilities;

namespace JALMENO.RPC
{
    /// <summary>
    /// 基础行为-系统
    /// </summary>
    public class SystemAction
    {
        public static void SendGMCommond(string commond, string value)
        {
            RpcNetwork.RPC("RpcGMCommond", null, commond, value);
        }

        /// <summary>
        /// 后台弹出窗口
        /// </summary>
        /// <param name="msg"></param>
        [RPCClientAttribute]
        static void RpcBRPopupTip(string title, string msg)
        {
            TipWindow.SetTipWindowMsg(AlertWindowProcess.DefaultCloseProcess, title, msg, false, false);
        }

        /// <summary>
        /// 关服提示
        /// </summary>
        /// <param name="msg"></param>
        [RPCClientAttribute]
        static void RpcCloseServerTip(string msg)
        {
            PopupTipInfoMsg.SetMsg(msg, 10f);
        }

    }
}
