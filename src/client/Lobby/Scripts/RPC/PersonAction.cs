/*
 * Handles the client side of the lobby's player RPCs. Private static methods marked RPCClient
 * receive server pushes and replies, split their delimited strings and write the values into the
 * LobbyUserInfo that UserDataHelper returns, either the player's own record or another user's. The
 * public Send methods call server methods by name through RpcNetwork.RPC. Several handlers then
 * raise a WindowHelper notify event so open windows reload. Award effects show the difference
 * between a new value and the one still stored, so that step must run before the stored value is
 * overwritten.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using JALMENO.Lobby;
using Game.LobbyModel;
using JALMENO.Lobby;
using Game.LobbyModel.Item;
using Effect;
using Logic;
using JALMENO.GUI;
using JALMENO.Effect;
using GCGame.Table;
using System.Globalization;

namespace JALMENO.RPC
{
	public class PersonAction
	{
		[RPCClient]
		private static void RpcInitUserCollection(int money,int rmb,string vip,string tops)
		{
			// Both flags are false, so no award effect plays. Post -1 fails the post >= 0 check,
			// so the empty guild name does not clear the stored guild fields; only money, RMB coin
			// and VIP are applied.
			RpcNotifyPersonInfo(false,false,money,rmb,vip,string.Empty,-1);
			//设置排行头数据
			RpcUserTopDataPush(tops);
			GuideAction.GuideActiveCheck();
		}
		[RPCClient]
		private static void RpcPushAvatorEquip(int role,string equips)
		{
			// Role -1 passes the whole string to InitAvatorEquip with flag true; any other role id
			// updates only that role's equipment.
			if(role == -1)
			{
				AvatorItemHelper.InitAvatorEquip(equips,true);
			}
			else{
				AvatorItemHelper.UpdateEquip(role,equips);
			}
			WindowHelper.SendNotifyEvent(GameEnum.EVENT_EQUIP.RELOAD_EQUIP,null);
		}
		[RPCClient]
		private static void RpcUserAttributeInfoBack(string nickName,int lvl,string title,
			int power,string winRate,long winCnt,long pveScore,string unionName,int maxUseRole,
			long currentExp,long currentLvlExp,long totalExp,
			string otherUserEquips,string otherOpenAvator,
			string otherSelectAvatars,string otherTraps,string otherGemPageSet,bool isSelf)
		{
			LobbyUserInfo userInfo = null;
			// A non-empty otherUserEquips string marks the reply as describing another player. The
			// other-user record is then filled: its open avatars are replaced (clear true, no
			// tip), and its traps and gem pages are set. An empty string means the player's own
			// record, and only the shared fields below are written.
			if(otherUserEquips.Length > 0)
			{
				userInfo = UserDataHelper.GetOtherUserData();
				// This reply carries no flee rate, so other users show a dash.
				userInfo.fleeRate = "-";
				AvatorItemHelper.InitAvatorEquip(otherUserEquips,false);
				//unLock avator
				OpenAvator(userInfo,otherOpenAvator,true,false);
				TrapItemHelper.SetUserTrapData(otherTraps,false,false);
				userInfo.SetGemPageSet(otherGemPageSet);
			}
			else
			{
				userInfo = UserDataHelper.GetPrivateUserData();
			}
			
			userInfo.nickName 	= nickName;
			userInfo.roleLevel 	= lvl;
			userInfo.battlePower = power;
			userInfo.pveScore	= pveScore;
			userInfo.maxUseRole = maxUseRole;
			userInfo.title 		= title;
			userInfo.winCnt 	= winCnt;
			userInfo.winRate 	= winRate;
			
			userInfo.currentExp = currentExp;
			userInfo.currentLvlExp = currentLvlExp;
			// totalExp is stored as nextLvlExp.
			userInfo.nextLvlExp = totalExp;
		}
		[RPCClient]
		private static void RpcPushFriend(string data)
		{
			// Entries are split on ';' and fields on ','. Each entry needs five fields, with field
			// 2 an int and field 3 a long, or Parse throws. For example, "true,Abc,5,100,x" calls
			// InitFriendData with flag true, 5 and 100. A null or empty string skips parsing, but
			// the refresh event is still sent.
			if(!string.IsNullOrEmpty(data))
			{
				string[] items = StringUtil.Split(data,';',false);
				foreach(var item in items)
				{
					string[] itemData = StringUtil.Split(item,',',false);
					
					// The two branches differ only in the bool passed, which equals field 0.
					if(bool.Parse(itemData[0]))
					{
						UserDataHelper.GetPrivateUserData().InitFriendData(string.Empty,itemData[1],int.Parse(itemData[2]),
							string.Empty,0,true,long.Parse(itemData[3]),itemData[4]);
					}
					else
					{
						UserDataHelper.GetPrivateUserData().InitFriendData(string.Empty,itemData[1],int.Parse(itemData[2]),
							string.Empty,0,false,long.Parse(itemData[3]),itemData[4]);
					}
				}
			}
			
			WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_FRIENDS,null);
		}
		[RPCClient]
		private static void RpcDeleteFriendBack(string nickName)
		{
			UserDataHelper.GetPrivateUserData().RemoveFriend(nickName);
			WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_FRIENDS,null);
		}
		
		[RPCClient]
		private static void RpcFriendReq(string nickName,int idx)
		{
			// OK sends true and cancel sends false, each echoing idx. %s in the tip text is
			// replaced by the requester's nickname.
			TipWindow.SetTipWindowMsg(new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL,()=>{
				RpcNetwork.RPC("RpcFriendReqList",null,(object)idx,(object)true);
			},()=>{
				RpcNetwork.RPC("RpcFriendReqList",null,(object)idx,(object)false);
			}),string.Empty,GameTip.GetTip("FRIEND_TO_YOU").Replace("%s",nickName),string.Empty,GameTip.GetTip("DENIAL"));
		}
		[RPCClient]
		private static void RpcF2FFightBack(string error,string fnick,int reqId)
		{
			if(string.IsNullOrEmpty(error))
			{
				// An empty error means success. ReqId 0 only raises F2F_TIP with true. Any other
				// reqId opens a prompt whose answer is sent with that reqId: 2 on OK, 1 on cancel.
				if(reqId == 0)
				{
					WindowHelper.SendNotifyEvent(LobbyEnum.SOCIAL_EVENT.F2F_TIP,null,true);
				}
				else
				TipWindow.SetTipWindowMsg(new AlertWindowProcess(AlertWindowProcess.ProcessType.OK_CANCEL,
					()=>{
						RpcNetwork.RPC("RpcF2FFightResp",null,(object)2,(object)reqId);
					},()=>{
						RpcNetwork.RPC("RpcF2FFightResp",null,(object)1,(object)reqId);
					})
					,string.Empty,GameTip.GetTip("FRIEND_F2F").Replace("%s",fnick),string.Empty,GameTip.GetTip("DENIAL"),false);
			}
			else
			{
				PopupTipInfoMsg.SetMsg(error);
			}
		}
		[RPCClient]
		private static void RpcF2FFightRespBack(string error,string nick)
		{
			// An empty error shows the FRIEND_REQ_FAIL tip with the nickname, and a non-empty
			// error is shown as is; both paths then raise F2F_TIP with false.
			if(string.IsNullOrEmpty(error))
			{
				PopupTipInfoMsg.SetMsg("FRIEND_REQ_FAIL","%s",nick);
			}
			else
			{
				PopupTipInfoMsg.SetMsg(error);
			}
			
			WindowHelper.SendNotifyEvent(LobbyEnum.SOCIAL_EVENT.F2F_TIP,null,false);
		}
		[RPCClient]
		private static void RpcNotifyUpgradeLvl(int level)
		{
			if(GuideLoader.Instance)
			{
				GuideLoader.Instance.ActiveSingleSetpNoGuideId(level);
			}
			
			// A non-empty savePanelName defers the level-up panel. A temporary GameObject with
			// TempTips waits for loading and effects to end, runs the delegate, then destroys
			// itself. Otherwise the panel is set at once. Either way SetData runs only if
			// RoleLevUpPanel.Instance exists when the delegate runs.
			if(LoadLinkModel.savePanelName.Length > 0)
			{
				MonoBehaviour script = (new GameObject("tmp_tips")).AddComponent<TempTips>();
				(script as TempTips).Process(
					delegate
					{
						if(RoleLevUpPanel.Instance)
						{
							RoleLevUpPanel.Instance.SetData(level);
						}
					});
			}
			else
			{
				if(RoleLevUpPanel.Instance)
				{
					RoleLevUpPanel.Instance.SetData(level);
				}
			}
			
			LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
			// The deferred delegate uses the captured level, not this field.
			userInfo.roleLevel = level;
			
			// Only levels below 11 raise FLUSH_LEVUP.
			if (level < 11)
				WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_LEVUP,null);

			//LOG 角色升级
			LogData.LogAccount(string.Empty,ServerConfig.Instance.serverName, level);
		}
		[RPCClient]
		private static void RpcNotifyUnLockMap(int mapId)
		{
			LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
			userInfo.SetUnLockMap(mapId,-1);
		}
		[RPCClient]
		private static void RpcOrderInfo(string orderId)
		{
			LogData.LogChargeSuccess(orderId);
		}
		[RPCClient]
		private static void RpcNotifyPersonInfo(bool showChat,bool showTip,int money,int coinRMB,string vip,string guildName,int post)
		{
			LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();

			// Each gain is the new value minus the stored one, taken before SetMoney below
			// overwrites it. For example, stored 500 and money 800 give tmpMny 300, shown with
			// Award_Gold when showTip is set. A drop or no change shows nothing, and showChat
			// without showTip plays no effect.
			if(showChat || showTip)
			{
				int tmpMny = money - userInfo.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY);
				int tmpRmb = coinRMB - userInfo.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);

				if(tmpMny > 0)
				{
					if(showTip)
					{
						// The callback adds the type, id 1 and the count to three lists of the
						// pooled AwardPanelEffect, so they share an index.
						EffectPools.Play(effect =>
						                 {
							(effect as AwardPanelEffect).data.getType.Add(EffectEnum.ParticleSystemType.Award_Gold);
							(effect as AwardPanelEffect).data.id.Add(1);
							(effect as AwardPanelEffect).data.count.Add(tmpMny);
						},null,EffectEnum.ParticleSystemType.GetTipPanel);
					}
				}

				if(tmpRmb > 0)
				{
					if(showTip)
					{
						EffectPools.Play(effect =>
						                 {
							(effect as AwardPanelEffect).data.getType.Add(EffectEnum.ParticleSystemType.Award_ZJB);
							(effect as AwardPanelEffect).data.id.Add(1);
							(effect as AwardPanelEffect).data.count.Add(tmpRmb);
						},null,EffectEnum.ParticleSystemType.GetTipPanel);
					}
				}
			}
			
			// Both coins are written when either one is non-negative, so a negative value for one
			// coin is still stored if the other is non-negative. The event carries both raw
			// values.
			if(money >= 0 || coinRMB >= 0)
			{
				userInfo.SetMoney(money,GameValueDefine.GAME_COIN_TYPE.MONEY);
				userInfo.SetMoney(coinRMB,GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
				WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_RESOURCE,null,
					money,
					coinRMB);
			}
			
			// vip holds three comma-separated ints in this order: vipLvl, vipLvlValue, vipDays.
			// For example, "3,1500,30". A null or empty value leaves the VIP fields unchanged.
			if(!string.IsNullOrEmpty(vip))
			{
				string []vipSplit = vip.Split(',');
				userInfo.vipLvl = int.Parse(vipSplit[0]);
				userInfo.vipLvlValue = int.Parse(vipSplit[1]);
				userInfo.vipDays = int.Parse(vipSplit[2]);
			}
			
			// A post below 0 leaves guild data untouched. Otherwise an empty guildName clears id,
			// name and position, and a non-empty one sets name and position but keeps unionId.
			if(post >= 0)
			{
				if(string.IsNullOrEmpty(guildName))
				{
					userInfo.unionId = 0;
					userInfo.unionName = string.Empty;
					userInfo.unionPos = 0;
				}
				else
				{
					userInfo.unionName = guildName;
					userInfo.unionPos = post;
				}
			}
		}
		[RPCClient]
		private static void RpcNotifyRoleExp(bool showTip,int exp,long currentLvlExp,long nextLvlExp,string winRate,string fleeRate,
			long winCnt,int matchScore,int matchCnt,int matchWinCnt)
		{
			LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
			
			if(showTip)
			{
				// The gain is the new exp minus the stored currentExp, taken before currentExp is
				// overwritten below. For example, 1200 - 1000 = 200 shows an Award_Exp effect of
				// 200, and a non-positive gain shows nothing.
				int getExp = exp - (int)userInfo.currentExp;
				if(getExp > 0)
				{
					EffectPools.Play(effect =>
					                 {
							(effect as AwardPanelEffect).data.getType.Add(EffectEnum.ParticleSystemType.Award_Exp);
							(effect as AwardPanelEffect).data.id.Add(1);
							(effect as AwardPanelEffect).data.count.Add(getExp);
					},null,EffectEnum.ParticleSystemType.GetTipPanel);
				}
			}
			
			userInfo.currentLvlExp = currentLvlExp;
			userInfo.currentExp = exp;
			userInfo.nextLvlExp = nextLvlExp;
			userInfo.winRate = winRate;
			userInfo.fleeRate = fleeRate;
			userInfo.winCnt = winCnt;
			userInfo.matchScore = matchScore;
			userInfo.matchCnt = matchCnt;
			userInfo.matchWinCnt = matchWinCnt;
		}
		
		[RPCClient]
		private static void RpcSaveDBException(string error)
		{
			PopupTipInfoMsg.SetMsg(error);
		}
		
		[RPCClient]
		private static void RpcUserTrapPush(string traps,bool showTip)
		{
			// Uses the same parser as the other-user path in RpcUserAttributeInfoBack, but with
			// the last flag true.
			TrapItemHelper.SetUserTrapData(traps,showTip,true);
		}
		
		[RPCClient]
		static private void RpcOpenAvatorPush(string openAvator,string newSkill,bool showTip
			,string hero,string equips)
		{
			LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
			
			// Adds new avatars without clearing existing ones; each newly added role shows an
			// unlock effect when showTip is set.
			OpenAvator(userInfo,openAvator,false,showTip);
			
			if(!string.IsNullOrEmpty(newSkill))
			{
				userInfo.AddOpenSkill(newSkill);
			}

			// hero must be an int string, or int.Parse throws before the equipment update.
			AvatorItemHelper.UpdateEquip(int.Parse(hero),equips);
		}
		
		[RPCClient]
		static private void RpcViewDetailBack(string data)
		{
			// The detail payload is forwarded unparsed in a DETAIL event, and only inside the load
			// callback of the view panel model.
			LoadLinkModel.LoadModel(LoadLinkModel.LOAD_MODEL.VIEW_PANEL,(GameObject)=>{
				WindowHelper.SendNotifyEvent(GameEnum.PERSON_EVENT.DETAIL,null,data);	
			},true);
		}
		
		/// <summary>
		/// Each Send method names a server RPC and passes its arguments boxed as object.
		/// </summary>
		public static void SendGetPersonAttribute(string userID)
		{
			RpcNetwork.RPC("RpcUserAttributeInfo",null,(object)userID);
		}
		
		public static void SendAddFriendOrBlack(GameValueDefine.SocialOperation type,string nickName)
		{
			RpcNetwork.RPC("RpcAddFriendOrBlack",null,(object)type,(object)nickName);
		}
		public static void SendDeleteFriend(string nick)
		{
			RpcNetwork.RPC("RpcDeleteFriend",null,(object)nick);
		}
		
		public static void SendGetFriends()
		{
			RpcNetwork.RPC("RpcGetFriendList");
		}
		
		public static void SendUserStatus(LobbyUserInfo.USER_POSITION position)
		{
			RpcNetwork.RPC("RpcUserStatus",null,(object)position);
		}
		
		public static void SendSelectSkill(string selectSkillIds)
		{
			RpcNetwork.RPC("RpcSelectSkill",null,(object)selectSkillIds);
		}
	
		/// <summary>
		/// openAvator is a ':'-separated list of "role,value" pairs. For example, "2,1:5,0" adds
		/// role 2 with 1 and role 5 with 0. clear empties the map first, making it a full
		/// replacement.
		/// </summary>
		public static void OpenAvator(LobbyUserInfo uinfo,string openAvator,bool clear,bool showTip = true)
		{
			if(clear)
			{
				uinfo.openAvator.Clear();
			}

			string[] avators = StringUtil.Split(openAvator,':');
			foreach(var avator in avators)
			{
				string []ava = avator.Split(',');
				StaticData.RoleAct role = (StaticData.RoleAct)int.Parse(ava[0]);
				int isAvator = int.Parse(ava[1]);
				
				// Roles already present keep their old value and show no tip.
				if(!uinfo.openAvator.ContainsKey(role))
				{
					uinfo.openAvator.Add(role,isAvator);
					
					if(showTip)
					{
						// The NewCard effect shows the hero icon loaded from Resources under
						// GUI/Icon and a NEW_HERO message naming the hero.
						EffectPools.Play(effect =>
						                 {
							HeroAttrDefault unlockHero = HeroAttrHelper.GetHeroAttr(( int)role);
							
							(effect as PlayParticleSystemEffect).showTexture.mainTexture =
							Resources.Load("GUI/Icon/" + unlockHero.iconName) as Texture2D;
							PopupTipInfoMsg.SetMsg("NEW_HERO","%s",unlockHero.name);
						},null,EffectEnum.ParticleSystemType.NewCard);
					}
				}
			}
		}
		
		
		[RPCClient]
		private static void RpcOpenSkillPush(string openSkills,bool showTip)
		{
			LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
			
			userInfo.AddOpenSkill(openSkills);
		}
		
		public static void SendGetTopDatas(TopTab.TOP_UI type,int page)
		{
			RpcNetwork.RPC("RpcGetTopData",null,(object)type,(object)page);
		}
		
		[RPCClient]
		private static void RpcGetTopDataBack(int type,int page,int size,string data)
		{
			// Rows are split on ';' and fields on ','. Each row needs five fields, the last two
			// longs. size goes to SetTopPage before the rows are stored under page. Empty data
			// marks the type empty. FLUSH_RANK is raised with type either way.
			if(data.Length > 0)
			{
				TopDataHelper.SetTopPage(type,size);
				
				string[] all = StringUtil.Split(data,';');
				
				foreach(var userData in all)
				{
					string[] infos = StringUtil.Split(userData,',',false);
					TopDataHelper.SetTopData(type,page,infos[0],infos[1],infos[2],long.Parse(infos[3]),long.Parse(infos[4]));
				}
			}
			else
			{
				TopDataHelper.SetEmptyTop(type);
			}	
			
			WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_RANK,null,type);
		}

		private static void RpcUserTopDataPush(string tops)
		{
			// This method has no RPCClient attribute; within this class it is called from
			// RpcInitUserCollection. tops is four comma fields: two strings, then two longs.
			// Dictionary.Add throws if MatchScore already has an entry.
			string []tdata = StringUtil.Split(tops,',');

			Dictionary<TopTab.TOP_UI,TopData> htTopData = UserDataHelper.GetPrivateUserData().userTopData;

			TopData pveData = new TopData();
			pveData.userLvl = tdata[0];
			pveData.rankData = tdata[1];
			pveData.rankOld = long.Parse(tdata[2]);
			pveData.rankNew = long.Parse(tdata[3]);
			htTopData.Add(TopTab.TOP_UI.MatchScore,pveData);
		}
		
		public static void GetActivityInfo()
		{
			RpcNetwork.RPC("RpcGetActivityInfo");
		}
		
		[RPCClient]
		private static void RpcUserActivity(int acvitityId,int cnt,bool isInit,string allActivity)
		{
			UserActivityData uad = UserDataHelper.GetPrivateUserData().userActivity;
			// Init clears the data and rebuilds it. The part of allActivity before '_' holds
			// "activityId,taskCnt" pairs split on ';', and the optional part after it holds award
			// points for getAward. For example, "1,3;2,0_10" adds activities 1 and 2 and records
			// point 10. An empty string returns right after Clean, before Sort.
			if(isInit)
			{
				uad.Clean();
				if(string.IsNullOrEmpty(allActivity))
				{
					return;
				}
				string[] data = allActivity.Split('_');
				string[] alldata = data[0].Split(';');
				foreach(var item in alldata)
				{
					ActivityData ad = new ActivityData();
					string[] temp = item.Split(',');
					ad.activityId = int.Parse(temp[0]);
					ad.taskCnt = int.Parse(temp[1]);
					ad.CopyData( ActivityDataHelper.GetGameAcvitity(ad.activityId) );
					// An activity is finished once its count reaches the task target of its static
					// definition.
					if(ActivityDataHelper.GetGameAcvitity(ad.activityId).taskCnt <= ad.taskCnt)
					{
						ad.hasFinished = true;
					}
					uad.activityData.Add(ad);
				}
				
				if(data.Length > 1)
				{
					string[] tmp = data[1].Split(';');
					foreach(var item in tmp)
					{
						uad.getAward.Add(int.Parse(item),0);
					}
				}
			}
			else
			{
				// An existing entry gets the new count; otherwise one is created from the static
				// definition. hasFinished is only ever set to true here.
				ActivityData staticData = ActivityDataHelper.GetGameAcvitity(acvitityId);
				ActivityData ad = uad.activityData.Find(_=>_.activityId == acvitityId);
				if(ad != null)
				{
					ad.taskCnt = cnt;
				}
				else
				{
					ad = new ActivityData();
					ad.activityId = acvitityId;
					ad.taskCnt = cnt;
					ad.CopyData(staticData);
					uad.activityData.Add(ad);
				}
				
				if(ad.taskCnt >= staticData.taskCnt)
				{
					ad.hasFinished = true;
				}
			}
			
			uad.Sort();
		}
		
		public static void SendGetAcvitityAward(int awardPoint)
		{
			RpcNetwork.RPC("RpcGetAcvitityAward",null,(object)awardPoint);
		}
		
		[RPCClient]
		private static void RpcGetAcvitityAwardBack(int point)
		{
			UserActivityData uad = UserDataHelper.GetPrivateUserData().userActivity;
			// The ContainsKey guard lets a repeated reply pass without a duplicate Add; the
			// activity views refresh either way.
			if(!uad.getAward.ContainsKey(point))
			{
				uad.getAward.Add(point,0);
			}
			
			WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_ACTIVITY,null);
		}

		[RPCClient]
		private static void RpcPushPersonMosaicGem(string gemPageSet)
		{
			UserDataHelper.GetPrivateUserData().SetGemPageSet(gemPageSet);
		}
		
		[RPCClient]
		private static void RpcPushOtherGameData(string bulletins,string matchMap)
		{
			RpcPushBulletin(bulletins);
			MapInfoHelper.InitMatchPvpMode(matchMap);
		}
		
		[RPCClient]
		private static void RpcPushBulletin(string bulletins)
		{
			if(string.IsNullOrEmpty(bulletins))
			{
				return;
			}
			
			// Bulletins are split on '|' and fields on '/', and all seven fields are required. An
			// unknown id creates a message, adds its text to system chat once and hands it to
			// SetMsg. A known id only has its fields refreshed.
			string[] bulletinDatas = StringUtil.Split(bulletins,'|');

			foreach(string bd in bulletinDatas)
			{
				// id/title/data/showTime/startTime/endTime/vipShow
				string[] pdata = StringUtil.Split(bd,'/');
				int tid = int.Parse(pdata[0]);
				
				PopupMsg popMsg = PopupTipInfoMsg.GetSystemMsg(tid);
				if( popMsg == null)
				{
					popMsg = new PopupMsg();
					popMsg.msgId = tid;

					//添加到聊天消息
					ChatInfoHelper.AddChatData(ChatInfo.ChatType.SYSTEM,string.Empty,string.Empty,pdata[2],false);
					PopupTipInfoMsg.SetMsg(popMsg,PopupTipInfoPopup.INFO_LVL.SYSTEM);
				}
				
				// These fields are set after SetMsg, on the same instance that was passed in.
				popMsg.title = pdata[1];
				popMsg.data = pdata[2];
				// Parsing with the invariant culture treats '.' as the decimal point on any
				// locale.
				popMsg.showTime = float.Parse(pdata[3], CultureInfo.InvariantCulture);
				// Start and end times are divided by 1000, so 1500000000000 is stored as
				// 1500000000.
				popMsg.startTime = long.Parse(pdata[4]) / 1000L;
				popMsg.endTime =long.Parse(pdata[5]) / 1000L;
				popMsg.vipShow = int.Parse(pdata[6]);
			}
		}
		
		[RPCClient]
		private static void RpcPushBattlePower(int power)
		{
			UserDataHelper.GetPrivateUserData().battlePower = power;
		}
		[RPCClient]
		private static void RpcSetNickBack(bool error,string nick)
		{
			SetUserNick.SetStatus(error,nick);
		}
		//玩家选择Avator
		public static void SendSelectAvatar(StaticData.RoleAct role,bool select)
		{
			RpcNetwork.RPC("RpcSelectAvatar",null,(object)role,(object)select);
		}
		
		public static void SendFightUseProp(int position,long itemUUID,int role)
		{
			RpcNetwork.RPC("RpcFightUseProp",null,(object)position,(object)itemUUID,(object)role);
		}
		
		public static void SendSetNick(string nick)
		{
			RpcNetwork.RPC("RpcSetNick",null,(object)nick);
		}
		
		public static void SendChangeHead(string head)
		{
			RpcNetwork.RPC("RpcChangeHead",null,(object)head);
		}
		
		public static void SendGameSetting(string setting)
		{
			//保存设置信息
			RpcNetwork.RPC("RpcGameSetting",null,(object)setting);
		}
		
		[RPCClient]
		private static void RpcPushGameSetting(string setting)
		{
			//服务器保存的设置: 设置面板存在时应用, 否则面板唤醒时应用
			SetUpHelper.Instance.savedSetting = setting;
			if(SetUpModel.Instance)
			{
				SetUpHelper.Instance.StringSplit(setting);
			}
		}
	}
}
