/*
 * Shared game constants: a few strings and ints, then nested enums for battle and PvE/PvP modes,
 * difficulty, items, shop tabs, equipment slots, menus and chat bans. Several enums give a second
 * name to an existing value (PVE_DM_NORMAL, MODE_SLAUGHTER, NULL in GEM_COLOR), so the two names
 * compare equal and ToString may return either. TASK_TYPE and PVE_BATTLE_SELECT_CHECKPOINT are bit
 * flags that can be combined; the others are plain values, and StringWord's menu methods switch on
 * LobbyPanelMenu and PROP_GROUP_TYPE.
 */
using UnityEngine;

public class GameValueDefine
{
	/// <summary>
	/// Index n gives the (n+1)V(n+1) label, e.g. index 1 gives 2V2.
	/// </summary>
	public static readonly string[] VS_VALUE = {"1V1", "2V2", "3V3"};

    public static readonly string PlayerPrefsDefineUnLockPveMap = "UnLockPveMap";
    public static readonly string PlayerPrefsDefineUnLockPveMapHardIdx = "UnLockPveMapHardIdx";

    /// <summary>
    /// Same -1 as the NONE members of several enums below, but as an int it needs a cast to compare
    /// with them.
    /// </summary>
    public const int NONE = -1;
    public const int DEFAULT_PVP_ROOM_NUMBER = 6;

    public enum SocialOperation
    {
        ADD_FRIEND = 1,
        ADD_BLACK = 2,
    }

	public enum BATTLE_POSTION
    {
        PVE =0,
        PVP =1
          
    }
    /// <summary>
    /// pve怪物模式难度
    /// </summary>
    public enum PVE_DIFFICULTY_MODE
    {
        NONE = -1,
        EASY = 0,
        NORMAL = 1,
        HARD = 2,
        HELL = 3,
		INCUBUS = 4,
        /// <summary>
        /// An alias of NORMAL (1), not an extra level.
        /// </summary>
        PVE_DM_NORMAL = NORMAL
    }

    public enum PVE_MODE
    {
        TOWER_DEFENSE = 0,
        RAID_DUNGEONS = 1
    }

	public enum PVE_BATTLE_SELECT_CHECKPOINT
    {
        /// <summary>
        /// Bit flags: PLAY_AGAIN | PLAY_NEXT is 3, and each choice is tested with a mask.
        /// </summary>
        PLAY_AGAIN = (1 << 0),
        PLAY_NEXT = (1 << 1)
    }

    public enum PVP_PVE
    {
        NONE = -1,
        PVE = 0,
        /// <summary>
        /// Implicitly 1 after PVE = 0; 2 has no name and PVPVE is 3.
        /// </summary>
        PVP,
        PVPVE = 3,
        PVE_FB = 100,
        /// <summary>
        /// PVE_NOR equals PVE (0), and OFFICIAL and TEST both equal PVE_FB (100), so these names
        /// cannot be told apart at runtime.
        /// </summary>
        PVE_NOR = PVE, OFFICIAL = PVE_FB, TEST = PVE_FB
    }

    public enum PVP_MODE
    {
        /// <summary>
        /// NULL at -10 stays clear of the real modes, which count up implicitly: OCCUPY 1,
        /// ANNIHILATE 2, ANGER 3, PUSH 4.
        /// </summary>
        NULL = -10,
        SLAUGHTER = 0,//屠杀（个人赛）
        OCCUPY,//资源占领
        ANNIHILATE,//团体屠杀
        ANGER,//最强的声音
        PUSH,//推图
        MODE_SLAUGHTER = SLAUGHTER
    }

    public enum PVP_GameOverMode
    {
        NULL = -1,
        /// <summary>
        /// Implicit values after NULL -1: SCOREMAX 0, TIME 1, TROOPS 2, PUSH 3.
        /// </summary>
        SCOREMAX, //积分突破上限
        TIME,//时间限制到
        TROOPS,//一方全灭
        PUSH//推掉敌方的地主家
    }

    public enum Position3D
    {
        Position,
        Scale
    }

    public enum GEM_TYPE
    {
        /// <summary>
        /// Power 1, Aglity 2 and Intelligence 3 follow ALL 0; StringWord.HERO_ATTR_TYPE has four
        /// labels in the same order.
        /// </summary>
        ALL = 0,
        Power, 
        Aglity,
		Intelligence
    }
    //mapinfo.xml查询参数 对应常量
    public enum MAP_OBJECT_TYPE
    {
        NULL,
        RESUME,  //回复区域
        BUFF      //buff效果
    }

    public enum GAME_COIN_TYPE
    {
        NONE = 0,
        MONEY = 1,
		TICKET = 2,
        COIN_RMB = 3,
    }
    /// <summary>
    /// 游戏内物品属性定义，包括装备，道具
    /// </summary>
    public enum GEM_COLOR
    {
        /// <summary>
        /// NONE and its alias NULL are 0 while ALL is 1; StringWord.GEM_TXT_TO_COLOR maps its
        /// show-all text to ALL.
        /// </summary>
        NONE = 0,
        ALL = 1,
        RED = 2,
        BLUE = 3,
        GREEN = 4,
        YELLOW = 5,
        ORANGE = 6,
        PURPLE = 7,
        NULL = NONE
    }

    public enum TASK_TYPE
	{
		/// <summary>
		/// AnyLine 0 is the empty set and the rest are single bits 1 to 64, so MainLine | SubLine
		/// is 3; UNSET is another name for 0.
		/// </summary>
		AnyLine						= 0,
		MainLine                    = 1<<0,
		SubLine						= 1<<1,
		DayLine						=	1<<2,
		SystemDayLine				=	1<<3,
		
