/*
 * Client side of the team feature, which goes by guild in the RPC names: it covers team info, the
 * team list, creation, bulletin, disbanding, invitations, kicking, posts and captain transfer. The
 * public methods send named RPCs. The private handlers write results into the local user's
 * teamInfoData, and into unionId, unionName and unionPos where relevant. Each write is skipped
 * when teamInfoData is null. Some handlers then raise a FLUSH_DATA event, and the member-change
 * results only update data.
 */
using UnityEngine;
using System;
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
    /// 基础行为-小队
    /// </summary>
    public class TeamAction
    {
        public static void GetTeamInfo()
        {
            RpcNetwork.RPC("RPCGetGuildInfo");
        }

        [RPCClientAttribute]
        static void RPCOnGetGuildInfo(string guildName, int guildType, string memList, int score, string bulletin, int state)
        {
            // An empty guild name means no team: nothing is stored and no refresh event is raised.
            if (!string.IsNullOrEmpty(guildName))
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                if ( localData.teamInfoData != null )
                {
                    // unionName is written only when teamInfoData exists, but the refresh event is
                    // sent whenever a name is present.
                    localData.unionName = guildName;
                    localData.teamInfoData.UpdateInfo(guildName, guildType, score, bulletin, state, memList);
                }

                WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_TEAM_INFO, guildName, guildType, memList, score, bulletin, state);
            }
        }

        [RPCClientAttribute]
        static void RPCOnGetGuildList(string guildslist)
        {
            LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
            if (localData.teamInfoData != null)
            {
                localData.teamInfoData.teamlist = guildslist;
            }
            // The list string is cached only when teamInfoData exists, but FLUSH_TEAM_LIST is sent
            // either way.
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_TEAM_LIST, guildslist);
        }

        public static void CreateTeam(string teamName)
        {
            RpcNetwork.RPC("RPCCreateGuild", null, teamName);
        }

        /// <summary>
        /// 小队信息返回
        /// </summary>
        /// <param name="guildId"></param>
        /// <param name="type"></param>
        [RPCClientAttribute]
        static void RPCOnCreateGuild(int guildId, int type)
        {
            // An id of 0 or below means creation failed. Every listed type falls through an empty
            // case, so only the event carries the reason.
            if (guildId <= 0)
            {
                switch (type)
                {
                    case 1:
                        break;
                    case 2:
                        break;
                    case 3:
                        break;
                    case 4:
                        break;
                }	
            }
            else
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                if (localData.teamInfoData != null)
                {
                    // On success the creator is recorded as captain of the new id. This happens
                    // only when teamInfoData exists, and CREATE_TEAM_RET is sent in both outcomes.
                    localData.unionId = guildId;
                    localData.unionPos = (int)(StaticData.TeamPosition.TEAM_POST_CAPTAIN);
                    localData.teamInfoData.teamId = guildId;
                }
            }

            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.CREATE_TEAM_RET, guildId, type);
        }


        public static void PublishBulletin(string bulletin)
        {
            RpcNetwork.RPC("RPCPublishBulletin", null, bulletin);
        }

        [RPCClientAttribute]
        static void RPCOnPublishBulletin(bool ret, string bulletin)
        {
            LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
            if (localData.teamInfoData != null)
            {
                localData.teamInfoData.bulletin = bulletin;
            }
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.PUBLISH_TEAM_BULLETIN, ret);
        }

        public static void DisbandTeam()
        {
            RpcNetwork.RPC("RPCDisbandGuild");
        }

        [RPCClientAttribute]
        static void RPCOnDisbandGuild(bool ret)
        {
            // A successful disband resets unionId to 0 even without teamInfoData. teamId and
            // getAlready are reset only when teamInfoData exists.
            if (ret)
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                localData.unionId = 0;
                if (localData.teamInfoData != null)
                {
                    localData.teamInfoData.teamId = 0;
                    localData.teamInfoData.getAlready = false;
                }
            }
            WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.DISBAND_TEAM_RET, ret);
        }

        /// <summary>
        /// 邀请成员入队
        /// </summary>
        /// <param name="nick"></param>
        public static void InviteJoinTeam(string nick)
        {
            RpcNetwork.RPC("RPCInviteJoinGuild", null, nick);
        }

        /// <summary>
        /// 收到邀请入队
        /// </summary>
        /// <param name="userroleid"></param>
        /// <param name="nick"></param>
        [RPCClientAttribute]
        static void RPCInviteUJoinGuild(long userroleid, string nick)
        {
            // The invite prompt routes both buttons to InviteUJoinGuildRet, with true for OK and
            // false for Cancel.
            AlertWindowProcess acprocess = new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL, 
                          () =>
                          {
                              InviteUJoinGuildRet(userroleid, true);
                              return;
                          }
                          ,
                          () =>
                          {
                              InviteUJoinGuildRet(userroleid, false);
                              return;
                          });
            TipWindow.SetTipWindowMsg(acprocess, nick, "TEAM_INVITE_JOIN", true, false);
        }

        public static void InviteUJoinGuildRet(long userroleid, bool ret)
        {
            // Only acceptance is sent to the server. A decline sends nothing.
            if (ret)
            {
                RpcNetwork.RPC("RPCInviteUJoinGuildRet", null, userroleid);
            }
        }

        [RPCClientAttribute]
        static void RPCOnAddGuildMemberRet(string memInfo, bool ret)
        {
            if (ret)
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                if (localData.teamInfoData != null)
                {	
                    localData.teamInfoData.OnJoinMem(memInfo);
                }
            }
        }

        /// <summary>
        /// 队长将成员踢出
        /// </summary>
        /// <param name="memNick"></param>
        public static void KickOutTeamMember(string memNick)
        {
            RpcNetwork.RPC("RPCKickOutGuildMember", null, memNick);
        }

        [RPCClientAttribute]
        static void RPCOnKickOutGuildMemberRet(string nick, bool ret)
        {
            if (ret)
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                // Nick names decide the case. If the local user was kicked, their team ids are
                // cleared. Otherwise the named member is removed from the cached team.
                if (localData.nickName.Equals(nick))
                {
                    localData.unionId = 0;
                    if (localData.teamInfoData != null)
                    {

                        localData.teamInfoData.teamId = 0;
                        localData.teamInfoData.getAlready = false;
                    }
                }
                else
                {
                    if (localData.teamInfoData != null)
                    {
                        localData.teamInfoData.OnKickOutMem(nick);
                    }
                }
            }
        }

        /// <summary>
        /// 成员队伍的职位提升
        /// </summary>
        /// <param name="memNick"></param>
        /// <param name="post"></param>
        public static void AppointPosition(string memNick, int post)
        {
            RpcNetwork.RPC("RPCAppointPost", null, memNick, post);
        }

        [RPCClientAttribute]
        static void RPCOnAppointPostRet(bool ret, string memNick, int post)
        {
            // A failed appointment changes nothing. On success the cached team records the new
            // post for that member.
            if (ret)
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                if (localData.teamInfoData != null)
                {
                    localData.teamInfoData.OnAppointPost(memNick, post);
                }
            }
        }


        /// <summary>
        /// 队长权力转让
        /// </summary>
        /// <param name="memNick"></param>
        public static void ChangeCaptain(string memNick)
        {
            RpcNetwork.RPC("RPCChangeCaptain", null, memNick);
        }

        [RPCClientAttribute]
        static void RPCOnChangeCaptainRet(bool ret, string memNick)
        {
            // Captain transfer is applied locally only on success and only when teamInfoData
            // exists. No event is raised.
            if (ret)
            {
                LobbyUserInfo localData = UserDataHelper.GetPrivateUserData();
                if (localData.teamInfoData != null)
                {	
                    localData.teamInfoData.OnChangeCaptain(memNick);
                }
            }
        }
    }
}
