/*
 * Client side of the strengthening features: gem inlay, removal, synthesis and melting, star
 * upgrades, trap upgrades and skill rank-ups. The public methods only send named RPCs with their
 * arguments, including the ones whose names begin with Rpc. The private attributed methods receive
 * the server results. Only the skill rank-up result changes local data. The other result handlers
 * have empty bodies.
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
    /// 基础行为-强化
    /// </summary>
    public class StrongAction
    {
        [RPCClientAttribute]
        static void RpcMosaicGemBack(string status)
        {

        }

        [RPCClientAttribute]
        static void RpcMosaicCancelGemBack()
        {

        }

        [RPCClientAttribute]
        static void RpcSynthesisGemBack()
        {

        }

        /// <summary>
        /// 强化星级信息回传
        /// </summary>
        /// <param name="status"></param>
        [RPCClientAttribute]
        static void RpcStrongStarBack(string status)
        {

        }


        [RPCClientAttribute]
        static void RpcMeltingGemBack()
        {

        }

        /// <summary>
        /// 强化陷阱结果
        /// </summary>
        /// <param name="status"></param>
        [RPCClientAttribute]
        static void RpcStrongTrapBack(string status)
        {

        }


        /// <summary>
        /// 升阶-战斗技能
        /// </summary>
        /// <param name="hero"></param>
        /// <param name="skillId"></param>
        /// <param name="succ"></param>
        [RPCClientAttribute]
        static void RpcStrengthSkillBack(int hero, string skillId, bool succ)
        {
            // On success, the hero's skill level is raised in the local user data and skill views
            // are refreshed. A failure changes no data.
            if (succ)
            {
                UserDataHelper.GetPrivateUserData().UpgradeSkillLvl((StaticData.RoleAct)hero, skillId);
                WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_SKILL);
            }
            // The rank-up tip is shown for both outcomes, with SUCC or FAIL filled into the UP_LVL
            // text.
            PopupTipInfoMsg.SetMsg("UP_LVL", "%s", succ ? "SUCC" : "FAIL", 0f);
        }

        /// <summary>
        /// 镶嵌宝石
        /// </summary>
        /// <param name="itemUUID"></param>
        /// <param name="gemIdx"></param>
        public static void RpcMosaicGem(string itemUUID, int gemIdx)
        {
            RpcNetwork.RPC("RpcMosaicGem", null, itemUUID, gemIdx);
        }

        /// <summary>
        /// 拖拽镶嵌区域的宝石来替换
        /// </summary>
        /// <param name="srcIdx"></param>
        /// <param name="dragIdx"></param>
        public static void RpcMosaicDragGem(int srcIdx, int dragIdx)
        {
            RpcNetwork.RPC("RpcMosaicDragGem", null, srcIdx, dragIdx);
        }

        /// <summary>
        /// 卸载宝石
        /// </summary>
        /// <param name="idx"></param>
        public static void RpcMosaicUninstall(int idx)
        {
            RpcNetwork.RPC("RpcMosaicUninstall", null, idx);
        }

        /// <summary>
        /// The inlay is removed by equipment UUID, hero and slot name, unlike RpcMosaicUninstall,
        /// which sends only an index.
        /// </summary>
        public static void SendMosaicCancelGem(string equipUUID, StaticData.RoleAct role, string posName)
        {
            RpcNetwork.RPC("RpcMosaicCancelGem", null, equipUUID, role, posName);
        }

        /// <summary>
        /// 合成宝石-单个合成
        /// </summary>
        /// <param name="gemUUID"></param>
        /// <param name="isAutoSynthesis">自动合成使用*:合成时背包没有足够合成材料的当前合成等级的，自动使用拥有足够材料的低等级宝石合成</param>
        public static void SendSynthesisGem(string gemUUID, bool isAutoSynthesis)
        {
            RpcNetwork.RPC("RpcSynthesisGem", null, gemUUID, isAutoSynthesis);
        }

        /// <summary>
        /// 强化星级-武器强化
        /// </summary>
        /// <param name="useCnt"></param>
        public static void SendStrongStar(string useCnt)
        {
            // An empty count is sent as "0". Any other string, null included, is passed on
            // unchanged.
            RpcNetwork.RPC("RpcStrongStar", null, useCnt == string.Empty ? "0" : useCnt);
        }


        /// <summary>
        /// 强化陷阱
        /// </summary>
        /// <param name="trapId"></param>
        public static void SendStrongTrap(int trapId)
        {
            RpcNetwork.RPC("RpcStrongTrap", null, trapId);
        }


        /// <summary>
        /// 熔炼宝石
        /// </summary>
        /// <param name="meltingCnt"></param>
        /// <param name="gemUUID1"></param>
        /// <param name="gemUUID2"></param>
        public static void SendMeltingGem(string meltingCnt, long gemUUID1, long gemUUID2)
        {
            RpcNetwork.RPC("RpcMeltingGem", null, meltingCnt, gemUUID1, gemUUID2);
        }


        /// <summary>
        /// 升阶操作
        /// </summary>
        /// <param name="hero"></param>
        /// <param name="skillId"></param>
        public static void SendStrengthSkill(StaticData.RoleAct hero, int skillId)
        {
            RpcNetwork.RPC("RpcStrengthSkill", null, hero, skillId);
        }
    }
}