		EliteLine					=	1<<4,				///<精英本
		MasterLine					=	1<<5,				///<大师本
		GuildLine					=	1<<6,				///<公会本
		UNSET = AnyLine
	}

	public enum PROP_GROUP_TYPE 
	{
		/// <summary>
		/// StringWord.GetPacketMenu gives EQUIP its own menu, ARTICLE to RUNE a shared one, and
		/// NO_PACKET_POS null.
		/// </summary>
		EQUIP 	= 1 ,           
		ARTICLE	= 2 ,      
		STUFF 	= 3 ,            
		MISSION = 4 ,        
		RUNE 	= 5 ,             
        NO_PACKET_POS = 6,
	}

	public enum SHOP_UI_TYPE
	{
		HERO 	= 1,				    ///<英雄
		STRONG 	= 2,					///<强化
		SKILL 	= 3,					///<技能
		ASSIST 	= 4,					///<辅助
		FIGHT = 5,                      ///<战斗道具
		FARM = 6,                       ///<农场
		OTHER = 7,                      ///<杂项
        HOT = 8,                        ///<热销
        EQUIPS = 9,			           ///<装备
        SKINS = 10,				       ///<皮肤
        MORPHCARD = 11,		           ///<变身卡
        PROP = 12,				       ///<道具
        PAY = 13,				       ///<礼包
        OTHER1 = 14,			       ///<老杂项1
        OTHER2 = 15,			       ///<老杂项2
        OTHER3 = 16,			       ///<老杂项3
        OTHER4 = 17,			        ///<老杂项4
        OTHER5 = 18,			        ///<老杂项5
        OTHER6 = 19,			        ///<老杂项6
        OTHER7 = 20,			        ///<老杂项7
		SUITE_EQUIP	=50				///<套装
	}

    //物品类型信息 对应常量
    public enum PROP_CLASS_TYPE
    {
        /// <summary>
        /// Implicit values run from WEAPON 0 to SKILL_BOOK 17, matching the 18 labels of
        /// StringWord.EQIP_CLASS_TYPE in order; 18 is unnamed, MonthCard is 19 and STRONG_category
        /// is 100.
        /// </summary>
        WEAPON = 0,
        HEAD,
        BODY,
        LEG,
        FOOT,
        FIGHT_Consumables, 
        Aid,
 
        GEM,
        TRAP ,
        BELT,
        RING,
        HIGH_MOJIN,
        MOJIN,
        FARM,
        KEY,
        ROLE_CARD,
        BOX,
        SKILL_BOOK,
        MonthCard=19,
        STRONG_category = 100,
    };

    /// <summary>
    /// 战斗场景出设备映射表的角色
    /// </summary>
    public enum ROLE_EQUIP
    {
        /// <summary>
        /// 0
        /// </summary>
        NONE = 0,

        /// <summary>
        /// 1
        /// </summary>
        EQUIP_WEAPON_MAIN = 1,

        /// <summary>
        /// 2
        /// </summary>
        EQUIP_WEAPON_SECOND = 2,

        /// <summary>
        /// 3
        /// </summary>
        EQUIP_HEAD = 3,

        //胸甲
        /// <summary>
        /// 4
        /// </summary>
        EQUIP_BODY = 4,

        //护腿
        /// <summary>
        /// 5
        /// </summary>
        EQUIP_LEG = 5,

        //鞋子
        /// <summary>
        /// 6
        /// </summary>
        EQUIP_FOOT = 6,

        /// <summary>
        /// 7
        /// </summary>
        EQUIP_BELT = 7,

        /// <summary>
        /// 8
        /// </summary>
        EQUIP_RING = 8,
    };

    /// <summary>
    /// 物品格描述
    /// </summary>
    /// 
    public enum PROP_ID : int
    {
        PROP_MOJIN_ID= 11001,
    };

    //////////////////////////////////////////////////////////////////////////
    /// packet define
    //////////////////////////////////////////////////////////////////////////	
    //物品细分类型信息
    public enum PACKET_PUT_TYPE
    {
        /// <summary>
        /// Later members count up from PACKET 1: MOSAIC_EQUIP 2, MOSAIC_GEM 3, on to TRAP_TIP 9.
        /// </summary>
        PACKET = 1,                    //没有对应放置面板
        MOSAIC_EQUIP = 2,              //装备前物品，镶嵌后物品
        MOSAIC_GEM,                    //镶嵌宝石
        STRONG,                        //强化背包
        SYNTHESIS,                      //合成
        TRAP_STRONG,                   //放入无背包，强化道具区域
        TRAP_LIST,                      //只是放在背包中，不放在强化区域，位置见xml
        MELTING_GEM,                 //熔炼宝石
        TRAP_TIP                //陷阱说明
    };

    /// <summary>
    /// 游戏中攻击范围
    /// </summary>
    public enum ATTACK_RANGE_TYPE
    {
        All,
        Far,
        Middle,
        Near,
    }

    public enum BATTLE_TYPE
    {
        HeroAll,//显示主角
        Damage,//玩家
        Defence,//守护者
        Auxiliary//辅助角色
    };

    public enum LobbyPanelMenu
    {
        /// <summary>
        /// StringWord.GetSocialMenu has no case for NONE, so it returns null for it.
        /// </summary>
        NONE = -1,
        FRIEND = 1,
        BLACK = 2,
        LOBBY = 3,
    };

    public enum BAND_CHAT
    {
        NONE = -1,
        LIMIT = 0,
        ALL = 1
    }
}
