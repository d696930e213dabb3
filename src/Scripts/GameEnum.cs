/*
 * Declares game-wide enumerations in two namespaces: GameEnum holds event-type codes, skill and
 * trap result codes, guide flags, and person and shop events, while LobbyEnum holds lobby, room,
 * match and social event identifiers. Members without an explicit number count up from zero in
 * declaration order, so inserting one shifts the values of those after it.
 */
using UnityEngine;

namespace GameEnum{
	/// <summary>
	/// Every value here is explicit and the codes are grouped by hundreds, so declaration order
	/// affects no value.
	/// </summary>
	public enum GameEventType
	{
		NONE              = 0,
		EVENTTYPE_PAYONCE        = 1,    //充值首冲
		EVENTTYPE_PAYTOTAL       = 2,    //充值累计
		EVENTTYPE_CONSUMETOTAL   = 3,    //消费累计
		EVENTTYPE_PAYPLUS        = 4,    //充值加倍

	  EVENTTYPE_LOGINAWARD     = 100,  //天天登录
	  EVENTTYPE_VIPLOGINAWARD  = 101,   //VIP登录
	  EVENTTYPE_THEW          = 102,    //体力相关活动
	  EVENTTYPE_ACTIVITY      = 103,    //活动活动.点击活动跳转
      EVENTTYPE_BATTLEAWARD   = 104,   //战场奖励加倍
      EVENTTYPE_SIGNIN        = 106,   //签到
      EVENTTYPE_GIVE          = 107,   //赠送

	  EVENTTYPE_HPMPRESUME    = 200,   //战场HMP恢复倍率
	  EVENTTYPE_BATTLETIME    = 201,   //战斗时间不变
      EVENTTYPE_DROPLIST      = 202,   //怪物战斗掉落
      EVENTTYPE_BOXDROPLIST      = 203,  //宝箱掉落
      EVENTTYPE_STRONGRATE    = 204,  //强化倍率    
      EVENTTYPE_BATTLEMONEYEXPPLUS    = 205,   //战场奖励倍增

	  EVENTTYPE_CONSUMTOP     = 300,    //消费TOP
	  EVENTTYPE_PROPUSEDTOP   = 301,    //道具使用TOP
	  EVENTTYPE_PAYTOP        = 305,    //充值TOP
	  EVENTTYPE_ROLELVTOP     = 306,    //英雄等级TOP
	  EVENTTYPE_KILLERTOP		  = 307,	   //击杀榜
	  EVENTTYPE_ASSISTTOP		  = 308,	   //助攻榜
	  EVENTTYPE_MVPTOP 		  = 309,	   //MVP
	  EVENTTYPE_KEEP_WINCNT_TOP = 310, //最大连胜数
	  EVENTTYPE_TOTAL_WINCNT_TOP = 311, //总胜利数
	  EVENTTYPE_MATCH_TOP       = 312,   //排位赛积分

	  EVENTTYPE_SHOPOFF       = 400,    //商城折扣活动
	  EVENTTYPE_MONEYTREE     = 500,    //点石成金

	  /// <summary>
	  /// Though declared last, these three hold 6 to 8 and sit numerically with the codes 1 to 4.
	  /// </summary>
	  EVENTTYPE_PAYFIRST     = 6,    //首冲返利
	  EVENTTYPE_ONLINE_TIME  = 7,    //在线时长奖励
	  EVENTTYPE_PayMonth      = 8,    //月卡  
	}

	public enum SkillReturn
	{
		SR_OK, SR_Err, SR_ErrMP, SR_ErrHP, SR_ErrThew, SR_ErrCD, SR_ErrIncanting, SR_ErrDead, SR_ErrCrystal, SR_ErrIncantFailed,
		/// <summary>
		/// Counting implicitly from SR_OK at 0, SR_Disable is 10.
		/// </summary>
		SR_Disable,
		/// <summary>
		/// Ok shares the value 0 with SR_OK, so the two compare equal and converting 0 to a name
		/// may yield either.
		/// </summary>
		Ok = SR_OK,
	}

	public enum TrapReturn
	{
		/// <summary>
		/// The implicit values run 0 to 3, then TR_ErrCrystal jumps to 8, so 4 to 7 are unnamed.
		/// </summary>
		TR_OK, TR_Err, TR_ErrEmptyTrap, TR_ErrPlace, TR_ErrCrystal = 8
	}

