/*
 * Gathers UI text as constants and lookup tables. Upper-case key constants mostly hold their own
 * name as the value, while others are Chinese text, some with markers for inserted values (%s, %c,
 * %u, %r, %n, or +a, +b, +c, +d, +k, +n) and NGUI hex colour tags such as [ff0000] ... [ffffff].
 * Arrays give labels by position, one dictionary maps gem filter text to GEM_COLOR, and
 * GetSocialMenu and GetPacketMenu map a GameValueDefine enum to a private menu array or to null.
 * The arrays and the dictionary are static fields without readonly, so any change made through
 * them is seen by every reader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 系统广播通知信息
/// </summary>
public class StringWord
{
    /// <summary>
    /// Key constants like this one hold their own name as text, e.g. NO_SUPPORT holds the string
    /// NO_SUPPORT; the constants with Chinese values are readable text themselves.
    /// </summary>
    public const string NO_SUPPORT = "NO_SUPPORT";
    public const string CHECK_VERSION_ERROR = "CHECK_VERSION_ERROR";

    public const string SERVERLIST_FORMAT_ERROR = "SERVERLIST_FORMAT_ERROR";

    public const string CONN_MAINLOGIN_FAILED = "CONN_MAINLOGIN_FAILED";

    //token验证失败
    public const string TOKEN_FAILED = "TOKEN_FAILED";
    public const string CONN_LOGIN_FAILED = "CONN_LOGIN_FAILED";
    public const string CONN_HALL_FAILED = "CONN_HALL_FAILED";
    public const string CONN_DISS = "CONN_DISS";
    public const string CONN_LOGIN_SERVER = "CONN_LOGIN_SERVER";
    public const string CONN_HALL_SERVER = "CONN_HALL_SERVER";
    public const string CONN_OK = "CONN_OK";
    
    public const string SERVER_CLOSED = "SERVER_CLOSED";
    public const string GET_USER_DATA = "GET_USER_DATA";
    public const string INIT_DATA_ERROR = "INIT_DATA_ERROR";
    public const string LOGIN_ALREADY = "LOGIN_ALREADY";

    /// 商店系统
    public const string SHOP_DATA_ERR = "SHOP_DATA_ERR";
    public const string SHOP_NO_DATA = "SHOP_NO_DATA";
    public const string SHOP_BUY_OVER = "SHOP_BUY_OVER";
    public const string SHOP_BUY_OVER_MAX = "SHOP_BUY_OVER_MAX";
    public const string SHOP_BUY_NO_TIME = "SHOP_BUY_NO_TIME";
    public const string SHOP_BUY_NO_MONEY = "SHOP_BUY_NO_MONEY";
    /// <summary>
    /// Unlike most keys, its value is not its name: SHOP_SUCC holds BUY_SUCC, and TIP_LEVEL_UP
    /// below holds LEVEL_UP, so search by value when tracing them.
    /// </summary>
    public const string SHOP_SUCC = "BUY_SUCC";

    //versiom
    public const string VERSION = "版本号：";

    //物品背包满
    public const string BACKPACK_FULL = "BACKPACK_FULL";

    //宝典和角色不匹配
    public const string SKILL_BOOK_NO_ROLE = "SKILL_BOOK_NO_ROLE";

    

    //匹配对战
    public const string ROOM_INVOKE_INFO = "邀请发送成功";

    /// <summary>
    /// Marks the inserted name with %c rather than %s, as PACKET_DROP_TIP and PACKET_SELL_TIP do,
    /// so the code that fills it must replace %c.
    /// </summary>
    public const string ROOM_INVOKE_PLAYER_TIP = "%c邀请你加入他的房间\n确定加入吗？";

    public const string ROOM_NAME_END = "ROOM_NAME_END";

    public const string ROOM_INVOKE_MSG_HALL = "大厅玩家";
    public const string ROOM_INVOKE_MSG_FRIEND = "您的好友";

    public const string ROOM_INVOKE_MSG = "邀请信息已发送给%s，请等待他们加入";

    public const string ROOM_INVOKE_USER_MAX = "已达邀请好友数量上限";
    public const string TEAM_INVITE_JOIN = "TEAM_INVITE_JOIN";

    //模糊加载信息
    public const string PROCESS_TIP = "处理中...";

    //加载失败重试选择
    public const string RETRY = "RETRY";

    //滚动设置英雄或者装备
    public const string HERO_TXT = "HERO_TXT";
    public const string EQUIP_TXT = "EQUIP_TXT";

    //退出副本或游戏
    public const string EXIT_BATTLE_WARN = "中途退出游戏将无法获取任何形式的奖励，确认要退出？";
    public const string EXIT_GAME_WARN = "确认退出游戏？";

    //聊天信息 
    public const string CHAT_BAND_ALL = "CHAT_BAND_ALL";
    public const string CHAT_BAND_LIMIT = "CHAT_BAND_LIMIT";
    public const string CHAT_SYSTEM = "CHAT_SYSTEM";

    public const string CHAT_PRIVATE_SEND = "CHAT_PRIVATE_SEND";
    public const string CHAT_PRIVATE_RECV = "CHAT_PRIVATE_RECV";
    public const string CHAT_FLUSH_SCREEN = "CHAT_FLUSH_SCREEN";

    public const string CHAT_MY = "CHAT_MY";


    //系统消息
    public const string CHAT_SYSTEM_GET_EXP = "您获得了经验值%s。";
    /// <summary>
    /// GET_MONEY and GET_PROP hold identical text with one %s, so only the constant name tells them
    /// apart.
    /// </summary>
    public const string CHAT_SYSTEM_GET_MONEY = "您获得了%s。";
    public const string CHAT_SYSTEM_USE_MONEY = "您花费了%s。";
    public const string CHAT_SYSTEM_GET_PROP = "您获得了%s。";

    //等级开启
    public const string LEVEL_OPEN = "当等级达到%s级时开启";

    public const string STAR_LVL = "STAR_LVL";

    public const string NO_MORE = "NO_MORE";

    /// <summary>
    /// Seven entries: the show-all label maps to ALL (1) and the six colour labels to their
    /// GEM_COLOR; any other text throws KeyNotFoundException through the indexer, while TryGetValue
    /// returns false.
    /// </summary>
    public static IDictionary<string, GameValueDefine.GEM_COLOR> GEM_TXT_TO_COLOR = new Dictionary<string, GameValueDefine.GEM_COLOR>()
    {
        { "显示所有", GameValueDefine.GEM_COLOR.ALL},
        { "红宝石", GameValueDefine.GEM_COLOR.RED  },
        { "黄宝石", GameValueDefine.GEM_COLOR.YELLOW  },
        { "蓝宝石", GameValueDefine.GEM_COLOR.BLUE },
        { "橙宝石", GameValueDefine.GEM_COLOR.ORANGE  },
        { "绿宝石", GameValueDefine.GEM_COLOR.GREEN },
        { "紫宝石", GameValueDefine.GEM_COLOR.PURPLE  }
    };
    //按id查找字符串不能超过50个
    public static string[] MAP_PVE_WORD = new string[]
    {
        "简单",
        "中等",
        "梦魇"
    };

    //pvp胜利条件
    public static string[] MAP_PVP_WIN_WORD = new string[]
    {
        "积分达到%s获胜", 
        "%s分钟内得分多获胜",  
        "%s分钟内得分多获胜"
    };

    //英雄分类
    public static string[] HERO_ATTR_TYPE = new string[]
    {
        "全能型", 
        "力量型",  
        "敏捷型", 
        "智力型"
    };

    /// <summary>
    /// Labels at indexes 0 to 17 line up with PROP_CLASS_TYPE WEAPON to SKILL_BOOK; MonthCard (19)
    /// and STRONG_category (100) are past the end and would throw IndexOutOfRangeException if used
    /// as indexes.
    /// </summary>
    public static string[] EQIP_CLASS_TYPE = new string[]
    {
        "武器", 
        "头盔",
        "胸甲",
        "护腿",
        "鞋子",
        "战斗消耗品",        
        "非战斗消耗品",
        "宝石",
        "陷阱",
        "腰带",
        "戒指",
        "高能魔晶",
        "魔晶",
        "农场",
        "钥匙",
        "角色卡牌",
        "宝箱",
        "技能书"
    };

    /// <summary>
    /// Five entries: index 0 is the no-restriction label, and 1 to 4 are character names.
    /// </summary>
    public static string[] CHARACTAR = new string[]
    {
         "无限制",
         "奔雷炮手",
         "能量猎手",
         "魔晶法师",
         "流浪武士"
    };

    //社交菜单信息
    static string[] FRIEND_MENU = new string[]
    {
        "私聊",   
        "复制名称",
        "查看资料",
        "赠送礼物",
        "拜师/收徒",
        "结拜",
        "开启1:1私聊",
        "加入黑名单",
        "-split-", //分割号
        "邀请入黑社会"
    };

    /// <summary>
    /// This and the other menu arrays are private, so outside the class they are reached through
    /// GetSocialMenu and GetPacketMenu.
    /// </summary>
    static string[] BLACK_MENU = new string[]
    {
        "加好友", 
        "复制名称",
        "查看资料"
    };

    static string[] LOBBY_USER_MENU = new string[]
    {
       "加好友",
       "私聊", 
       "复制名称", 
       "查看资料", 
       "加入黑名单" 
    };

    /// <summary>
    /// Equipment gets sell and drop; PACKET_OTHER_MENU puts use and split before those two.
    /// </summary>
    static string[] PACKET_EQUIP_MENU = new string[]
    {
        "出售", 
        "丢弃"
    };

    static string[] PACKET_OTHER_MENU = new string[]
    {
        "使用", 
        "分拆", 
        "出售", 
        "丢弃"
    };


    /// <summary>
    /// Returns the stored array itself, so a caller that edits an entry changes the menu for every
    /// later call; NONE or any value without a case gives null.
    /// </summary>
    public static string[] GetSocialMenu(GameValueDefine.LobbyPanelMenu menu)
    {
        switch (menu)
        {
            case GameValueDefine.LobbyPanelMenu.LOBBY:
                return LOBBY_USER_MENU;
            case GameValueDefine.LobbyPanelMenu.FRIEND:
                return FRIEND_MENU;
            case GameValueDefine.LobbyPanelMenu.BLACK:
                return BLACK_MENU;
        }
        return null;
    }

    /// <summary>
    /// EQUIP gets PACKET_EQUIP_MENU; ARTICLE, STUFF, MISSION and RUNE fall through to
    /// PACKET_OTHER_MENU; NO_PACKET_POS or any other value returns null.
    /// </summary>
    public static string[] GetPacketMenu(GameValueDefine.PROP_GROUP_TYPE menu)
    {
        switch (menu)
        {
            case GameValueDefine.PROP_GROUP_TYPE.EQUIP:
                return PACKET_EQUIP_MENU;
            case GameValueDefine.PROP_GROUP_TYPE.ARTICLE:
            case GameValueDefine.PROP_GROUP_TYPE.STUFF:
            case GameValueDefine.PROP_GROUP_TYPE.MISSION:
            case GameValueDefine.PROP_GROUP_TYPE.RUNE:
                return PACKET_OTHER_MENU;
        }
        return null;
    }

    public const string MONEY_MONEY = "MONEY_MONEY";
    public const string MONEY_COIN_RMB = "MONEY_COIN_RMB";
    public const string PROP_MOJIN = "PROP_MOJIN";
    public const string EXP = "EXP";
    /// <summary>
    /// Holds no marker, so any name it refers to has to be joined to it as plain text.
    /// </summary>
    public const string NOT_ENOUGH = "不足";
    public const string BUY_EQUIP_TIP = "BUY_EQUIP_TIP";
    public const string SHOP_HIGH_MOJIN_NO_MORE = "您拥有的高能魔晶数量不足";
    public const string SHOP_MOJIN_NO_MORE = "您拥有的秘法核心数量不足";

    public const string PROP_CNT = "PROP_CNT";
    //背包
    public const string PACKET_DROP_NO = "不能丢弃";
    public const string PACKET_SELL_NO = "不能出售";
    public const string PACKET_DROP_TIP = "确定要丢弃 %c 吗？";
    public const string PACKET_SELL_TIP = "确定要出售 %c 吗？";

    public const string EQUIP_NO_MATCH_ROLE = "该装备不属于当前角色";
    public const string EQUIP_NOW = "正在生成装备预览中";
    public const string EQUIP_OUT_RING = "请先卸下已有的戒指后再装备";

    public const string EQUIP_LEVEL_LOW_ERR = "您的等级过低，不能装备";

    public const string STRONG_STAR_NO_GEM_TIP = "该等级无需提高成功率的宝石";
    /// <summary>
    /// Two markers, %n and %r; the % right after %r is a literal percent sign, as with %s% in the
    /// egg-chance hints.
    /// </summary>
    public const string STRONG_STAR_TIP = "每个%n提高%r%的成功率";
    public const string STRONG_EQUIP_NOT = "此装备不能强化";

    public const string MOSAIC_NAME = "镶嵌";
    public const string MOSAIC_NEED_EQUIP = "请先放入装备";
    public const string MOSAIC_OUT_GEM = "宝石孔已满，请将已有宝石取下";
    public const string MOSAIC_COLOR_FULL_GEM = "%s插槽已满，请将已有宝石取下";


    /// <summary>
    /// Each team label opens with its NGUI colour tag, red ff0000 or blue 006cd0, before the text.
    /// </summary>
    public const string TEAM_COLOR_RED = "[ff0000]红方";
    public const string TEAM_COLOR_BLUE = "[006cd0]蓝方";

    //合成
    public const string SYNTHESIS_MAX_LVL = "已达最高等级，不能再合成";
    public const string SYNTHESIS_NOT_FULL = "宝石数量不足";
    public const string SYNTHESIS_NAME = "合成";

    //熔炼
    public const string MELTING_NAME = "熔炼";
    public const string MELTING_OUT_GEM = "熔炼宝石已满，请先取下已有的宝石";
    public const string MELTING_NO_OUT_GEM = "熔炼宝石未满，请继续放入宝石";



    //滚动字幕
    public const string PROP_TO_BATTLE = "PROP_TO_BATTLE";
    public const string PROP_TO_BATTLE_FULL = "PROP_TO_BATTLE_FULL";

    public const string HERO_TO_REST = "HERO_TO_REST";
    public const string HERO_TO_BATTLE = "HERO_TO_BATTLE";
    public const string HERO_TO_BATTLE_OVER = "HERO_TO_BATTLE_OVER";

    public const string TIP_LEVEL_UP = "LEVEL_UP";

    //多个字符串
    public const string INVOKE_MSG = "%u邀请您加入房间[%r]一起战斗";

    /// <summary>
    /// Stat keys whose text equals their name; Power, Aglity and Intelligence match
    /// GameValueDefine.GEM_TYPE member names, so Enum.ToString on those members gives the same
    /// strings.
    /// </summary>
    public const string Power = "Power";
    public const string Aglity = "Aglity";
    public const string Endurance = "Endurance";
    public const string Attack = "Attack";
    public const string Drwm = "Drwm";
	public const string SkillDg = "SkillDg";
    public const string MagicDr = "MagicDr";
    public const string CRI = "CRI";
	public const string CriticalDg="CriticalDg";
    public const string HP = "HP";
    public const string MP = "MP";
    public const string TEN = "TEN";
    public const string REN = "REN";
    public const string SPE = "SPE";

    public const string Intelligence = "Intelligence";

   

	public const string HOFRAM_Timeing = "%s后";
	public const string HOFRAM_Tree_Watering = "可浇水";
	public const string HOFRAM_Tree_Fertilize = "可施肥";
	public const string HOFRAM_Tree_Timeing = "可收获";
	public const string HOFRAM_Tree_Disinsection = "可除虫";
	public const string HOFRAM_EggMom_Feeding = "可喂食";
    public const string HOFRAM_EggMom_Incubate = "收蛋";
	public const string HOFRAM_EggMom_Timeing = "点击小鸡收蛋";

	public const string HOFRAM_Hint_UnUser = "现在不是使用该物品的时候";
	public const string HOFRAM_Hint_LazyWeight = "物品数量不足，不能使用";
	/// <summary>
	/// Each egg chance hint takes a number at %s, followed by a literal percent sign.
	/// </summary>
	public const string HOFRAM_Hint_EggValue1 = "产出草鸡蛋的几率%s%";
	public const string HOFRAM_Hint_EggValue2 = "产出双黄蛋的几率%s%";
	public const string HOFRAM_Hint_EggValue3 = "产出金鸡蛋的几率%s%";


		
		public const string Hint_Start_GPM_Occupy="战斗目标：占领资源点，保持比分领先";
		public const string Hint_Start_GPM_Push="战斗目标：";
		public const string Hint_Start_GPM_Slaughter="战斗目标：尽可能多的击杀敌人，获得胜利";
		public const string Hint_Start_GPM_Annihilate="战斗目标：全灭敌方，保持比分领先";	
			
		public const string Hint_Resource_Points="您已进入%s资源点";
		public const string Hint_Resource_EnemyPoints = "该资源点属于敌方，将对您产生不利影响";
		public const string Hint_Resource_LeavePoints="您已经离开资源点";
		public const string Hint_Resource_HavePoints="资源点已被%s队占领";
		/// <summary>
		/// The key letter is wrapped in [ff0000] ... [ffffff], turning red and then back to white
		/// for the rest of the line; the Q and Z hints below use the same pattern.
		/// </summary>
		public const string Hint_KeyG_StartAB="按下“[ff0000]G[ffffff]”键开始战斗！";
		public const string Hint_KeyG_Start="按下“[ff0000]G[ffffff]”键开始战斗！";
		public const string Hint_KeyG_Me="你已经准备好，敌人将在“%s”秒内来袭！";
		/// <summary>
		/// One %s marker inside full-width quotes for the seconds left, plus the same red G tag.
		/// </summary>
		public const string Hint_KeyG_Other="你的队友已准备好，你还有“%s”秒准备时间，按“[ff0000]G[ffffff]”开始战斗！";
		public const string Hint_KeyQ_Null="您没有选择陷阱";
		public const string Hint_KeyQ_Skill="“[ff0000]Q[ffffff]”切换到技能界面";
		public const string Hint_KeyQ_Trap="“[ff0000]Q[ffffff]”切换到陷阱界面";
		public const string Hint_KeyZ_User="“[ff0000]Z[ffffff]”键使用施法材料";
		public const string Hint_KeyZ_UnUser="“[ff0000]Z[ffffff]”键取消使用施法材料";
		public const string Hint_KeyZ_Null="施法材料不足";
		public const string Hint_KeyC_Energy="生命值、法力值全满情况下才可以选择职业";
		public const string Hint_keyC_Guard= "必须回到守护者身边才可以选择职业";
		public const string Hint_Trap_notMoney="战斗晶值不足，无法放置陷阱";
		public const string Hint_Trap_notLicence="该位置不能摆放";
		public const string Hint_Skill_notCD= "该技能CD中，请稍等";
		public const string Hint_Skill_IncantFailed="技能引导失败";
		public const string Hint_Skill_Incanting="技能正在引导中，或释放中，请稍后再试";
		public const string Hint_Skill_notEnergy="法力值不足，使用技能失败";
		public const string Hint_Skill_silent="沉默状态无法释放技能";
		public const string Hint_Gameover="即将进入结算，请尽快拾取战利品";
		public const string Hint_Gameover_TimeIng="请选择你要进行的操作,%s秒后自动退出到房间";
		public const string Hint_Gameover_Other="您的队友选择了退出房间，您有%s秒的时间重新选择你要进行的操作";
		public const string Hint_Gameover_Next="您的队友选择了进入下一关，请尽快做出您的选择";
		public const string Hint_Gameover_OverAgain="您的队友选择了进入下一关，请尽快做出您的选择";
		public const string Hint_Resurrection="角色已死亡，等待重生";
		/// <summary>
		/// Has no marker and opens with a white tag, so a countdown has to be placed before it as
		/// plain text.
		/// </summary>
		public const string Hint_TeamRevival="[ffffff]秒后全体复活开始下一盘游戏";
		public const string Hint_TeamWin="%s积一分";
		/// <summary>
		/// The [ffffff] after %s switches back to white, so a coloured value put at %s does not
		/// tint the rest.
		/// </summary>
		public const string Hint_TeamLose="%s[ffffff]已全灭";
		public const string Hint_Skill_NoThew="您的体力不足，不能攻击";
		public const string Hint_CombatItems_NoCD="战斗道具cd中，请稍后再使用";
		/// <summary>
		/// Bare colour tags: red, a blue 0078ff that differs from TEAM_COLOR_BLUE's 006cd0, and
		/// white, which the hint strings use to end a coloured run.
		/// </summary>
		public const string COLOR_RED="[ff0000]";
		public const string COLOR_BLUE="[0078ff]";
		public const string COLOR_WHITE="[ffffff]";		
		/// <summary>
		/// Uses +d and +n as markers instead of %s: +d shows in red, then white resumes for the X
		/// and +n.
		/// </summary>
		public const string DROP_INFOS="您获得了[ff0000]+d[ffffff]X+n";
		/// <summary>
		/// Markers +k and +a show in red and +c in blue, each colour closed by [ffffff];
		/// FIGHT_INFOS2 keeps this layout with a different verb.
		/// </summary>
		public const string FIGHT_INFOS1="[ff0000]+k[ffffff][0078ff][+c][ffffff]拿下了[ff0000]+a[ffffff]";
		public const string FIGHT_INFOS2="[ff0000]+k[ffffff][0078ff][+c][ffffff]完成了一次[ff0000]+a[ffffff]";
		public const string CHAT_ALL="全体";
		/// <summary>
		/// +b is the single marker in both the enter and leave lines.
		/// </summary>
		public const string ENTER_ROOM="+b进入房间";
		public const string EXIT_ROOM="+b离开房间";
		
		/// <summary>
		/// Four titles at indexes 0 to 3, from first blood to four kills; a higher index throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static string[] KILL_TITLE=
		{
			"第一滴血",        /// 第一滴血 
			"双杀",			/// 双杀!
			"三杀",			/// 三杀!
			"四杀",			/// 四杀!
		};
		//选择陷阱提示语
		public const string TRAP_SELECT_INFO="请先选择陷阱";
		public const string TRAP_PLAN_INFO="请先放置陷阱";
		//该资源点已被我方完全占领，请抢占其他资源点
		public const string OCCUPY_RESOURCE_POINT="该资源点已被我方完全占领，请抢占其他资源点";

        public const string TIP_NAME = "TIP_NAME";	

    public const string SHOP_HERO_GET_LV = "SHOP_HERO_GET_LV";	
    public const string SHOP_HERO_GETED = "SHOP_HERO_GETED";    

    public const string Dominate = "Dominate";
    public const string SuperMan = "SuperMan";

    /// <summary>
    /// TD_ keys follow the same name-as-value rule.
    /// </summary>
    public const string TD_LOGIN = "TD_LOGIN";
    public const string TD_REG = "TD_REG";
    public const string TD_SELECT_SERVER = "TD_SELECT_SERVER";
    public const string TD_LOGIN_GAME = "TD_LOGIN_GAME";

    public const string TD_GUIDE_NAME = "TD_GUIDE_NAME";
    public const string TD_GUIDE_PLOT = "TD_GUIDE_PLOT";
}
