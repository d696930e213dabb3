/*
 * Holds one player's per-match state and the shared registry of all roles. Kill, assist, save and
 * death counters feed a derived Score, and only the three counters that Score uses refresh the PvP
 * display when bumped. Comma- and colon-delimited strings are parsed into prop slots and a trap
 * list, which the lookup and use methods then scan. The RoleInfo base keeps a static objid-keyed
 * table of registered roles plus the local player's ids, so identity checks and id allocation all
 * go through that shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using static StaticData;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;


public class PlayerInfo : RoleInfo
{
	public enum Kill_Honor
	{
		KH_Null = 0,
		KH_Dominate,
		KH_SuperMan,
	};
	
	public bool m_PlayerStatus = false;   //真正选择占领据点的阵营
	public string equipString = "";

	public Kill_Honor m_RoleHonor;
	
	private int			m_KillCount;
	public int KillCount
	{
		get { return m_KillCount; }
		set { m_KillCount = value; }
	}
	private int			m_HelpCount;
	public int HelpCount
	{
		get { return m_HelpCount; }
		set { m_HelpCount = value; }
	}
	private int			m_DeadCount;
	public int DeadCount
	{
		get { return m_DeadCount; }
		set { m_DeadCount = value; }
	}
	private int			m_SaveCount;
	public int SaveCount
	{
		get { return m_SaveCount; }
		set { m_SaveCount = value; }
	}
	private int			m_MorphCount;
	public int MorphCount
	{
		get { return m_MorphCount; }
		set
		{
			m_MorphCount = value;
		}
	}
	private int			m_BeSaveCount;
	public int BeSaveCount
	{
		get { return m_BeSaveCount; }
		set { m_BeSaveCount = value; }
	}

	private int m_killMonsterCount;
	public int killMonsterCount
	{
		get { return m_killMonsterCount; }
		set { m_killMonsterCount = value; }
	}

	/// <summary>
	/// Kills count double: 3 kills, 1 assist and 2 saves give 3*2 + 1 + 2 = 9;
	/// PlayerInfoScoreComparer ranks by this value.
	/// </summary>
	public int Score {
		get { return KillCount * 2 + HelpCount + SaveCount; }
	}

	private int			m_Skate;
	public int Skate
	{
		get
		{
			return m_Skate;
		}
		set
		{
			m_Skate = value;
		}
	}
	private float m_CrystalCur = 450;
	public float CrystalCur
	{
		get
		{
			return m_CrystalCur;
		}
		set { m_CrystalCur = value; }
	}

	private int m_pHornor;
	
	public int PlayerHonor
	{
		get
		{
			return m_pHornor;
		}
		set{ m_pHornor = value;}
	}

	/// <summary>
	/// Stores the enum's numeric value, so PlayerHonor reads back 1 to 6 as listed in playerHornor.
	/// </summary>
	public void SetPlayerHonor(playerHornor hornor)
	{
		m_pHornor = (int)hornor;
	}
	
	private int			m_QTime;
	public int QTime
	{
		get { return m_QTime; }
		set { m_QTime = value; }
	}

	private int m_VTime;

	public int VTime
	{
		get { return m_VTime; }
		set { m_VTime = value; }
	}

	public int m_DropGold = 0;
	public int m_PVPCardEXP = 0;
	public bool IsRoomer = false;
	public int m_PVPDropIndex = -1;

	public string m_MagicStuff = string.Empty;

	private int m_money = 0;

	public int Money
	{
		get { return m_money; }
		set { m_money = value; }
	}

	private int m_exp = 0;

	public int Exp
	{
		get { return m_exp; }
		set { m_exp = value; }
	}

	#region 职业外形 
	public Dictionary<RoleAct, List<AvatarEquipItem>> equips = new Dictionary<RoleAct, List<AvatarEquipItem>>();
	public Dictionary<RoleAct, int> jobDic = new Dictionary<RoleAct, int>();
	
	[HideInInspector]
	public bool m_IsUseProp;

	#endregion

	public void SetRoomInfo(string roomInfo)
	{
	}

	public class PropFightItem
	{
		public int key;
		public int lvl;
		public int cnt;
		public int itemId;
	}

	[HideInInspector]
	public int m_ConPropNum;

	public string selectSkill = "";
	public StaticData.RoleTraps[] m_TrapListSelect;
	public Dictionary<int, PropFightItem> m_PropItems = new Dictionary<int, PropFightItem>();
	public Dictionary<RoleAct, RoleSkills[]> m_SelectSkills = new Dictionary<RoleAct, RoleSkills[]>();

	public int m_VIPLvl = 0;  //0是非会员 1x2是x级会员

	/// <summary>
	/// Per-prefab tallies mapping a prefab id to how many were killed or placed; an entry appears
	/// on first use.
	/// </summary>
	public Dictionary<int, int> m_DicKillMonster = new Dictionary<int, int>();
	public Dictionary<int, int> m_DicSetTrap = new Dictionary<int, int>();

	/// <summary>
	/// Rebuilds m_PropItems from a comma list read four fields per slot: item id, an unread field,
	/// count, level. The key is the slot index i/4, so keys run 0,1,2... and cannot collide after
	/// the Clear. Example "101,7,3,2,205,7,0,1" gives slot 0 = item 101, count 3, level 2, and slot
	/// 1 stored as null because its count is 0. The field count must be a multiple of four and each
	/// read field must parse as int, or the call throws with the dictionary half filled; an empty
	/// string throws on the first parse.
	/// </summary>
	public void GetPropList(string propStr)
	{
		string[] pros = propStr.Split(new char[] { ',' });
		m_PropItems.Clear();
		for (int i = 0; i < pros.Length; i += 4)
		{
			int itemId, cnt, lvl;
			itemId = int.Parse(pros[i]);
			cnt = int.Parse(pros[i + 2]);
			lvl = int.Parse(pros[i + 3]);
			PropFightItem tempNewItem = new PropFightItem();
			tempNewItem.itemId = itemId;
			tempNewItem.key = i / 4;
			tempNewItem.lvl = lvl;
			tempNewItem.cnt = cnt;
			// Empty slots keep their key with a null value, so every reader of m_PropItems.Values
			// must skip nulls.
			if (cnt > 0)
				m_PropItems.Add(tempNewItem.key, tempNewItem);
			else
				m_PropItems.Add(tempNewItem.key, null);
		}
	}
	
	public void GetInitSkillList(int vocation)
	{
	}

	[HideInInspector]
	public string m_TrapListStr = string.Empty;
	public List<TrapItem> m_TrapItemList = new List<TrapItem>();

	/// <summary>
	/// Replaces the trap list from "id,lvl:id,lvl" text and keeps the raw text in m_TrapListStr. An
	/// empty string yields one entry, the default trap at level 0, so the list is never empty
	/// afterwards; a null string throws on Length.
	/// </summary>
	public void SetTrapItemList(string traps)
	{
		m_TrapListStr = traps;
		m_TrapItemList.Clear();

		if (traps.Length > 0)
		{
			//itemID,lvl:itemID2,lvl2
			string[] trapEntries = traps.Split(new char[] { ':' });
			foreach (string s in trapEntries)
			{
				string[] ID_LV = s.Split(',');
				TrapItem tempNewItem = new TrapItem();
				// A malformed entry such as "12" with no level is logged and still added, with
				// only the fields parsed before the failure set.
				try
				{
					tempNewItem.trapId = int.Parse(ID_LV[0]);
					tempNewItem.strongLvl = int.Parse(ID_LV[1]);
				}
				catch
				{
					Debug.LogWarning("parse trapId and lv error!");
				}
				m_TrapItemList.Add(tempNewItem);
			}
		}
		else
		{
			TrapItem tempNewItem = new TrapItem();

			tempNewItem.trapId = TrapItemHelper.GetDefaultTrapId();
			tempNewItem.strongLvl = 0;
			m_TrapItemList.Add(tempNewItem);
		}
	}

	public bool IsHaveTrap(int trapId)
	{
		TrapItem trapItem = m_TrapItemList.Find((TrapItem r) => { return r.trapId == trapId; });
		return trapItem == null ? false : true;
	}
	
	/// <summary>
	/// Returns the level of the first entry with this id; a missing trap and a negative stored
	/// level both give 0.
	/// </summary>
	public int GetOwnerTrapLv(int trapID)
	{
		int level = 0;
		foreach (TrapItem info in m_TrapItemList)
		{
			if (info.trapId == trapID)
			{
				level = info.strongLvl;
				break;
			}
		}

		if (level >= 0)
		{
			return level;
		}
		return 0;
	}
	
	/// <summary>
	/// Count from the first non-null slot holding this item, or 0 when none does.
	/// </summary>
	public int GetPropItemNum(int propID)
	{
		foreach (var propFightItem in m_PropItems.Values)
		{
			if (propFightItem != null && propFightItem.itemId == propID)
			{
				return propFightItem.cnt;
			}
		}
		return 0;
	}

	/// <summary>
	/// count is the new remaining amount, not the amount used. For a slot holding 5 and count 3,
	/// subCount is 2: m_ConPropNum grows by 2, the packet loses 2, the slot becomes 3, and a use of
	/// 2 is logged under the prop's name, or its id when the prop table has no entry. Every slot
	/// with this id is processed; slots already at count are skipped.
	/// </summary>
	public void PropNumChange(int propId, int count)
	{
		foreach (var propFightItem in m_PropItems.Values)
		{
			if (propFightItem != null && propFightItem.itemId == propId)
			{
				int subCount = propFightItem.cnt - count;
				if (subCount == 0)
				{
					continue;
				}

				m_ConPropNum += subCount;
				propFightItem.cnt = count;
				PacketItemHelper.SubPacketItem(propId, subCount, false);
				PropItem item = PropItemHelper.GetGamePropItem(propId);
				string name = propId.ToString();
				if (item != null)
				{
					name = item.propName;
				}

				LogData.LogItemUse(name, subCount);
			}
		}
	}

	/// <summary>
	/// True when at least one is held, that is GetPropItemNum returns 1 or more.
	/// </summary>
	public bool CheckCanUseProp(int propId)
	{
		if ((GetPropItemNum(propId) - 1) < 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Does nothing when no warGUIPvpTc instance exists.
	/// </summary>
	private void updataPvpScore()
	{
		if (warGUIPvpTc.Instance != null)
		{
			warGUIPvpTc.Instance.updataPvpTop(null);			
		}
	}

	public void AddKillCount()
	{
		m_KillCount++;
		updataPvpScore();
	}

	public void AddMorphCount()
	{
		m_MorphCount++;
	}

	public void AddSaveCount()
	{
		m_SaveCount++;
		updataPvpScore();
	}

	public void AddHelpCount()
	{
		m_HelpCount++;
		updataPvpScore();
	}

	public void AddDeadCount()
	{
		m_DeadCount++;
	}

	public void AddBeSaveCount()
	{
		m_BeSaveCount++;
	}

	public void AddSetTrapsCount(int trapPrefabID)
	{
		if (!m_DicSetTrap.ContainsKey(trapPrefabID))
		{
			m_DicSetTrap.Add(trapPrefabID, 1);
		}
		else
		{
			m_DicSetTrap[trapPrefabID]++;
		}
	}

	/// <summary>
	/// Bumps both the overall total and the per-prefab tally, so killMonsterCount matches the sum
	/// of m_DicKillMonster unless either is set directly.
	/// </summary>
	public void AddKillMonsterCount(int monsterPrefabID)
	{
		m_killMonsterCount++;

		if (!m_DicKillMonster.ContainsKey(monsterPrefabID))
		{
			m_DicKillMonster.Add(monsterPrefabID, 1);
		}
		else
		{
			m_DicKillMonster[monsterPrefabID]++;
		}
	}

	public int GetKillMonsterCount(int monsterID)
	{
		if (m_DicKillMonster.ContainsKey(monsterID))
		{
			return m_DicKillMonster[monsterID];
		}
		return 0;
	}

	public int GetSetTrapsCount(int trapPrefabID)
	{
		if (m_DicSetTrap.ContainsKey(trapPrefabID))
		{
			return m_DicSetTrap[trapPrefabID];
		}
		return 0;
	}

	/// <summary>
	/// Each comparer compares y to x, so sorting with it puts the highest value first.
	/// </summary>
	public sealed class PlayerInfoScoreComparer : IComparer<PlayerInfo>
	{
		public int Compare(PlayerInfo x, PlayerInfo y)
		{
			return y.Score.CompareTo(x.Score);
		}
	}

	public sealed class PlayerInfoKillComparer : IComparer<PlayerInfo>
	{
		public int Compare(PlayerInfo x, PlayerInfo y)
		{
			return y.KillCount.CompareTo(x.KillCount);
		}
	}

	public sealed class PlayerInfoSaveComparer : IComparer<PlayerInfo>
	{
		public int Compare(PlayerInfo x, PlayerInfo y)
		{
			return y.SaveCount.CompareTo(x.SaveCount);
		}
	}

	public sealed class PlayerInfoHelpComparer : IComparer<PlayerInfo>
	{
		public int Compare(PlayerInfo x, PlayerInfo y)
		{
			return y.HelpCount.CompareTo(x.HelpCount);
		}
	}

	public sealed class PlayerInfoHPComparer : IComparer<PlayerInfo>
	{
		public int Compare(PlayerInfo x, PlayerInfo y)
		{
			return y.m_RoleAttribute.HPCur.CompareTo(x.m_RoleAttribute.HPCur);
		}
	}

	public enum playerHornor
	{
		PH_MVP = 1,  //			1 MVP 
		PH_KILL = 2,  //			2 击杀最多（造成伤害最高）
		PH_SAVE = 3,  //			3 治疗最多
		PH_HELP = 4,  //			4 辅助最多
		PH_WIN = 5,   //			5 胜利
		PH_LOSE = 6,  //			6 失败
	}

	public bool m_PlayerStateSettingTrap = false;
}

public class RoleInfo
{
	public int objid { get; set; }

	public string m_Nick = "nick";

	public int m_GroupID;
	public int m_PlayerRoleID; //为了得到角色ID
	public RoleAttributeBase m_RoleAttribute;

	public PlayerCamp.playerCamp m_Camp;
	public int m_OldVocation;
	public int m_NewVocation;
	public int m_PlayerLev;         //玩家等级
	public int m_PlayerExp;         //玩家当前经验值
	public int m_playerMoney;		//玩家当前Money
	public int m_playerRecharge;	//玩家充值

	protected static int m_CurRoleID = 50;
	protected static int m_Round = 0;
	public const int m_PlayerRoleIDBase = 100000;
	
	/// <summary>
	/// Every registered role keyed by objid, shared by all RoleInfo and subclass instances.
	/// </summary>
	protected static Dictionary<int, RoleInfo> m_RoleList = new Dictionary<int, RoleInfo>();

	public long m_RoleID;
	private static long selfRoleID = -1;
   	private static int selfObjID = -1;

	public bool CanChangeShortCut
	{
		get { return m_CanChangeShortCut; }
		set { m_CanChangeShortCut = value; }
	}

   	public static long SelfRoleID
	{
		get { return selfRoleID; }
		set { selfRoleID = value; }
	}
   	
	public static int SelfObjID
	{
	   get { return RoleInfo.selfObjID; }
	   set { RoleInfo.selfObjID = value; }
	}
   	
	private bool m_CanChangeShortCut = false;
	
	public static int randomID
	{
		get; set;
	}
	
	/// <summary>
	/// Scans upward from m_CurRoleID for a key absent from m_RoleList, wrapping to 0 at
	/// m_PlayerRoleIDBase. Each wrap bumps m_Round; once it passes 1 the whole range has been swept
	/// and -1 is returned. With 50 and 51 registered and m_CurRoleID at 50, the call returns 52.
	/// The id is not reserved: until a role with that key is added, the next call returns it again.
	/// </summary>
	public static int AllocateRoleID()
	{
		bool isAllocated = true;

		while (m_RoleList.ContainsKey(m_CurRoleID))
		{
			m_CurRoleID++;
			if (m_CurRoleID >= m_PlayerRoleIDBase)
			{
				m_CurRoleID = 0;
				m_Round++;
			}
			if (m_Round > 1)
			{
				isAllocated = false;
				break;
			}
		}
		if (isAllocated)
		{
			m_Round = 0;
			return m_CurRoleID;
		}

		return -1;
	}

   	public static bool IsLocalPlayer(RoleInfo roleInfo)
   	{
	   return roleInfo.isLocalPlayer();
   	}
   	
	/// <summary>
	/// A role is the local player when its objid equals SelfObjID, which is -1 until assigned.
	/// </summary>
	public bool isLocalPlayer()
   	{
	   return this.objid == RoleInfo.SelfObjID;
   	}

	public static bool IsLocalPlayerByObjId(int objid)
	{
		return objid == RoleInfo.SelfObjID;
	}

	public static bool IsLocalPlayerByRoleId(long roleId)
	{
		return roleId == RoleInfo.SelfRoleID;
	}

	/// <summary>
	/// Re-adding the same object only warns; a different object with a taken objid warns and
	/// replaces the old entry.
	/// </summary>
	public static void Add2RoleList(RoleInfo roleInfo)
	{
		if (m_RoleList.ContainsKey(roleInfo.objid))
		{
			if (roleInfo == m_RoleList[roleInfo.objid])
			{
				Debug.LogWarning("m_RoleList repeat! 0 ");
				return;
			}
			Debug.LogWarning("m_RoleList repeat! 1 ");
			m_RoleList[roleInfo.objid] = roleInfo;
		}
		else
		{
			m_RoleList.Add(roleInfo.objid, roleInfo);
		}
	}

	public static void DelInRoleList(RoleInfo roleInfo)
	{
		if (roleInfo != null && m_RoleList.ContainsKey(roleInfo.objid))
		{
			m_RoleList.Remove(roleInfo.objid);
		}
	}

	public static RoleInfo GetRoleInfo(int roleID)
	{
		if (m_RoleList.ContainsKey(roleID))
		{
			return m_RoleList[roleID];
		}
		return null;
	}

	public static RoleInfo[] GetRoleInfos()
	{
		RoleInfo[] roleInfos = new RoleInfo[m_RoleList.Count];
		m_RoleList.Values.CopyTo(roleInfos, 0);
		return roleInfos;
	}

	public static void Clear()
	{
		m_RoleList.Clear();
	}

   	public bool IsRobot = false;
   	public bool IsLocalRobot = false;
   	
   	public void SetRobot(bool robot)
   	{
	   IsRobot = robot;
   	}
}