	/// <summary>
	/// Each member is a distinct power of two from 1 to 2^29, so several can be combined with
	/// bitwise OR and tested with AND; for example, GUIDE_UI_HERO | GUIDE_UI_TRAP is 48, which
	/// ToString prints as a number because there is no Flags attribute.
	/// </summary>
	public enum GuideID
	{
	    GUIDE_BATTLE_OPERATE                = 1,
	    GUIDE_UI_LOBBY_VSTASK               = 2,
	    GUIDE_UI_VSTASK                     = 4,
	    GUIDE_UI_SUMMONER                   = 8,
	    GUIDE_UI_HERO                       = 16,
	    GUIDE_UI_TRAP                       = 32,
	    GUIDE_UI_PROP                       = 64,
	    GUIDE_UI_LOBBY_PROP                 = 128,
	    GUIDE_UI_VIP                        = 256,
	    GUIDE_UI_PVP                        = 512,
	    GUIDE_UI_ACTIVITY                   = 1024,
	    GUIDE_UI_LOBBY_GIFT                 = 2048,
	    GUIDE_UI_HERO_FIGHT                 = 4096,
	    GUIDE_UI_4_PVP                      = 8192,
	    GUIDE_UI_TASK                       = 16384,
	    GUIDE_TASK_COMPLETE                 = 32768,
	    GUIDE_TASK_ACTIVE                   = 65536,
	    GUIDE_PVE_DEFEND_OPERATE            = 131072,
	    GUIDE_UI_HERO_SKILL                 = 262144,
	    GUIDE_AI_OPERATE                    = 524288,
	    GUIDE_NAME_OPERATE                  = 1048576,
	    GUIDE_UI_LOBBY_AI                   = 2097152,
	    GUIDE_UI_LOBBY_PVP                  = 4194304,
	    GUIDE_UI_LOBBY_CHANGEHERO           = 8388608,
	    GUIDE_UI_PVP_CHANGEHERO             = 16777216,
	    GUIDE_UI_LOBBY_NORMAL_TASK          = 33554432,
		GUIDE_UI_NORMAL_TASK				= 67108864,
		GUIDE_UI_LOBBY_MATCH				= 134217728,
		GUIDE_UI_LOBBY_STREGTH				= 268435456,
		GUIDE_UI_STREGTH					= 536870912,
	}

	public enum PERSON_EVENT
	{
		DETAIL
	}

	public enum SHOP_EVENT
	{
		BUY_RESULT,
		BUY_HERO_RET,
		BUY_HERO_CLOSE,
		
		Pay
	}
}

namespace LobbyEnum
{
	public enum LOBBY_3BTN_EVENT
	{
		IN_MODE,
		IN_LOBBY,
		IN_ROOM_PVP,
		IN_ROOM_PVE,
		IN_ROOM_FB,
	}

	public enum SOCIAL_EVENT
	{
		F2F_TIP
	}

	public enum MATCH_EVENT
	{
		OPEN_ROOM
	}

	public enum LOBBY_EVENT
	{
		PVE_CLICK,
		PVP_CLICK,	
	}

	public enum LOBBY_MAP
	{
		SELECT_MAP,
    PVE_OPEN_MAP_EFFECT,
	}

	public enum LOBBY_ROOM
	{
		FLUSH_ROOM_LIST,
		START_ERROR,
		QUICK_JOIN_ERROR,
		ROOM_INFO,
		PLAYER_INFO,
		PLAYER_JOIN,
		PLAYER_EXIT,
		PLAYER_STATUS,
		AI_CHANGE,
		CAMP_CHANGE,
		ROOM_OVER_FIGHT,
		ROOM_TALK,
	}

	public enum LOBBY_ROOM_EVENT
	{
		ROOM_START_BTN_TXT,
		ROOM_ENTRY,
		ROOM_INFO_CHANGE,
		ROOM_MAP_UNLOCK,
	}

	/// <summary>
	/// Numbering starts at 1, so the default value 0 matches no member.
	/// </summary>
	public enum LOBBY_ROOM_STATUS
	{
		READEY = 1,
		NOT_READEY = 2,
	}
}
