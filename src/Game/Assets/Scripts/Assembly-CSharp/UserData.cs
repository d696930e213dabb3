/*
 * Holds client-side player state built from delimited server strings. LobbyUserInfo holds
 * currency, friends, gem pages, map unlocks and skills, and it is also the element type of its own
 * friends list. The other classes hold activity, event, VIP, ranking, message and counter data.
 * Most parsers use StringUtil.Split with int.Parse or Substring/IndexOf, so malformed input throws
 * instead of being skipped. Map unlocking flows through SetUnLockNextMap, then SetUnLockMap, then
 * SetDefaultUnLockMap, all sharing unlockMap. UserEventData keeps a static event table that
 * InitEvent rebuilds and UpdateEvent edits one entry at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LobbyUserInfo{

	public const int GEMPAGECOUNT=3;
	public const int PAGEGEMCOUNT=3;

	public enum USER_POSITION{
		NONE=-1,
		IN_LOBBY=1,IN_PVP_LOBBY=2,IN_PVE_LOBBY=3,IN_FB_LOBBY=4,
		IN_PVP_ROOM=5,IN_PVE_ROOM=6,IN_FB_ROOM=7
	}

	/// <summary>
	/// Creates the two string lists up front, so callers can add to blacks and lobbylUsers without
	/// null checks.
	/// </summary>
	public LobbyUserInfo(){
		selectPvpPve=GameValueDefine.PVP_PVE.NONE;
		isOpenFbMode=hasOnline=canStartGame=isRoomer=directExitRoomAndLobby=isFight=false;
		blacks=new List<string>();lobbylUsers=new List<string>();
	}

	public List<string> blacks{ get; set;}
	public List<string> lobbylUsers{ get; set;}

	public int vipLvl{get;set;}
	public int vipLvlValue{ get; set;}

	public int vipDays{ get; set; }

	public bool isPvpHall{
		get{
			return selectPvpPve == GameValueDefine.PVP_PVE.PVP;
		}
	}

	public GameValueDefine.PVP_PVE selectPvpPve{ get; set; }
	public long roomId{	get;set;}
	public bool isRoomer{	get;set;}
	public long UID{ get; set;}

	public int guideId{ get; set; }
	
	public string startGameToken{get;set;}
	
	public string battleIP{ get; set; } 
	public int battlePort{ get; set; }

	/// <summary>
	/// These balances are reachable only through SetMoney and GetMoney, which guard them with
	/// lockObj.
	/// </summary>
	int money{ get; set; }
	int ticket{ get; set; }
	int coinRMB{ get; set; }

	/// <summary>
	/// This zero-length array is only a monitor object, so all three balances are read and written
	/// under one lock.
	/// </summary>
	byte[] lockObj=new byte[0];

	public bool isFight{ get; set; }
	
	public bool directExitRoomAndLobby{ get; set; }
	
	public int roleLevel{ get; set; }
	
	public int strongStarLevel{ get; set; }
	public int stageLvl{ get; set;}
	public int starLvl{ get; set;}
	
	public long offTime{ get; set; }

	public bool canStartGame{ get; set; }
	public bool hasOnline{ get; set; }
	
	public string nn_uid{get;set;}
	public string nickName{ get; set; }

	public bool isOpenFbMode{ get; set; }
	
	public int battlePower{ get; set; } 
	
	public long pveScore{ get; set; }
	public long pvpScore{ get; set; }
	public int maxUseRole{ get; set; }
	public string title{ get; set;}
	public long winCnt{ get; set;}
	//胜率
	public string winRate{ get; set;}
	public string fleeRate{ get; set;}
	public string headImg;
	
	public long killCount{ get; set;}
	public long battleCount{ get; set;}
	public long fleeCount{ get; set;}
	public long MVPCount{ get; set;}
	public int matchScore;
	public int matchCnt;
	public int matchWinCnt;

	public List<GameMsg> gameMsgs=new List<GameMsg>();
	public List<LobbyUserInfo> friends=new List<LobbyUserInfo>();

	public Dictionary<int,List<AbsPacketItem>> fightUseProp=new Dictionary<int,List<AbsPacketItem>> ();
	public long currentLvlExp{ get; set; }
	public long currentExp{ get; set; }
	public long nextLvlExp{ get; set; }
	public int unionId{ get; set; }
	public string unionName{ get; set;}
	public int unionPos{ get; set;}

	public long roleId{ get; set; }
	public TeamInfoDataDetail teamInfoData;

	public GameValueDefine.BAND_CHAT bandChat= GameValueDefine.BAND_CHAT.NONE;

	/// <summary>
	/// Keeps the raw value in strongStarLevel and splits it into a 1–9 starLvl and a stageLvl.
	/// </summary>
	public void SetStarLevel (int starLvl){
		strongStarLevel = starLvl;
		int[] sl = getStartLevel (starLvl);
		this.starLvl = sl [0];
		this.stageLvl = sl [1];
	}
		
	/// <summary>
	/// Example: 10 gives star 10%9=1 and stage (10-1)/9=1. 9 gives remainder 0, shown as star 9,
	/// with stage 8/9=0. 18 gives star 9, stage 1. 0 leaves both slots 0.
	/// </summary>
	public int[] getStartLevel(int starLvl){
		int[] sl = new int[2];
		if (starLvl != 0) {
			sl [0] = starLvl % 9;
			if(sl[0] == 0){
				sl[0] = 9;
			}
			sl [1] = (starLvl - 1) / 9;
		}
		return sl;
	}

	/// <summary>
	/// guideId is a bit mask, and the check passes only when every bit of id is set. Example: with
	/// guideId 5 (binary 101), id 4 gives true and id 2 gives false.
	/// </summary>
	public bool IsCompletedGuide(GameEnum.GuideID id){
		return (guideId & (int)id) == (int)id;
	}

	/// <summary>
	/// ORs the bits in and returns the new mask. Setting the same id twice leaves the mask
	/// unchanged.
	/// </summary>
	public int SetGuideComplete(GameEnum.GuideID id){
		return guideId = (guideId|(int)id);
	}
	
	/// <summary>
	/// Base value is 5+2*roleLevel, so level 10 gives 25. The bonus applies only once
	/// strongStarLevel is above 0: with added 0.2 the result is 30, otherwise 25.
	/// </summary>
	public float calcBaseAttribute(float added){
		float num = 5 + 2 * roleLevel;
		if(strongStarLevel > 0){
			num += num * added;
		}
		return num;
	}
	
	/// <summary>
	/// Returns only the bonus part of the same base. Example: level 10 with added 0.2 gives 25*0.2
	/// = 5.
	/// </summary>
	public float calcBaseAttributeAdded(float added){
		float num = 5 + 2 * roleLevel;
		return num * added;
	}

	public IDictionary<GameValueDefine.GEM_TYPE,int[]> gemPageSets= new Dictionary<GameValueDefine.GEM_TYPE, int[]>();
	public IDictionary<GameValueDefine.GEM_TYPE,string> gemPageName= new Dictionary<GameValueDefine.GEM_TYPE, string>();
	/// <summary>
	/// Pages are separated by ':' and values by ','. Page index i is stored under GEM_TYPE i+1,
	/// with its name taken from StringWord.HERO_ATTR_TYPE[i+1]. Example: "1,2,3:4,5,6" gives type 1
	/// = {1,2,3} and type 2 = {4,5,6}. Both maps are cleared first, so each call replaces the
	/// previous pages.
	/// </summary>
	public void SetGemPageSet(string gemPageSet){
		gemPageSets.Clear ();
		gemPageName.Clear ();
		string[] pageSet = StringUtil.Split (gemPageSet, ':');
		for(int i=0;i<pageSet.Length;i++){
			int[] set=StringUtil.toInt(StringUtil.Split (pageSet[i],','));
			gemPageSets.Add((GameValueDefine.GEM_TYPE)(i+1),set);
			gemPageName.Add((GameValueDefine.GEM_TYPE)(i+1),StringWord.HERO_ATTR_TYPE[i+1]);
		}
	}

	/// <summary>
	/// openAvator maps the role to a gem page type, and that type selects the name. A role that is
	/// not open or a page that is not set is caught and returns an empty string.
	/// </summary>
	public string GetGemPageName(StaticData.RoleAct roleAct){
		try{
		return gemPageName[(GameValueDefine.GEM_TYPE)openAvator[roleAct]];
		}catch{
			return string.Empty;
		}
	}

	public string GetGemPageName(int roleAct){
		return GetGemPageName((StaticData.RoleAct)roleAct);
	}

	/// <summary>
	/// Resolves the page the same way as GetGemPageName, but any lookup failure returns null
	/// instead of an empty string.
	/// </summary>
	public int[] GetGemSets(StaticData.RoleAct roleAct){
		try{
		return gemPageSets[(GameValueDefine.GEM_TYPE)openAvator[roleAct]];
		}catch{
			return null;
		}
	}

	/// <summary>
	/// Reads the private user's data rather than this instance, and returns null when the role has
	/// no entry. Entries whose UUID is no longer in the packet are set to null in place. The slots
	/// are kept, so positions of the remaining props do not shift.
	/// </summary>
	public List<AbsPacketItem> GetFightProps(StaticData.RoleAct role){
		List<AbsPacketItem> aq=null;
		UserDataHelper.GetPrivateUserData().fightUseProp.TryGetValue((int)role,out aq);

		if(aq!=null && aq.Count>0){
			for(int i=0;i<aq.Count;i++){
				if(aq[i]!=null && PacketItemHelper.GetPacketItemByUUID(aq[i].itemUUID)==null){//被卖掉
					UserDataHelper.GetPrivateUserData().fightUseProp[(int)role][i]=null;
					aq[i]=null;
				}
			}
		}
		return aq;
	}

	public bool IsSelectedAvatar(StaticData.RoleAct role){
		bool b=false;
		return b;
	}

	public bool SelectAvatar(StaticData.RoleAct role,bool select){
		bool b=false;
		return b;
	}

	public int[] GetGemSets(int roleAct){
		return GetGemSets((StaticData.RoleAct)roleAct);
	}

	/// <summary>
	/// Upserts by nickname: an existing friend is updated, otherwise a new one is added. The list
	/// is re-sorted after every call.
	/// </summary>
	public void InitFriendData(string img,string nick,int lvl,string unionName,int unionPos,bool isOnline,long offTime,string headImg){
		LobbyUserInfo f=friends.Find( delegate(LobbyUserInfo r) {
			return r.nickName==nick;
			
		});
		
		if(f==null){
			f=new LobbyUserInfo();
			friends.Add(f);
			f.nickName=nick;
		}
		f.offTime=offTime/1000;
		f.roleLevel=lvl;
		f.unionName=unionName;
		f.unionPos=unionPos;
		f.hasOnline=isOnline;
		f.headImg=headImg;
		friends.Sort(new Comparison<LobbyUserInfo>(SortFriend));
	}

	/// <summary>
	/// Sorts descending by a score of 100 if online plus level. Example: an online friend at level
	/// 5 scores 105 and comes before an offline friend at level 90, who scores 90.
	/// </summary>
	static int SortFriend(LobbyUserInfo f1,LobbyUserInfo f2){//sort:在线->等级 等级->上线/离线->等级
		return ((f2.hasOnline?100:0)+f2.roleLevel)
			.CompareTo((f1.hasOnline?100:0)+f1.roleLevel);
	}

	/// <summary>
	/// Removes every entry with this nickname. Nothing happens if none matches.
	/// </summary>
	public void RemoveFriend(string nick){
		friends.RemoveAll(delegate(LobbyUserInfo r) {
			return r.nickName==nick;
		});
	}

	/// <summary>
	/// Example: "abc_12,30,Guild" gives "abc_12". With no comma, IndexOf returns -1 and Substring
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public string GetUserID(string friendBlack){
		//friendBlack: nick_uid,lvl,name
		return friendBlack.Substring(0,friendBlack.IndexOf(","));
	}

	/// <summary>
	/// Drops everything up to the first comma, then takes the text up to the next one. For
	/// "abc_12,30,Guild" that is "30".
	/// </summary>
	public string GetLvl(string friendBlack){
		//friendBlack: nick_uid,lvl,name
		friendBlack=friendBlack.Substring(friendBlack.IndexOf(",")+1);
		return friendBlack.Substring(0,friendBlack.IndexOf(","));
	}

	/// <summary>
	/// Returns everything after the second comma, so further commas stay in the result.
	/// </summary>
	public string GetName(string friendBlack){
		//friendBlack: nick_uid,lvl,name
		friendBlack=friendBlack.Substring(friendBlack.IndexOf(",")+1);
		return friendBlack.Substring(friendBlack.IndexOf(",")+1);
	}

	/// <summary>
	/// Each mode maps to a two-element array of map id and difficulty. The PVP entry stays null
	/// unless the saved string has a PVP part.
	/// </summary>
	public Dictionary<GameValueDefine.PVP_PVE,string[]> selectMap=new Dictionary<GameValueDefine.PVP_PVE, string[]>();
	/// <summary>
	/// Uses Add, so a second call on the same instance throws on duplicate keys. A non-empty string
	/// must contain ';', or map[1] is out of range. The first character of each part gives the map
	/// id as its char code minus 128, so code 129 becomes "1". PVE_FB gets a clone, so later
	/// in-place edits to one mode do not change the other.
	/// </summary>
	public void SetSelectMap(string selectMap){
		this.selectMap.Add(GameValueDefine.PVP_PVE.PVP,null);
		this.selectMap.Add(GameValueDefine.PVP_PVE.PVE,new string[]{MapInfoHelper.GetDefaultMap(GameValueDefine.PVP_PVE.PVE).id.ToString(),0.ToString()});
		this.selectMap.Add(GameValueDefine.PVP_PVE.PVE_FB,new string[]{MapInfoHelper.GetDefaultMap(GameValueDefine.PVP_PVE.PVE_FB).id.ToString(),0.ToString()});
		if(selectMap.Length>0){
			string[] map=selectMap.Split(new char[]{';'});
			if(!string.IsNullOrEmpty(map[0])){
				string[] values=map[0].Split(new char[]{','});
				values[0]=(values[0].ToCharArray()[0]-128).ToString();
				this.selectMap[GameValueDefine.PVP_PVE.PVE]=values;
				this.selectMap[GameValueDefine.PVP_PVE.PVE_FB]=(string[])values.Clone();
			}
			
			if(!string.IsNullOrEmpty(map[1])){
				this.selectMap[GameValueDefine.PVP_PVE.PVP]=new string[]{(map[1].ToCharArray()[0]-128).ToString(),string.Empty};
			}
		}
	}

	/// <summary>
	/// Writes into the existing array in place. The mode must already be a key, and its array must
	/// not be null.
	/// </summary>
	public void SetSelectMap(GameValueDefine.PVP_PVE model,int mapId,int hard){
		string[] sm=selectMap[model];
		sm[0]=mapId.ToString();
		sm[1]=hard.ToString();
	}

	/// <summary>
	/// Each UnlockMap's openGameMode maps a mode string to the best star level reached. Entries
	/// start at -1, which is below any star level recorded later.
	/// </summary>
	public Dictionary<int,UnlockMap> unlockMap=new Dictionary<int, UnlockMap>();

	/// <summary>
	/// Entries are separated by ';' and each is parsed by UnlockMap.Split. A repeated map id makes
	/// Add throw. An empty string opens the default PVE map in mode "0".
	/// </summary>
	public void SetUnLockMap(string values){
		if(values.Length>0){
			string[] unlock=StringUtil.Split(values,';',true);
			foreach(string v in unlock){
				UnlockMap um=new UnlockMap();
				um.Split(v);
				unlockMap.Add(um.mapId,um);
			}
		}else{
			SetDefaultUnLockMap(MapInfoHelper.GetDefaultMap(GameValueDefine.PVP_PVE.PVE),0.ToString());
		}
	}

	/// <summary>
	/// If the map and mode are already present, the method returns before changing the star level
	/// or touching PlayerPrefs. With isNewOpen, the map id is saved under a key built from nn_uid,
	/// the constant and the mode. So the last newly opened map is remembered per user and mode.
	/// </summary>
	public void SetDefaultUnLockMap(MapInfo map,string mode,bool isNewOpen=false){
		UnlockMap um=null;
		unlockMap.TryGetValue(map.id,out um);

		if(um==null){
			um=new UnlockMap();
			um.mapId=map.id;
			unlockMap.Add(um.mapId,um);
		}else if(um.openGameMode.ContainsKey(mode)){
			return;
		}
		um.openGameMode.Add(mode,-1);
		if(isNewOpen){
			UnityEngine.PlayerPrefs.SetInt(nn_uid+GameValueDefine.PlayerPrefsDefineUnLockPveMap+mode,map.id);
		}
	}

	/// <summary>
	/// A mode of -1 becomes "0". Unknown map ids do nothing. Opening a PVE_FB map also sets
	/// isOpenFbMode.
	/// </summary>
	public void SetUnLockMap(int mapId,int mode=-1){
		MapInfo map=MapInfoHelper.GetMapInfo(mapId);
		if(map!=null){
			SetDefaultUnLockMap(map,mode==-1?0.ToString():mode.ToString(),true);
			if(map.type==GameValueDefine.PVP_PVE.PVE_FB){
				isOpenFbMode=true;
				
			}
		}
	}

	/// <summary>
	/// The current map and mode must already be unlocked, or the lookups throw. The stored star
	/// level only increases.
	/// </summary>
	public void SetUnLockNextMap(int currentMapId,float starLvl,int gameMode){
		UnlockMap um=unlockMap[currentMapId];
		float lastStarLvl=um.openGameMode[gameMode.ToString()];
		if(lastStarLvl<starLvl){//不能覆盖所有星级，所以只覆盖比上次大的星级
			um.openGameMode[gameMode.ToString()]=starLvl;
		}

		// Below 1000, finishing the last PVE map opens the default PVE_FB map, and any other map
		// opens id+1 in the same mode. Otherwise the first PVE map opens in the next mode.
		// Example: mode 2 opens mode "3", and mode 4 opens nothing.
		if(currentMapId<1000){
			MapInfo lastPveMap=MapInfoHelper.GetLastPveMap();
			if(lastPveMap.id== currentMapId){//解锁副本
				MapInfo map=MapInfoHelper.GetDefaultMap(GameValueDefine.PVP_PVE.PVE_FB);
				SetUnLockMap(map.id,gameMode);
			}else{//解锁下一个地图
				SetUnLockMap((currentMapId+1),gameMode);
			}
		}else{
			gameMode++;
			if(gameMode <= 4){
				MapInfo map=MapInfoHelper.GetFirstPveMap();
				SetUnLockMap(map.id,gameMode);
			}
		}
	}

	/// <summary>
	/// Returns null when the map has never been unlocked.
	/// </summary>
	public UnlockMap GetUnLockMap(int mapId){
		return unlockMap.ContainsKey(mapId)? unlockMap[mapId]:null;
	}

	/// <summary>
	/// FRIEND clears the friends list. Every other menu value clears the black list.
	/// </summary>
	public void Clear(GameValueDefine.LobbyPanelMenu menu){
		try{
			if(menu==GameValueDefine.LobbyPanelMenu.FRIEND){
				friends.Clear();
			}else{
				blacks.Clear();
			}
		}catch{}
	}

	/// <summary>
	/// 设置欢乐点  money
	/// </summary>
	/// <param name="change">Change.</param>
	public void SetMoney(int change,GameValueDefine.GAME_COIN_TYPE coinType){
		// The value is stored as the new balance, not added to the old one. Unknown coin types are
		// ignored.
		lock(lockObj){
			switch(coinType){
				case GameValueDefine.GAME_COIN_TYPE.MONEY:
					money=change;
					break;
				case GameValueDefine.GAME_COIN_TYPE.TICKET:
					ticket=change;
					break;
				case GameValueDefine.GAME_COIN_TYPE.COIN_RMB:
					coinRMB=change;
					break;
			}
		}
	}
	
	/// <summary>
	/// Unknown coin types return 0.
	/// </summary>
	public int GetMoney(GameValueDefine.GAME_COIN_TYPE coinType){
		lock(lockObj){
			switch(coinType){
				case GameValueDefine.GAME_COIN_TYPE.MONEY:
					return money;
				case GameValueDefine.GAME_COIN_TYPE.TICKET:
					return ticket;
				case GameValueDefine.GAME_COIN_TYPE.COIN_RMB:
					return coinRMB;
				default:
					return 0;
			}
		}
	}
		
	/// <summary>
	/// Maps each role to a gem page type, which GetGemPageName and GetGemSets use as the GEM_TYPE
	/// key.
	/// </summary>
	public SortedDictionary<StaticData.RoleAct,int> openAvator=new SortedDictionary<StaticData.RoleAct, int>();
	public StaticData.RoleAct selectAvatar=StaticData.RoleAct.AnyOne;
	/// <summary>
	/// Each ';' group holds role,skillId:lvl pairs. Example: "3,101:2" gives role 3 skill "101"
	/// with level "2". Roles are created when missing, and skills are appended without checking for
	/// duplicates. An odd item count or a missing ':' makes Substring or the index throw.
	/// </summary>
	public void AddOpenSkill(string openSkills){
		string[] roleSkills=StringUtil.Split(openSkills,';',true);
		foreach(string roleSkillsStr in roleSkills){
			string[] roleSkill=StringUtil.Split(roleSkillsStr,',',true);
			for(int i=0;i<roleSkill.Length;i+=2){
				StaticData.RoleAct role=(StaticData.RoleAct)int.Parse(roleSkill[i]);
				List<SkillItem> skills=null;
				if(!userSkill.TryGetValue(role,out skills)){
					skills=new List<SkillItem>();
					userSkill.Add(role,skills);
				}
				string skillId=roleSkill[i+1].Substring(0,roleSkill[i+1].IndexOf(':'));
				skills.Add(new SkillItem(){skillIdStr=skillId,lvlStr=roleSkill[i+1].Substring(roleSkill[i+1].IndexOf(':')+1)});
			}
		}
	}

	public Dictionary<StaticData.RoleAct,List<SkillItem>> userSkill=new Dictionary<StaticData.RoleAct, List<SkillItem>>();

	/// <summary>
	/// A missing hero throws KeyNotFoundException. A missing skill makes Find return null, so the
	/// increment throws NullReferenceException.
	/// </summary>
	public void UpgradeSkillLvl(StaticData.RoleAct hero,string skillId){
		List<SkillItem> skills=userSkill[hero];
		SkillItem skill= skills.Find(delegate(SkillItem r) {
			return r.skillIdStr==skillId;
			
		});
		skill.lvl++;
	}

	/// <summary>
	/// Each ';' group is split on '_'. In the first segment, index 0 is the role, index 1 is
	/// skipped, and skills start at index 2. Later segments skip only index 0, and their skills go
	/// into the same list. Example: "3,9,101:1,102:2_5,103:1" gives role 3 skills 101, 102 and 103.
	/// A role that already exists, for example from AddOpenSkill, makes Add throw.
	/// </summary>
	public void InitSkill(string userSkill,string selectSuiteSkill){
		string[] roleSkills=StringUtil.Split(userSkill,';',true);
		foreach(string roleSkillsStr in roleSkills){
			string[] roles=StringUtil.Split(roleSkillsStr,'_',true);
			string[] roleSkill=StringUtil.Split(roles[0],',',true);
			List<SkillItem> skills=new List<SkillItem>();
			for(int i=2;i<roleSkill.Length;i++){
				string skillId=roleSkill[i].Substring(0,roleSkill[i].IndexOf(':'));
				skills.Add(new SkillItem(){skillIdStr=skillId,lvlStr=roleSkill[i].Substring(roleSkill[i].IndexOf(':')+1)});
			}
			StaticData.RoleAct role=(StaticData.RoleAct)int.Parse(roleSkill[0]);
			this.userSkill.Add(role,skills);

			for(int j=1;j<roles.Length;j++){
				roleSkill=StringUtil.Split(roles[j],',',true);
				for(int k=1;k<roleSkill.Length;k++){
					string skillId=roleSkill[k].Substring(0,roleSkill[k].IndexOf(':'));
					skills.Add(new SkillItem(){skillIdStr=skillId,lvlStr=roleSkill[k].Substring(roleSkill[k].IndexOf(':')+1)});
				}
			}
		}
	}

	public Dictionary<TopTab.TOP_UI,TopData> userTopData=new Dictionary<TopTab.TOP_UI, TopData>();
	public UserActivityData userActivity=new UserActivityData();
}

public class UserActivityData{
	public float finishCnt{get;set;}
	public Dictionary<int,int> getAward=new Dictionary<int, int>();
	public List<ActivityData> activityData=new List<ActivityData>();

	public void Clean(){
		getAward.Clear();
		activityData.Clear();
	}

	/// <summary>
	/// Orders activities by ascending activityId.
	/// </summary>
	public void Sort(){
		activityData.Sort(new Comparison<ActivityData>(SortIt));
	}

	int SortIt(ActivityData ad1,ActivityData ad2){
		return ad1.activityId.CompareTo(ad2.activityId);
	}

	/// <summary>
	/// Sums each activity's own point value. An empty list gives 0.
	/// </summary>
	public int GetActivityPoint(){
		int point=0;
		foreach(ActivityData ad in activityData){
			point+=ad.GetActivityPoint();
		}
		return point;
	}
}

/// <summary>
/// eventData holds the fields after type and id, and each accessor reads them by position. getIdx
/// and time use int.MinValue to mean not parsed yet. GetTime caches the first index it reads, so a
/// later call with another idx returns the cached value until UpdateEvent resets it.
/// </summary>
public class UserEventData{
	public long startTime;
	public int eventId;
	public GameEnum.GameEventActionType actionType=GameEnum.GameEventActionType.Normal;
	public static Dictionary<int,UserEventData> userEvents=new Dictionary<int, UserEventData> ();
	int getIdx=int.MinValue;
	int time=int.MinValue;
	private string[] eventData;
	public int getGetIdx(){
		if(getIdx==int.MinValue){
			getIdx=int.Parse(eventData[0]);
		}
		return getIdx;
	}

	public int GetTime(int idx=-1){
		if(time==int.MinValue){
			time=int.Parse(eventData[idx==-1?1:idx]);
		}
		return time;
	}

	public bool hasSign(){
		return eventData[2]=="0";
	}

	public int getSignCnt(){
		return int.Parse(eventData[3]);
	}

	public bool hasOnceData(){
		return eventData[0].Length>0;
	}

	public bool canGetTopAward(){
		return eventData[0]!="-1";
	}

	public int getTop(){
		return int.Parse(eventData[0]);
	}

	public string getData(){
		return eventData[1];
	}

	public bool hasGetTopAward(){
		return eventData[2].Length>0;
	}

	/// <summary>
	/// Records are separated by '!' and fields by '~', in the order type, id, then data. The table
	/// is cleared first, so null or empty input leaves it empty. Time events record the current
	/// second as startTime. A repeated id makes Add throw.
	/// </summary>
	public static void InitEvent(string data){
		userEvents.Clear();
		if(string.IsNullOrEmpty(data)){
			return ;
		}
		string[] events=StringUtil.Split(data,'!');
		foreach(string e in events){
			string[] eDesc=StringUtil.Split(e,'~',false);
			UserEventData ued=new UserEventData();
			ued.actionType=(GameEnum.GameEventActionType)int.Parse(eDesc[0]);
			ued.eventId=int.Parse(eDesc[1]);
			ued.eventData=new string[eDesc.Length-2];
			int m=2;int n=0;
			while(m<eDesc.Length){
				ued.eventData[n]=eDesc[m];
				m++;n++;
			}
			if(ued.actionType==GameEnum.GameEventActionType.Time){
				ued.startTime=StringUtil.CurrentTime(StringUtil.DateDefine.Second);
			}
			userEvents.Add(ued.eventId,ued);
		}
	}

	/// <summary>
	/// Returns the id that was touched, or -1 for empty input. "del~id" removes the entry, and an
	/// absent id is ignored.
	/// </summary>
	public static int UpdateEvent(string data){
		if(string.IsNullOrEmpty(data)){
			return -1;
		}
		string[] eDesc=StringUtil.Split(data,'~',false);//type~eventId~data
		if(data.StartsWith("del")){//del~id
			int key=int.Parse(eDesc[1]);
			userEvents.Remove(key);
			return key;
		}else{
			int key=int.Parse(eDesc[1]);
				// An existing entry keeps its original actionType and clears both cached values.
				// The data array is only grown when the new data is longer. Time events get a
				// fresh startTime.
				if(userEvents.ContainsKey(key)){
					UserEventData old=userEvents[key];
					old.getIdx=int.MinValue;//init
					old.time=int.MinValue;//init
					if(old.eventData.Length <eDesc.Length -2){
						old.eventData=new string[eDesc.Length-2];
					}
					int m=2;int n=0;
					while(m<eDesc.Length){
						old.eventData[n]=eDesc[m];
						m++;n++;
					}
					if(old.actionType==GameEnum.GameEventActionType.Time){
						old.startTime=StringUtil.CurrentTime(StringUtil.DateDefine.Second);
					}
				}else{
					UserEventData old=new UserEventData();
					old.getIdx=int.MinValue;//init
					old.time=int.MinValue;//init
					old.eventId=key;
					old.actionType=(GameEnum.GameEventActionType)int.Parse(eDesc[0]);
					old.eventData=new string[eDesc.Length-2];
					int m=2;int n=0;
					while(m<eDesc.Length){
						old.eventData[n]=eDesc[m];
						m++;n++;
					}
					userEvents.Add(old.eventId,old);
					if(old.actionType==GameEnum.GameEventActionType.Time){
						old.startTime=StringUtil.CurrentTime(StringUtil.DateDefine.Second);
					}
				}
			return key;
			}
		}
}

public class VipData:IComparable<VipData>{

	public enum VIP_PURVIEW{
		Vip_Battle_Over_Income_Exp=1,
		Vip_Battle_Over_Income_Money=10,
		Vip_Name_Mark=20,
		Vip_Login_Award=30,
		vip_SystemRandomTask_CanRevertCnt=40,
		Vip_Shop_Discount=50,
		Vip_Game_Role_StrengthPoint=60,//角色强化点数
		Vip_Game_Maps=70//解锁pve地图
	}

	public enum VIP_GROUP_TYPE{
		Income_Added=1,//收益类
		Services=2,//服务类
		Mark=3,//标示类
		Battle=4//战斗
	}
	public string desc{ get; set; }
	public string purviewName{ get; set; }
	public string groupName{ get; set; }
	public int vipDataType{ get; set; }
	public VIP_PURVIEW purviewType{ get; set; }
	public VIP_GROUP_TYPE groupType{ get; set; }
	public float[] vipData{ get; set; }
	public int[] order{ get; set; }
	public int openLvl{ get; set; }

	/// <summary>
	/// Sorts ascending by openLvl. Example: levels 3 and 5 compare as -2.
	/// </summary>
	public int CompareTo(VipData other){
		return this.openLvl-other.openLvl;
	}

}

public class RoleEquipItem{
	public RoleEquipItem(){
		this.gemIDs=new int[5];
	}
	private GameValueDefine.ROLE_EQUIP equipPosition{ get; set; }
	public string eqiupKey{ get; set; }
	public int[] gemIDs{ get; set; }
	public int equipLevel{ get; set; }
	public int itemType{ get; set; }
	public int propId{ get; set; }
	public string equipName{ get; set; }
}

public class TopData{
	public string userName{ get; set;}
	public string userLvl{ get; set;}
	public string rankData{ get; set;}
	public long rankOld{ get; set;}
	public long rankNew{ get; set;}
	/// <summary>
	/// A positive value means the rank number fell. Example: old rank 10 and new rank 7 give 3.
	/// </summary>
	public long range{
		get{
			return rankOld-rankNew;
		}
	}
}

public class GameMsg{
	public GameValueDefine.PVP_PVE pvpPveFb=GameValueDefine.PVP_PVE.NONE;
	public string mainMsgID;
	public string msgID;
	public string msg;
}

public class CjDataEasy
{
	public int id{ get; set; }
	public string name{ get; set; }
	public string text{ get; set; }
	public string title{ get; set; }
	public string point{ get; set; }
	public string time{ get; set; }
	public int tabCount{ get; set; }
	public int success = -99;
	public int itemsIsMore = - 1;
	public Dictionary<string,string[]> items = new Dictionary<string, string[]> ();

	/// <summary>
	/// Takes the first six characters as three two-character groups, so "123456" becomes
	/// "12/34/56". Input shorter than six characters throws.
	/// </summary>
	public void setTrimTime(string _time)
	{
		this.time = _time.Substring (0, 2) + "/" + _time.Substring (2, 2) + "/" + _time.Substring (4, 2);
	}
}

public class CjData
{
	public int isInit=-99;
	public long pointNum{ get; set; }
	public CjDataEasy cjDataEasy{ get; set; }
	public string zl{ get; set; }
	public string zh{ get; set; }
	public string pvp{ get; set; }
	public string tf{ get; set; }
	public string sfjn{ get; set; }
	public string gf{ get; set; }
	public static int[] tfAllSize = {400, 250};

	/// <summary>
	/// Rounds typeId down to a multiple of 10000 and adds one to the numerator of the matching
	/// "n/total" field. zl is always incremented. Example: 20315 becomes 20000, so sfjn "2/10"
	/// becomes "3/10" and zl "7/50" becomes "8/50". Types outside the five cases only increment zl.
	/// </summary>
	public void setCjCount(int typeId)
	{
		typeId = typeId / 10000 * 10000;

		switch (typeId)
		{
		case 10000:
			string[] zhs = zh.Split ('/');
			zh = (int.Parse (zhs[0]) + 1) + "/" + zhs[1];
			break;
		case 20000:
			string[] sfjns = sfjn.Split ('/');
			sfjn = (int.Parse (sfjns[0]) + 1) + "/" + sfjns[1];
			break;
		case 30000:
			string[] pvps = pvp.Split ('/');
			pvp = (int.Parse (pvps[0]) + 1) + "/" + pvps[1];
			break;
		case 40000:
			string[] tfs = tf.Split ('/');
			tf = (int.Parse (tfs[0]) + 1) + "/" + tfs[1];
			break;
		case 50000:
			string[] gfs = gf.Split ('/');
			gf = (int.Parse (gfs[0]) + 1) + "/" + gfs[1];
			break;
		}

		string[] zls = zl.Split ('/');
		zl = (int.Parse (zls[0]) + 1) + "/" + zls[1];
	}
}
