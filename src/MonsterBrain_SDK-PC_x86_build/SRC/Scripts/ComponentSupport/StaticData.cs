  using UnityEngine;

  /// <summary>
  /// Shared constants and enums. Nested types are reached as StaticData.Name.
  /// </summary>
  public static class StaticData
  {
      /// <summary>
      /// The const is compiled into the code that uses it, so changing it means rebuilding every
      /// assembly that reads it. The two bases are one million apart, so ids below 1000000 stay in
      /// separate ranges: skill 55 gives 1000055, buff 55 gives 2000055.
      /// </summary>
      public const int SkillCDIDBase = 1000000;
      public static    int BuffCDIDBase = 2000000;
      public static    string SERVERLIST_URL       = "http://channel.example/GetServer";
      public static    string EVENT_BULLETIN_URL   = "http://channel.example/GetEventBulletin";
      public static    string talkingDataAppId     = "YOUR_TALKINGDATA_APP_ID";

    public struct BuffDriveKinds
    {
        public BuffDriveKind m_DriveKind;//触发条件
        public int m_HitAttribute;
    }
    //角色皮肤预制对象名索引值
    public enum MonsterPrefabID
    {
        /// <summary>
        /// Values count on from -1: MA_Beggar is 0 and MA_Ningjya is 35. Add new entries only at
        /// the end, or every later value shifts.
        /// </summary>
        MA_Null = -1,//无运动物体
        MA_Beggar,//小怪乞丐
        MA_Armor,//小怪持盾骑士
        MA_Run,//带气流的人物
        MA_Clown,//小丑
        MA_Archer,//小怪弓箭手
        MA_BossHorse,//女王boss
        MA_RedHat,//带火焰的人物
        MA_Archer_Fly,//飞行弓箭手
        MA_Bossbutcher,//屠夫裴德修（boss）
        MA_Ghost,//空中冥界妖精
        MA_ArmorBoss,//厉兹（boss）
        MA_Shield, //盾牌（以此判断领先时间）
        MA_BoneSoldier,//骨战士
        MA_BoneServant,//骨仆
        MA_BoneShooter,//骨弓手
        MA_SkeletonKonoe,//残卫（猛敌金刚）
        MA_SkeletonArchers,//枯原箭弯弓
        MA_WindTutor,//风导师
        MA_WrathTutor,//怒导师
        MA_ChaosTutor,//混沌导师
        MA_Hatred,//恨长老（boss）
        MA_YoungKeelFly,//幼旗鱼
        MA_KeelFly,//成旗鱼
        MA_BossHeart,//裴勒姆（boss）
        MA_GhostShaman,//鬼灵巫师
        MA_FallGhost,//堕灵（boss）
        MA_BossQuiet,//韶离（boss）
        /// <summary>
        /// Playable roles here run from 27 (CannonMan) to 35. In RoleAct the same roles run from 1
        /// to 9, so the two enums differ by 26 and cannot be cast directly into each other.
        /// </summary>
        MA_CannonMan,//伊拉塔
        MA_CrossbowBoy,//莎拉
        MA_FireGirl,//艾莉亚
        MA_KungfuAnima,//昂科尔
        MA_TimerLord,//塞西尔
        MA_MushiGirl,//托娅
        MA_WuyaoKing,//芬罗斯
        MA_SwordMan,//大卫
        MA_Ningjya,//阿兰达提
    }
    //光效预制体名称索引值
    public enum ScenesEffectObjState
    {
        SOS_StandBy = 0,//待机
        SOS_CoolDown,//冷却
    }

    //角色动作索引值（选角界面）
    public enum RoleAct
    {
        /// <summary>
        /// No role is -1 and 0; roles are 1 to 9.
        /// </summary>
        AnyOne = -1,//存在角色
        NoOne = 0,//不存在角色
        CannonMan,//伊拉塔
        CrossbowBoy,//莎拉
        FireGirl,//艾莉亚
        KungfuAnima,//昂科尔
        TimerLord,//塞西尔
        MushiGirl,//托娅
        WuyaoKing,//芬罗斯
        SwordMan,//大卫
        Ningjya,//阿兰达提
        /// <summary>
        /// These aliases share values with other members. ToString on 0 or 1 may give either name,
        /// so compare values, not names.
        /// </summary>
        None = NoOne, DEFAULT = NoOne,
        RoleAct_Man = CannonMan, RoleAct_Boy = CrossbowBoy, RoleAct_Girl = FireGirl, RoleAct_Cat = KungfuAnima, RoleAct_Shooter = TimerLord,
    }

    //陷阱表现类型
    public enum RoleTraps
    {
        RT_Nul = -1,//无
        /// <summary>
        /// Each trap family is pinned at 1, 4, 7, 10 or 13, with levels 2 and 3 after it. So
        /// (value-1)/3 is the family and (value-1)%3 the level: RT_Slow_03 = 6 gives family 1,
        /// level 2. No member is 0.
        /// </summary>
        RT_Sting = 1,//初级扎光效
        RT_Sting_02,//中级扎光效
        RT_Sting_03,//高级扎光效
        RT_Slow = 4,//初级减速光效
        RT_Slow_02,//中级减速光效
        RT_Slow_03,//高级减速光效
        RT_Roadblock = 7,//初级路障光效
        RT_Roadblock_02,//中级路障光效
        RT_Roadblock_03,//高级路障光效
        RT_WallSting = 10,//初级叉子光效
        RT_WallSting_02,//中级叉子光效
        RT_WallSting_03,//高级叉子光效
        RT_TopSaw = 13,//初级锯齿光效
        RT_TopSaw_02,//中级锯齿光效
        RT_TopSaw_03,//高级锯齿光效
    }

    //技能ID
    public enum RoleSkills
    {
        RS_Null = -1,//无技能
        //怪兽技能
        RS_Kyosono = 10000,//蛊雕临溟-吐弹
        RS_OilShell = 10001,//源素之壁-油脂弹
        RS_CobwebShell = 10002,//至高原素-对空蛛网
        RS_AllFlyShell = 10003,//底层原素-天地春雨
        RS_RushAh = 10004,//怪物戴智冲撞
        RS_SugarShell = 10005,//怪物戴智黏糖
        RS_FireArrowBomb = 10006,//怪物戴智火箭冲
        RS_SectorShoot = 10007,//怪物戴智扇形射击
        RS_TrapSting = 10008,//怪物戴智初级扎陷阱
        RS_TrapSlow = 10009,//怪物戴智初级减速陷阱
        RS_TrapWallSting = 10010,//怪物戴智初级叉子陷阱
        RS_ShieldWall = 10011,//三俊杰——盾墙防御
        RS_Cleave = 10012,//三俊杰——顺劈
        RS_Slam = 10013,//三俊杰——撞击
        RS_StrongCleave = 10014,//三俊杰——重顺劈斩
        RS_MortalStrike = 10015,//三俊杰——致死打击
        RS_ArrowsShot = 10016,//三俊杰——多重射击
        RS_StrongArrowsShot = 10017,//三俊杰——狙杀射击
        RS_CorpsePoison = 10018,//三俊杰——巫师之手
        RS_TrapSting2 = 10019,//怪物戴智中级扎陷阱
        RS_TrapSting3 = 10020,//怪物戴智高级扎陷阱

        RS_TrapWallSting2 = 10021,//怪物戴智中级叉子陷阱
        RS_TrapWallSting3 = 10022,//怪物戴智高级叉子陷阱
        RS_TrapTopSting = 10023,//怪物戴智初级锯齿陷阱
        RS_TrapTopSting1 = 10024,//怪物戴智中级锯齿陷阱
        RS_TrapTopSting2 = 10025,//怪物戴智高级锯齿陷阱
        RS_ShockWave = 10026,//三俊杰——震荡波
        RS_BoostJump = 10027,//怪物戴智轻功1（炎阳巫师技能）
        //猎手技能
        RS_ArrowShoot = 20,//箭矢射击（E技能）
        RS_ArtilleryShell = 10,   //轰天巨炮（E技能）
        RS_FireBall = 30,  //火球（E技能）
        RS_CatClaw = 40,        //绞心利爪（E技能）

        RS_MultipleShot = 21,    //多重射击（R技能）
        RS_FreeFast = 24,       //轻身疾步（R技能）
        RS_BlowArrowStrike = 22, //风暴强势（R技能）
        RS_PurifyBody = 25,      //净体术（R技能）
        RS_CrystalArrow = 23,    //晶莹箭矢（R技能）
        RS_EnergyShield = 26,    //业源壁盾（R技能）
        RS_FlashInto = 31,          //闪进轻盈（R技能）———火焰
        RS_LunaBlessing = 37,          //月光祝福（R技能）———火焰
        RS_FireAround = 38,          //环火守护（R技能）———火焰
        RS_FrostRound = 32,         //冰霜领域（R技能）———火焰
        RS_FelArmor = 34,           //恶魔铠甲（R技能）———火焰
        RS_FireWing = 33,           //火焰之息（R技能）———火焰
        RS_WingRound = 35,          //奔风绕行（R技能）———火焰
        RS_BurningRays = 36,        //烈阳曜光（R技能）———火焰
        //术士技能
        RS_AstrictChain = 11,  //牵绊锁链（E技能）
        RS_Tractor = 14,       //控制拖拽（E技能）
        RS_TurnArtillery = 12, //翻转炮舰（E技能）
        RS_FireRain = 15,      //烈焰风暴（E技能）
        RS_SignalBlowUp = 13,  //信号炸弹（E技能）
        RS_BonusDamage = 16,   //加成伤害（E技能）
        RS_CrackDown = 17,     //跃动/威压（E技能）
        RS_EnergyChange = 41,  //凝能转换（R技能）
        RS_ShadowChain = 44,   //暗影祭链（R技能）
        RS_LimitImpact = 42,   //限域冲击（R技能）
        RS_LightPerfusion = 45, //光之灌注（R技能）
        RS_Explosion = 43,      //复爆效果（R技能）
        RS_SoulFighten = 46,    //灵魂燃烧（R技能）
        //战士技能
        RS_TimerClaw = 50,   //时光之爪（E技能）
        RS_TimeRoam = 51,   //漫游时空（E技能）
        RS_LockTime = 52,   //凝固时空（E技能）
        RS_TimeEnchant = 53,//时光附魔（E技能）
        RS_CripplingShot = 54,//残疾射击（E技能）
        RS_PoisonShoot = 55,  //毒射（R技能）
        RS_LethalBarrage = 56,//致死弹幕（R技能）
        //女刺客技能
        RS_Magic = 60,          //魔法之箭（E技能）
        Rs_MagicShield = 61,    //奥术之盾（E技能）
        RS_MagicHurt = 62,      //奥术打击（E技能）
        RS_BeautLife = 63,      //梦幻生命（R技能）       
        //冰尘梳妆
        RS_Frost = 70,//冰焰（E技能）
        RS_Nova = 71,//冰尘（E技能）
        RS_FrostArmor = 72, //冰盾（R技能）
        RS_ChainFrost = 73, //冰缚（R技能）
        //忍术、冥术至高
        RS_Ninjaku = 90,    //原素之笼（E技能）
        RS_Shuriken = 91,    //手里剑
        RS_Chakra = 92, //查克拉
        RS_Ninjutsu = 93, //忍术
        // 巨剑谣
        RS_SwordClaw = 80,  //破界之剑（R技能）------剑士技能、也作巨剑谣的E技能
        RS_GodStregth = 81, //神力之刃（R技能）
        RS_StromBolt = 82,  //刃之猎手（R技能）
        RS_GreatCleave = 83,//破界之焰（R技能）----------炎阳巫师的R技能
        RS_MonsterExplosion = 1000,//快跑怪兽自爆技能
        RS_ShieldExplosion = 1001,//盾牌跟随怪自爆技能
        RS_NormalCut = 1014, //快跑怪兽普攻
        RS_Archer_ArrowShoot = 1013,//【暂时没用（因为已经被替换了，被替换成RS_ArrowShoot（代表的是猎手的： E技能:箭支射击））】有人在编辑工具里填写了1013，所以暂时保留。
        RS_FB_Thump = 1003,         //boss形态一敲击
        RS_FB_WhiteArrows = 1004,   //boss形态一群箭
        RS_FB_CallForHelp = 1005,   //boss形态一召唤
        RS_FB_RunFaster = 1006,     //boss形态一加速
        RS_FB_AngerMore = 1007,     //boss形态一狂暴
        RS_FB_BossShieldToss = 1008,//boss盾掷击
        RS_FB_BossShieldCharge = 1011, //boss绞盾冲锋
        RS_FB_BossRainBoneArrows = 1009, //boss天降骨箭
        RS_FB_BossBonePrison = 1010, //boss砂牢骨笼
        RS_FB_BossWild = 1002,//boss形态一厄运感应
        RS_FB_ShellShield = 1012,     //炮盾迎击     
        RS_FB_BossShield = 1015,//【炮塔】boss形态一的呼叫盾
        RS_FB_RunAway = 1016,//boss【跑怪】离开技能
        RS_FB_MultipleArrows = 1017,   //boss多重箭雨
        RS_FB_MultipleLastArrows = 1018,    //boss最后多重箭雨
        RS_FB_ConductingFire = 1019,    //boss传导点火
        RS_FB_ChaosBolt = 1020, //boss混沌强袭
        RS_FB_StrengthWhiteArrows = 1021,//boss威力群箭
        RS_FB_AcidSpewing = 1022,   //boss腐酸喷吐【法尔赞】
        RS_FB_VenomPool = 1023,     //boss毒液池
        RS_FB_BossAcidSpewing = 1024,//boss腐酸喷吐【陵墙主题》
        RS_FB_AcidBath = 1025,   //boss酸性沐溶
        RS_FB_BossLyeSpewing = 1026,  //boss碱性喷吐
        RS_FB_LyeBath = 1027,  //boss碱性沐溶
        RS_FB_FlameBreath = 1028, //boss火焰吐息
        RS_FB_DeathTwine = 1029,  //boss死亡之缠
        RS_FB_PhagePlagues = 1030, //boss噬魂蜂群
        RS_FB_FallTreatment = 1031,//boss坠毁（治疗光球/进化）
        RS_FB_BloodBoiling = 1032,//boss血液沸腾
        RS_FB_BossNormalCut = 1033, //stage3Boss1
        RS_MonPurifyBody = 1034,
        RS_FBNormalCut = 1035,     //Boss的普通攻击技能
    }

    //各种状态
    public enum SkillState
    {
        /// <summary>
        /// Values count on from 0, so inserting a member moves every member after it.
        /// </summary>
        SS_Passive = 0,//初始被动技
        SS_PassiveDisable,//禁止使用
        SS_PassiveEnable,//允许使用
        SS_Initiative,//初始主动技
        SS_InitiativeAutoDisable,//自动战斗禁止使用
        SS_InitiativeAutoEnable,//自动战斗允许使用
        SS_InitiativePromptly,//小怪主动技能
    }
    public enum TransPart
    {
        Bottom=0,
        Mid ,
        Top ,
        /// <summary>
        /// TP_FEET is another name for Bottom (0).
        /// </summary>
        TP_FEET = Bottom,
    }
    //技能实体类型
    public enum SkillPieceKind
    {
        SPK_Null = 0,//按实体对象处理
        SPK_Line,//直线
        SPK_Parabola,//抛物线
        SPK_Follow,//追踪目标
        /// <summary>
        /// SpawnedByCasters equals SPK_Null (0).
        /// </summary>
        SpawnedByCasters = SPK_Null,
    }
    //触发技能条件
    public enum SkillCondition
    {
        SC_Normal = 0,//直接释放
        SC_HP,//当生命达到指定百分比时
        SC_SkillDone,//当指定技能处于冷却之后
        SC_Distance,//当施法距离发生变化时
        SC_Time,//定时释放技能
    }

    //战胜条件
    public enum WinOrLose
    {
        /// <summary>
        /// 0 is Win, so an unset WinOrLose reads as a win.
        /// </summary>
        Win = 0,
        Lose,
        Draw,
    }
    //驱动Buff条件
    public enum BuffDriveKind
    {
        BDK_Null = 0,
        BDK_Time ,//按时间
        BDK_Attack ,//攻击时
        BDK_BeAttack,//被攻击
        BDK_Move,//移动时
    }
    //后期Buff编号
    public enum BuffIDs
    {
        /// <summary>
        /// Values count on from 0 after BI_Null: Buff_Oil is 0, Buff_Fire is 1. New buffs go at the
        /// end, or every later id shifts.
        /// </summary>
        BI_Null = -1,
        Buff_Oil = 0,//油脂
        Buff_Fire,//火焰
        Buff_FrostRound,//冰霜领域光环效果
        Buff_Cobweb,//蛛网丝缚
        Buff_TurnArtillery,//翻转
        Buff_SugarShell,//减速直到脱离黏糖
        Buff_FireArrowBomb,//威力原爆炎扰（伤害暂无）
        Buff_ShootingStar,//行星震荡
        Buff_AstrictChain,//牵绊锁链(buff)
        Buff_BlowArrowStrike,//暴风强袭(buff)
        Buff_BlowArrowStrikeFinal,//暴风强袭最后减速
        Buff_EnergyChange,//凝能？？(buff)
        Buff_LimitImpact,//限域冲击(buff)
        Buff_SoulFighten,//灵魂战意 (buff)
        Buff_Change2Animal,//变身小动物
        Buff_Protected,//无敌
        Buff_PEV_Injured,//生化自己受伤
        Buff_LightPerfusion,//光之灌注受伤
        Buff_ShockWave,//冲击波
        Buff_FreeFast,//轻身疾步
        Buff_Noise,//噪音
        Buff_FelArmor,//恶魔铠甲
        Buff_ShadowChain,//暗影祭链
        Buff_ShieldWall,//盾墙防御（2014-11-2防御之剑技能）
        Buff_MortalStrike,//三俊杰密技:致死打击（致死打击之后，降低攻防 ）
        Buff_StrongArrowsShot,//三俊杰密技:狙杀射击（射击物体停留6秒， 降低减速）
        Buff_CorpsePoison,//三俊杰密技:巫师之手（中毒攻击一半玩家，使几种角色中毒）
        Buff_ArmorBroken,//小怪破甲减速效果（配合戴智尘尘炸弹）
        Buff_Deceleration_2,//减速范围（戴智）（医生减速效果）
        Buff_TrapSlow,//减速陷阱减速效果（怪兽防御的减速效果 ）
        Buff_CrackDown,//跃动威压技能（buff）（2014-11-06）
        Buff_WingRound,//奔风环绕
        Buff_ChangeAgility,//力量
        Buff_ChangePower,
        Buff_ChangeIntelligence,
        Buff_ChangeEndurance,
        Buff_ChangePowerAgility,//力量+敏捷
        Buff_ChangeDP,//物理防御
        Buff_ChangeMoveSpd,//移动速度
        Buff_ChangeAS,//攻击速度
        Buff_ChangeThewResume,//体力恢复速度
        Buff_ChangeHPResumePer,//生命恢复速度百分比
        Buff_ChangeMPResumePer,//魔法恢复速度百分比
        Buff_ChangeTrapCDTime,//操作陷阱CD时间
        Buff_ChangeHPMPResumePer,//HP MP速度
        Buff_ThewInfinite,//无限体力
        Buff_ChangeCristalEnerge,
        Buff_ShooterSneak,//工匠潜行
        Buff_EnergyShield,//业源壁盾
        Buff_PoisonShoot,//毒射
        Buff_HurtPerSecond,//mon1腐酸喷吐中毒
        Buff_LimitMove,//limit
        Buff_Wild,//狂暴
        Buff_AngerMore,//狂怒
        Buff_RunAway,//持续掉血
        Buff_ChaosBolt,//混沌意志
        Buff_Acid,//酸性沐溶
        Buff_Lye,//碱性沐溶
        Buff_FlameBreath,//火焰吐息持续伤害
        Buff_DeathTwine,//死亡威压减速
        Buff_PhagePlagues,
        Buff_FallTreatment,//boss坠毁-治疗光球
        Buff_BloodBoiling,//血液沸腾技能--持续伤害
        Buff_PowerUp,//大力丸：力气+50%（存在本地，下次进入生效）
        Buff_ScoreRewardFirstKill,//造成一机杀
        Buff_ScoreRewardFirstDead,//死亡后重生
        Buff_ScoreRewardHPMPUp30,//生命30%
        Buff_ScoreRewardHPMPUp100,//生命100%
        Buff_ScoreRewardPowerUpForever4,//基础属性+4
        Buff_ScoreRewardPowerUpForever6,//基础属性+6
        Buff_ScoreRewardPowerUpForever8,//基础属性+8
        Buff_LockTime,//隔代凝固时空buff  2014年11月7日19:49:57
        Buff_FrostArmor,//霜冰盾(冰尘剩余護盾buff)
        Buff_MagicResistance,//奥术抗性（buff）
        Buff_MagicHurt,//奥术打击
        Buff_IncreaseAttackSpeed,//魔法加速
        Buff_AbsorbHurt,//吸收伤害buff
        Buff_Weakness,//虚弱
        Buff_PenetrateArmor,//洞穿护甲
        Buff_DischargeDizziness,//放电眩晕
        Buff_Reflect,//反射
        Buff_HurtUp,//伤害值提升
        Buff_Item_Protect,//械磁  无敌time
        Buff_Item_AddDamage,//械压 攻击力time
        Buff_Item_AddDefence,//械磁防time
        Buff_ChangeHPMPResume,//治愈能量纹章 生命/魔法 恢复时间time
        Buff_Shuriken,
        Buff_ChangeAP,
        Buff_ChangeMPResume,
        Buff_ChangeHPResume,
    }

    //BuffEffect种类
    //无为的话需要放在第一位，因为它是effect类型初值-1.
    public enum BuffEffectKind
    {
        BK_Null = -1,
        BK_AbsorbHurt = 0, //持续吸收仇恨
        BK_Silence,//沉默
        BK_NoMove,//恒定
        BK_ReduceSpeed,//减速
        BK_Powerful,//精气
        BK_BeStrong,//元气
        BK_Swoon,//失神
        BK_Fire,//火焰
        BK_DPPer,//防御减少
        BK_MoveSpeedPer,//移动速度百分比
        BK_HPMPResumePer,//生命恢复百分比
        /// <summary>
        /// These are in units of 1/10000: 500 means 5%, and negative values lower the stat.
        /// </summary>
        BK_ASPer,         //攻速减少万分率
        BK_ThewResumePer,//体力恢复，正负万分率
        BK_Power,//力量 11月9
        BK_Agility,//敏捷
        BK_Intelligence,//智力
        /// <summary>
        /// Intelligence is 15 by position. Endurance and PowerAgility are pinned to 17 and 16, so
        /// their source order is the reverse of their values. A member inserted above Intelligence
        /// would push it onto 16 and collide with PowerAgility.
        /// </summary>
        BK_Endurance = 17,//耐力
        BK_PowerAgility = 16,//力量+敏捷
        BK_Camp = 18,//阵营
    }

    #region 对应Unity的Animator的效果
    //角色点击操作（英雄面板界面）
    public enum ClickHeroCard
    {
        CHC_INIT_ROLE = 0,
        CHC_VIEW_HERO_PANEL,
    }
    //材质操控状态
    public enum MaterialControlState
    {
        MS_Protected = 0,//无敌保护
        MS_Normal,//正常
        MS_NormalSelf,//正常描边
        MS_Stealth,//隐形
        /// <summary>
        /// MS_Null is 4 by position.
        /// </summary>
        MS_Null //无操控
    }
    #endregion

    #region 混沌地牢相关内容
    /// <summary>
    /// Values are pinned, so the modes can be reordered without changing their numbers.
    /// </summary>
    public enum AutomatonMode
    {
        AM_EASY=0,  //简单模式
        AM_NORMAL=1,  //普通
        AM_HARD=2,    //困难   
    }

    public enum RealsePoint
    {
        ShootingPoint=0,//射击点
        LocalZero,//根骨骼
        LocalMid,//腰部位置
        LocalTop//头部位置
    }
    #endregion

    #region 组队相关内容
    /// <summary>
    /// Both enums start at 1, so an unset value (0) matches no member.
    /// </summary>
    public enum PVPRace { red = 1, blue = 2 }
    public enum BattleEntryType { ENTRY_REPLACE = 1 }
    //隐身状态, RoleSneak 的参数
    public static class RoleSneakState { public const int RS_hide = 1; public const int RS_none = 3; }

    public enum TeamPosition
    {
        /// <summary>
        /// Captain is 0x200 (512), leaving room between it and official (1).
        /// </summary>
        TEAM_POST_NORMAL = 0x00,
        TEAM_POST_OFFICIAL = 0x01,
        TEAM_POST_CAPTAIN = 0x200,
    }
    #endregion

    #region 成就相关
    public  enum Achievement
    {
        /// <summary>
        /// The values are hex. 0x09 to 0x13 are unused, and settlement entries run from 0x14 (20)
        /// to 0x27 (39). KILLER/KILLCOUNT, HELPER/HELPCOUNT and SAVER/SAVECOUNT share a label but
        /// are different values.
        /// </summary>
        BASE = 0x00,          //基础设定
        ONESTARCLEAR = 0x01,        //通关成就 一星暴击
        TWOSTARCLEAR = 0x02,        //通关成就 二星暴击
        FULLSTARCLEAR = 0x03,       //通关成就 满星暴击
        CRYSTAL = 0x04,             //通关成就 水晶愈敬
        FULLSTARC500 = 0x05,        // 500
        FULLSTARC300 = 0x06,        // 300
        FULLSTARC100 = 0x07,        // 100
        FIRST_AND_3STAR = 0X08,

        SCORE = 0x14,               //结算 战场功绩
        MVP = 0x15,             //结算 MVP
        KILLER = 0x16,          //结算 索敌者
        KILLCOUNT = 0x17,           //结算 索敌者
        HELPER = 0x18,          //结算 支援者
        HELPCOUNT = 0x19,           //结算 支援者
        SAVER = 0x1a,               //结算 拯救者
        SAVECOUNT = 0x1b,           //结算 拯救者
        LEGEND = 0x1c,          //结算 传奇
        PROMPTLYRELIVE = 0x1d,      //结算 迅猛重生
        OCCUPY1RESPOINT = 0x1e,     //结算 拳根
        OCCUPY2RESPOINT = 0x1f,     //结算 大旗长鲸
        OCCUPY3RESPOINT = 0x20,     //结算 三人成房
        DOUBLEKILL = 0x21,      //结算 二机连杀
        TRIPLEKILL = 0x22,      //结算 三机连杀
        FIRSTKILL = 0x23,       //结算 首次击
        FOURKILL = 0x24,        //结算 四机连杀
        FIVEKILL = 0x25,        //结算 五机连杀
        KILLALL = 0x26,         //结算 完爆
        WIN = 0x27 ,        // 胜利次数
    }
    #endregion

    #region 陷阱

    public enum TrapsPermission//陷阱的使用权限和范围
    {
        /// <summary>
        /// Values count on from 0: Common 0, Sophisticated 1, Epic 2.
        /// </summary>
        TP_Common,//普通等级
        TP_Sophisticated,//高级
        TP_Epic,//史诗
    }
    #endregion

    #region 技能作用目标范围
    //技能作用目标类型（目标类型）
    public enum SkillTargetKind
    {
        STK_Null = 0,//都不支持
        STK_Target,  //目标类型
        STK_Rotation,//方向类型
        STK_Place,//地面类型
    }

    //技能作用对象范围
    public enum SkillHitKind
    {
        /// <summary>
        /// Single bits: Self 1, OtherFriend 2, OtherEnemy 4. The other members are ORs of these: 3
        /// = 1|2, 5 = 1|4, 6 = 2|4. SHK_SelfOrOther and SHK_All are both 7.
        /// </summary>
        SHK_Self = 1,
        SHK_OtherFriend = 2,
        SHK_OtherEnemy = 4,
        SHK_Other = 6,
        SHK_SelfOrOther = 7,
        SHK_SelfOrOtherFriend = 3,
        SHK_SelfOrOtherEnemy = 5,
        SHK_All = 7,
        SHK_Others = SHK_Other,
    }

    //技能伤害属性
    public enum SkillHitAttribute
    {
        /// <summary>
        /// Powers of two, so attributes can be combined as a mask: Fire|Ice is 6. SHA_Physical is
        /// another name for SHA_Common.
        /// </summary>
        SHA_Null = 0,
        SHA_Common = 1,
        SHA_Fire = 2,
        SHA_Ice = 4,
        SHA_Poison = 8,
        SHA_Nature = 16,
        SHA_Physical = SHA_Common,
    }

    #endregion

}
