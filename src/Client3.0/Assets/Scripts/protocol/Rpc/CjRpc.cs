/*
 * Requests Cj data from the server and passes each reply, with its action code, to CjDataHelper.
 */
using System.Collections.Generic;

using JALMENO.Core;
using JALMENO.Rpc;
using JALMENO.UnityApi;


namespace JALMENO
{
    namespace RPC
    {
        public class CjAction
        {
            [RPCClient]
            static void RpcCjDataBack(string data, int action)
            {
                CjDataHelper.inst.action(data, action);
            }

            public static void SendGetZlData(string ext)
            {
                RpcNetwork.RPC("RpcGetZlData", null, new object[] {ext });
            }
            /// <summary>
            /// The incoming ext value is replaced by a comma-wrapped list of ids from the tab's
            /// first dictionary whose itemsIsMore is 1, for example ids 5 and 9 give ",5,9,". The
            /// outer key rounds tabType down to a multiple of 10000, so 20103 looks up group 20000
            /// and then tab 20103.
            /// </summary>
            public static void SendGetTabData(int tabType,string ext)
            {
                Dictionary<int, CjDataEasy>[] tmp = CjDataHelper.inst.cjData[tabType / 10000 * 10000][tabType];
                ext = ",";
                foreach (int id in tmp[0].Keys)
                {
                    CjDataEasy ce = tmp[0][id];
                    if (ce.itemsIsMore == 1)
                        ext += ce.id + ",";
                }
                RpcNetwork.RPC("RpcGetTabData", null, new object[] { tabType.ToString(), ext });
            }

        }
    }
}
