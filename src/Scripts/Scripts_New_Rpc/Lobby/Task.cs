/*
 * Keeps the local task list in step with the server. Requests go out by RPC name, and each result
 * handler updates TaskInfoHelper before raising a notify event so the UI reads fresh data.
 */
using UnityEngine;
using JALMENO.Lib;
using HLMSG;
using Google.ProtocolBuffers;
using bytes = Google.ProtocolBuffers.ByteString;
using JALMENO.Rpc;
using JALMENO.Net;
using GameProtocol;
using HLProto;
using JALMENO.RPC;
using Ghost.Utilities;

namespace JALMENO.RPC
{
    /// <summary>
    /// 基础行为-任务
    /// </summary>
    public class TaskAction
    {
        public static void GetActiveTaskListInfo()
        {
            RpcNetwork.RPC("RpcGetActiveTaskListInfo");
        }

        [RPCClientAttribute]
        private static void RpcGetActiveTaskListInfoBack(string activeTaskList, int systemDayTaskCanRetCount)
        {
            // The whole list arrives as one string together with the count of daily tasks that can
            // still be returned. A FLUSH_TASK refresh follows.
            TaskInfoHelper.SetActiveTaskList(activeTaskList, systemDayTaskCanRetCount);
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_TASK);
        }

        [RPCClientAttribute]
        private static void RpcRevertTaskBack(int taskId)
        {
            TaskInfoHelper.SetUserTaskReverted(taskId);
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.REVERT_TASK, taskId);
        }

        public static void SendRevertTask(int taskID)
        {
            RpcNetwork.RPC("RpcRevertTask", null, taskID);
        }

        public static void SendActiveTask(int taskID)
        {
            RpcNetwork.RPC("RpcActiveTask", null, taskID);
        }

        [RPCClientAttribute]
        private static void RpcActiveTaskBack(int taskId)
        {
            // A taskId of -1 leaves task data untouched and sends no event.
            if (taskId != -1)
            {
                TaskInfoHelper.SetUserTaskActive(taskId);
                WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.ACTIVE_TASK, taskId);
            }
        }

        [RPCClientAttribute]
        private static void RpcCompleteTaskBack(int taskId)
        {

        }
    }
}
