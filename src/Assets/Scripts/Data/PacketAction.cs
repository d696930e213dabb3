/*
 * Client-side inventory handling. Server replies rebuild or patch the packet held in
 * PacketItemHelper, and equip, unequip, sell and use replies update that store and then send
 * FLUSH_PACKET with the changed item UUIDs as a comma-separated string for PacketPanel to refresh.
 * Static Send* methods only send the matching RPC, and results arrive through these handlers.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace JALMENO.RPC
{
    public class PacketAction
    {
        public PacketAction()
        {
        }

        /// <summary>
        /// Rebuilds the whole packet from one string. The part before '|' is a ';' list of item
        /// strings; the part after it is per-role prop data that fills fightUseProp.
        /// </summary>
        [RPCClient]
        static void RpcGetPacketItemBack(string equipStrs)
        {
            // The packet is cleared first, so a null or empty equipStrs leaves it empty.
            PacketItemHelper.Clear();
            if (!string.IsNullOrEmpty(equipStrs))
            {
                string[] strs = StringUtil.Split(equipStrs, '|');
                string[] parts = StringUtil.Split(strs[0], ';', true);
                foreach (string itemStr in parts)
                {
                    PacketItemHelper.AddPacketItem(itemStr);
                }

                if (!string.IsNullOrEmpty(strs[1]))
                {
                    string[] propItems = StringUtil.Split(strs[1], ';', true);
                    for (int i = 0; i < propItems.Length; ++i)
                    {
                        // Each ';' entry is a roleId followed by groups of four comma-separated
                        // fields, of which only the second field of each group, the item UUID, is
                        // used.
                        string[] rolePropType = StringUtil.Split(propItems[i], ',', true);
                        int roleId = int.Parse(rolePropType[0]);

                        // For example, "3,a,100,b,c,d,200,e,f" gives roleId 3; with j = 1 and then
                        // 5, the UUIDs at indices 2 and 6 (100 and 200) are added to role 3's
                        // list.
                        for (int j = 1; j < rolePropType.Length; j += 4)
                        {
                            long uuid = long.Parse(rolePropType[j + 1]);
                            // A role's list is created the first time that role appears, and later
                            // entries for the same role add to it.
                            if (!UserDataHelper.GetPrivateUserData().fightUseProp.ContainsKey(roleId))
                            {
                                UserDataHelper.GetPrivateUserData().fightUseProp.Add(roleId, new List<AbsPacketItem>());
                            }
                            UserDataHelper.GetPrivateUserData().fightUseProp[roleId].Add(PacketItemHelper.GetPacketItemByUUID(uuid));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds pushed items to the packet. Only items whose number is above 0 are collected, both
        /// for the refresh UUID list and for the award data.
        /// </summary>
        [RPCClient]
        static void RpcPushPacketItemBack(string packetProps, bool showTip, bool showChat, bool isResult, int selectRole, int eqUUID, string eqStr)
        {
            string[] strs = StringUtil.Split(packetProps, ';', true);
            StringBuilder packetTip = new StringBuilder(128);
            AwardPanelData awardData = new AwardPanelData();

            foreach (string itemStr in strs)
            {
                var item = PacketItemHelper.AddPacketItem(itemStr);
                if (item.number > 0)
                {
                    packetTip.Append(item.itemUUID).Append(','); 
                    awardData.getType.Add(EffectEnum.ParticleSystemType.Award_Prop);
                    awardData.id.Add(item.propId);
                    awardData.count.Add(item.getCnt);   
                }
            }

            // The trailing comma is cut off: UUIDs 11 and 12 build "11,12," and are sent as
            // "11,12". If nothing qualified, an empty string is sent.
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_PACKET, null, PacketPanel.PACKET_PANEL_UPDATE_TYPE.UPDATE,
                packetTip.Length > 0 ? packetTip.ToString(0, packetTip.Length - 1) : string.Empty, ',');
            // The treasure box panel refreshes only if an instance exists.
            if (TreasureBoxPanel.Instance)
            {
                TreasureBoxPanel.Instance.UpdateData();
                TreasureBoxPanel.Instance.IntoBox();
            }

            if (showTip)
            {
                // When showTip is set, the collected award lists are copied into the effect's data
                // inside the callback that EffectPools.Play runs for the tip panel.
                EffectPools.Play((effect) =>
                {
                    var awardPanelEffect = ((IEffect)effect) as AwardPanelEffect;
                    awardPanelEffect.data.getType.AddRange(awardData.getType);
                    awardPanelEffect.data.id.AddRange(awardData.id);
                    awardPanelEffect.data.count.AddRange(awardData.count);
                }, null, EffectEnum.ParticleSystemType.GetTipPanel, IEffect.LobbyPlayWaitCheck);
            }
        }

        [RPCClient]
        static void RpcChangeEquipBack(long itemUUID, int hero, int ringPosition, int backEquipCnt, long newEquiplimitTime)
        {
            var tmp = PacketItemHelper.ChangeEquip(itemUUID, (StaticData.RoleAct)hero, backEquipCnt, newEquiplimitTime);
            // 装饰
            CharactarSwitch.ChangeEquip(tmp, (StaticData.RoleAct)hero, true);
            // 包裹显示装备
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_PACKET, null, PacketPanel.PACKET_PANEL_UPDATE_TYPE.UPDATE, itemUUID.ToString(), ',');
        }

        /// <summary>
        /// Each ';' entry is three comma-separated numbers: an int followed by two longs passed to
        /// CDTimeThread.SetPropCDTimer. Null or empty input does nothing.
        /// </summary>
        [RPCClient]
        static void RpcPropCDTime(string cdTimeStrs)
        {
            if (string.IsNullOrEmpty(cdTimeStrs))
            {
                return;
            }
            string[] strs = cdTimeStrs.Split(';');
            for (int i = 0; i < strs.Length; ++i)
            {
                string[] cds = strs[i].Split(',');
                CDTimeThread.SetPropCDTimer(int.Parse(cds[0]), long.Parse(cds[1]), long.Parse(cds[2]));
            }
        }

        [RPCClient]
        static void RpcSellBack(bool succ, long itemUUID, int count)
        {
            // On success the sold count is taken off the item before the packet refreshes.
            if (succ)
            {
                PopupTipInfoMsg.SetMsg(GameTip.GetTip("SELL_SUCC"));
                PacketItemHelper.DecreaseItemCount(itemUUID, count);
                WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_PACKET, null, PacketPanel.PACKET_PANEL_UPDATE_TYPE.UPDATE, itemUUID.ToString(), ',');
            }
            else
            {

            }
        }

        [RPCClient]
        static void RpcUseBack(string tip, long itemUUID, int groupType)
        {
            // 按uuid扣除
            PacketItemHelper.SubPacketItem(itemUUID, 1, true);
            // 刷新
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_PACKET, null, PacketPanel.PACKET_PANEL_UPDATE_TYPE.UPDATE, itemUUID.ToString(), ',');
        }

        /// <summary>
        /// Builds a list of colour-tagged prop names from a comma-separated id list and shows it
        /// through a temporary TempTips object.
        /// </summary>
        [RPCClient]
        static void RpcLimitTimeEQTips(string itemIds)
        {
            StringBuilder sb = new StringBuilder();
            string[] ids = StringUtil.Split(itemIds, ',', true);
            foreach (string id in ids)
            {
                sb.Append("[FFE49E]").Append(PropItemHelper.GetGamePropItem(int.Parse(id)).propName).Append("[-]").Append(", ");
            }
            TempTips tips = new UnityEngine.GameObject("tmp_tips").AddComponent<TempTips>();
            tips.Process(() =>
            {
                // The final two characters, the trailing ", ", are removed; ids "5,7" give
                // "[FFE49E]name5[-], [FFE49E]name7[-]".
                PopupTipInfoMsg.SetMsg("LIMIT_TIME_TIP", "%s", sb.ToString(0, sb.Length - 2), 3.5f);
            });
        }

        [RPCClient]
        static void RpcUnEquipRingBack(int role, long itemUUID)
        {
            // The store is updated first, and its result is used for the character's visual
            // unequip.
            var tmp = PacketItemHelper.UnEquip(itemUUID, (StaticData.RoleAct)role);
            // 装饰
            CharactarSwitch.UnEquip(tmp, (StaticData.RoleAct)role, true);
            // 包裹显示装备
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_PACKET, null, PacketPanel.PACKET_PANEL_UPDATE_TYPE.UPDATE, itemUUID.ToString(), ',');
        }

        public static void SendChangeEquip(long itemUUID, StaticData.RoleAct role)
        {
            RpcNetwork.RPC("RpcChangeEquip", itemUUID, role);
        }

        public static void SendUnEquipRing(StaticData.RoleAct role, long itemUUID)
        {
            RpcNetwork.RPC("RpcUnEquipRing", role, itemUUID);
        }

        /// <summary>
        /// 打开宝箱
        /// </summary>
        /// <param name="tcItemType">宝箱类型1</param>
        /// <param name="tcItemUUID">宝箱object1</param>
        /// <param name="keyItemType">密钥类型2</param>
        /// <param name="keyItemUUID">密钥object2</param>
        public static void SendPacketTreasureChest(int tcItemType, long tcItemUUID,
                                                   int keyItemType, long keyItemUUID)
        {
            RpcNetwork.RPC("RpcPacketTreasureChest", tcItemType, tcItemUUID, keyItemType, keyItemUUID);
        }

        /// <summary>
        /// 合成密钥
        /// </summary>
        public static void SendSynthesisKey(long propKeyUUID)
        {
            RpcNetwork.RPC("RpcSynthesisKey", propKeyUUID);
        }

        /// <summary>
        /// The default count of -1 is sent to the server unchanged.
        /// </summary>
        public static void SendSellProp(long itemUUID, GameValueDefine.PROP_GROUP_TYPE group, int count = -1)
        {
            RpcNetwork.RPC("RpcSell", itemUUID, group, count);
        }

        public static void SendUseProp(long itemUUID, GameValueDefine.PROP_GROUP_TYPE group)
        {
            RpcNetwork.RPC("RpcUse", itemUUID, group);
        }
    }
}
