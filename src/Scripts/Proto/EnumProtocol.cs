/*
 * Enumerations shared by protocol and UI code: account types, game event categories, data-refresh
 * and panel-control notifications, and particle effect kinds. AccountType and ParticleSystemType
 * use explicit numbers, so their values carry meaning. The GameEnum enums count from 0 in
 * declaration order, so reordering them changes their values.
 */
using Utilities;
using UnityEngine;

/// <summary>
/// 账号类型
/// </summary>
public enum AccountType
{
    ANONYMOUS = 0, // 匿名
    REGISTERED = 1, // 已注册
    SINA_WEIBO = 2, // 新浪微博
    QQ = 3,  // QQ账号
    QQ_WEIBO = 4, // QQ微博
    ND91 = 5, // 91
    /// <summary>
    /// Numbers 6 to 10 are unused; TYPE1 starts at 11, so each TYPEn equals n + 10.
    /// </summary>
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20,
}

namespace GameEnum
{
    /// <summary>
    /// 游戏事件类型
    /// </summary>
    public enum GameEventActionType
    {
        None,
        Normal,    // 普通事件
        Time,      // 整点时间点事件，字段为TriggerTimes,用 - 分开
        Once,      // 单次到时时间触发
        Sign,      // 活动
        Top,       // 排行主题
    }

    /// <summary>
    /// 通知数据变化
    /// </summary>
    public enum FLUSH_DATA
    {
        /// <summary>
        /// Values count from 0 in order, e.g. FLUSH_PACKET is 6 and FLUSH_LEVUP is 21.
        /// </summary>
        FLUSH_FRIENDS,
        FLUSH_BATTLE_CNT,
        FLUSH_RESOURCE,
        FLUSH_HERO_INFO,
        FLUSH_CHAT_INFO,
        FLUSH_CHAT_NAME,
        FLUSH_PACKET,
        FLUSH_USER_ATTRIBUTE,
        FLUSH_EVENT_INFO,
        FLUSH_EVENT_DATA,
        FLUSH_EVENT_TOPS,
        FLUSH_TEAM_LIST,
        FLUSH_TEAM_INFO,
        DISBAND_TEAM_RET,
        CREATE_TEAM_RET,
        PUBLISH_TEAM_BULLETIN,
        FLUSH_RANK,
        SET_HERO,
        FLUSH_SKILL,
        FLUSH_ACTIVITY,
        FLUSH_TASK,
        FLUSH_LEVUP,
    }

    public enum ACTIVE
    {
        SAVE_PANEL,
        ENABLE,         // 激活不隐藏
        ACTIVE_LOBBY,
        DESTROY,

        BACK_RETURN,
        DEL_3D,

        OPEN_WAIT_TIP,          // 有超时请求，打开等待界面
        OPEN_WAIT_TIP_NO_TIME,  // 没有超时的请求，打开等待界面
        OPEN_MASK_TIP,          // 有超时请求，打开等待界面x
        CLOSE_WAIT_TIP,         // 关闭等待界面
        OPEN_MASK_COLLIDER,     // 打开只有碰撞体的界面
        REVERT_TASK,
        ACTIVE_TASK,
        TAB,

    }
    /// <summary>
    /// EVENT_RESOURCE 事件标志
    /// </summary>
    public enum EVENT_RESOURCE
    {
        FLUSH_MONEY
    }
    public enum EVENT_PACKET
    {
        PACKET_GOODS_DEL,
        PACKET_DRAG,
        PACKET_DRAG_STOP,
        PACKET_SET_RUNE,
    }

    public enum EVENT_TRAP
    {
        STRONG,
        LIST,
    }

    /// <summary>
    /// 装备事件
    /// </summary>
    public enum EVENT_EQUIP
    {
        RELOAD_EQUIP,
    }
}





namespace EffectEnum
{
    public enum ParticleSystemType
    {
        /// <summary>
        /// None is -1 so that 0 is a real effect (NewCard); test for None, not for 0, when checking
        /// for no effect.
        /// </summary>
        None = -1,  //无特效
        NewCard = 0, // 获得新卡掉落
        Award_Exp = 1, // 经验
        Award_Gold = 2, // 金币
        Award_Prop = 3, // 物品
        GetTipPanel = 4, //获得物品提示
        Award_ZJB = 5, // 钻石
        SkillUp = 6, // 技能升级
    }
}
