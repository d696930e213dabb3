/*
 * Project-wide delegate types, enums and small interfaces shared by gameplay, input, networking
 * and GUI code. Nothing here holds logic. The delegates fix callback signatures for skill casting,
 * buffs, connection state, player input and game-over reporting. The enums fix the integer codes
 * for life state, object kinds, materials, hint messages, and trap state and placement. Several
 * enums pin explicit values, including negatives, so their numbers are part of their meaning and
 * reordering members changes them.
 */
using System;
using UnityEngine;

// 只添加业务需求的委托
public delegate void closeEvents(int Num);
public delegate void selectLength(int Num);
public delegate void inputMessage(bool inPutSwitch);
public delegate void keyDownMessage(string keyValue);
public delegate void submitTrap(bool result);
public delegate void gameStart(string gameModel);
#region Delegate Buff or Skill
//! Buff触发BuffNcommmand所需的委托， Buff触发的BuffCommand将会时时刷新进度（不受BuffDriveKind所影响）
public delegate void BuffEvent(float t, StaticData.BuffDriveKind driveKind, StaticData.SkillHitAttribute sha);

//! 释放技能中所使用的委托, 同时当委托返回为 true 的时候回退到开始状态.
public delegate bool BreakIt();

//! 当施法时间中产生 CD时钟的时候的 委托
public delegate void CDClockEvent(float t);

//! 当施法时间中改变读条的时间的时候的 委托
public delegate void ChangeIncantTimeEvent(float t);

//! 当施法中断的时候返回队列时间的委托
public delegate void IncantBreakOutEvent(float t);

//! 当施法完成的时候的委托
public delegate void IncantCompleteEvent();

//! 正在施法中的时间变化的委托
public delegate void StartIncantEvent(float t, int target);

//! 做期间的时间变化的时候的委托
public delegate void ChangeDischargeTimeEvent(float t);

//! 当捕捉中断的时候返回队列时间的委托
public delegate void DischargeBreakOutEvent(float t);

//! 当开始做任务的时候返回开始时间的委托
public delegate void StartDischargeEvent(float t);

//! 做任务中所使用的委托.
public delegate void DischargeEvent(float t);

//! 做任务完成的时候的委托
public delegate void DischargeCompleteEvent();

//! 当施用技能结束的时候的委托， 需返回一个当前使用的Skill
public delegate void UseSkillEndEvent(RS_SkillBase skill);
#endregion

public delegate void DataOn(byte[] Data);

//! 关闭连接的委托
public delegate void ConnectStatus(bool isConn);

//! 用户主动提出连接的委托
public delegate void ConnectionOk(string message, bool IsConn);

//! 异常断线的委托
public delegate void ExceptionDisconnection(string message);

//! 根据group号销毁集合的委托
public delegate void DestoryGroupEvent(int groupID);

//! 速度变化的委托
public delegate void SpeedChangedEvent(float wspd, float rspd);

//! booost action
public delegate Result Func<Result>();
/// <summary>
/// These Func declarations sit in the global namespace, so by C# lookup rules an unqualified Func
/// with one or two type arguments resolves to them rather than to System.Func, even where System is
/// imported.
/// </summary>
public delegate Result Func<Arg, Result>(Arg arg);

/// <summary>
/// Callback is declared for zero to three arguments and the argument count picks the declaration,
/// so a four-argument callback needs a new one.
/// </summary>
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public delegate void Execute();
/// <summary>
/// Takes a target object and an argument array and returns the result as object, the shape of a
/// reflective method call.
/// </summary>
public delegate object FastInvokeHandler(object target, object[] paramters);

//! CoverUI
public delegate void OnTimingEnd();

/// <summary>
/// The end-of-match figures arrive as separate arguments, and result is a plain int here rather
/// than a GameOverState.
/// </summary>
public delegate void EventOnGameOver(int result,int exp,int money,float expPer,int levUpExp,string cj);


#region 角色属性
// 角色生命状态
public enum LifeState
{
    LS_GameOver = -1, // 已经游戏结束，死亡和待死亡都不在是正确的状态
    /// <summary>
    /// LS_Init is 0 because it follows the explicit -1, so the rest count on from it: LS_Dead 1,
    /// LS_Live 2, LS_WaitDead 3, LS_Protected 4.
    /// </summary>
    LS_Init,    // 初始化时
    LS_Dead,    // 已死亡
    LS_Live,    // 已出生
    LS_WaitDead,// 已被击中，但播放动画中
    LS_Protected, // 结界保护中
}
#endregion

/// <summary>
/// Implicit values: GOS_Win 0, GOS_Lose 1, GOS_Draw 2.
/// </summary>
public enum GameOverState
{
    GOS_Win,
    GOS_Lose,
	GOS_Draw,
}

public enum CustomColor
{
    Red,
    Yellow,
    Orange,
    Blue,
    Green,
    Pink,
    Purple,
    Black,
    White,
}

//! 玩家输入相关的委托
public delegate void OnDirectionInput(PlayerInPut.DirectionInput input);
public delegate void OnMoveStateInput(PlayerInPut.MoveStateInput input);
public delegate void OnMouseXChange(float mouseX);
public delegate void OnMouseYChange(float mouseY);

//! 键盘鼠标事件委托
public delegate int OnPlayerFireDown();
public delegate void OnPlayerFireUp();
public delegate void OnPlayerRotateDown();
public delegate void OnPlayerChangeShortCut();
public delegate void OnPlayerShortCutDown(int cutnum);
public delegate void OnPlayerShortCutUp(int cutnum);
public delegate void OnPlayerFullScreen();
public delegate void OnPlayerCarrierDown();
public delegate void OnPlayerUseReagent();
public delegate void OnPlayerTelescopeDown();
public delegate void OnPlayerSellDown();

// 背景音乐音量
public delegate void OnBgMusic(float value);

public enum ObjAttributeType
{
    /// <summary>
    /// Terrain takes -1 so that values 0 to 4 cover the object, trap, player, NPC and monster
    /// kinds.
    /// </summary>
    OAT_Terrain     = -1, // 地形
    OAT_Object      = 0,  // 场上的物体 交互中的物体
    OAT_Trap        = 1,  // 陷阱
    OAT_Player      = 2,  // 玩家
    OAT_NPC         = 3,  // NPC
    OAT_Monster     = 4,  // 怪物
}

/// <summary>
/// 对象材质类型
/// </summary>
public enum ObjMaterialType
{
    /// <summary>
    /// Normal is -1, so the counted members start at Stone 0 and end at Water 6.
    /// </summary>
    OMT_Normal = -1, // 普通
    OMT_Stone,       // 石头
    OMT_Wood,        // 木头
    OMT_Soil,        // 泥土
    OMT_Grass,       // 草
    OMT_Sand,        // 沙子
    OMT_Metal,       // 钢铁
    OMT_Water,       // 水
}

public delegate void TriggerEnterEvent(RoleAttributeBase role);


public delegate void OnLoadSpawnMonsterInfo(string spawnKey, MapSpawnMonsterInfo spawnMonsterInfo);

/// <summary>
/// GUI显示的文字类型
/// </summary>
public enum GUIhintType
{
    /// <summary>
    /// Every member carries an explicit number, running 0 to 24 with no gaps, so adding a member in
    /// the middle does not renumber the rest.
    /// </summary>
    G_keyNotLicence = 0,   //没展开
    G_keyDown = 1,         //请开队列出陷阱
    G_keyDownNull = 2,     //点击鼠标取消此操作
    G_keyDownA = 3,        //按鼠标左键展开铺设
    G_keyDownB = 4,        //按鼠标右键取消铺设
    G_keyDownAB = 5,       //按鼠标左右键展开铺设
    G_timeing = 6,         //计时中
    C_keyGuard = 7,        //守护水晶的血量
    C_keyEnergy = 8,       //守护水晶的能量
    Z_key = 9,             //施展技能提示
    Z_keyNull = 10,        //没有技能提示
    Z_keySpace = 11,       //使用空格键跳转
    Skill_notCD = 12,      //技能未冷却
    Skill_notEnergy = 13,  //没有足够的技能能量
    Skill_silent = 14,     //技能被封技能

    Trap_notMoney = 15,    //费用不足
    Trap_notLicence = 16,  //不允许放置

    Q_noSelect = 17,  //SELECT NULL
    Q_trap = 18,  //陷阱
    Q_skill = 19,  //施法目标
    Q_hintTrap = 20,  //落地

    Skill_NoThew = 21, //没有体力
    Skill_IncantFailed = 22, //咏唱失败
    CombatItems_notCD = 23, //物品冷却中

    Skill_Incanting = 24, //技能在咏唱中
}

public interface ILocomotionAnimation
{
    //<! 翻滚
    void Roll(PlayerInPut.DirectionInput dir);
    //<! 跳跃
    void Jump(PlayerInPut.JumpState jState);
    //<! 跑
    void Run(PlayerInPut.DirectionInput dir, float mouseX);
}

/// <summary>
/// Usage order: AddSecond arms the timer, then OverTimer is polled to see whether it has run out.
/// </summary>
public interface TaskTimer
{
    //<! 指定秒后会触发OverTimer
    void AddSecond(int second);
    bool OverTimer();
}

//<! 服务器限定层的奇怪写法...
public interface IObstacleGrid
{
    /// <summary>
    /// The number of obstructed cells comes back through the out parameter alongside the returned
    /// array.
    /// </summary>
    int[] GetObstructedCells(SimpleAI.Grid grid, out int numObstructedCells);
}

/// <summary> 
/// 计算PathFinder时围绕某个点的寻址结点信息
/// </summary>
public struct JL_PointPath_Adjacent
{
 	public JL_PointPath_Point m_Point;
	public float m_Distance;
}

static public class SightPointer
{
    /// <summary>
    /// A single static slot, so every caller shares one front-sight reference; it holds null until
    /// something assigns it.
    /// </summary>
    static public warGUIFrontSight m_sightpointer;
}

//! 服务端自动创建装备化时陷阱的状态
public enum TrapState
{
    TS_Null = -2,          //无效状态，在陷阱清除时候将陷阱切换到了的状态, 进入此状态表示将删除该陷阱
    TS_Hide = -1,          //不显示状态
    TS_CannotPlan_Grid = 0,//陷阱有效的状态, 包括陷阱可放区域和陷阱不可放区域
    TS_CannotPlan_Pay = 1, //陷阱金钱不足的状态
    TS_CanPlan = 2,        //陷阱可铺设状态
    TS_Planed = 3,         //已铺设的状态
    TS_Sell = 4,           //出售状态
} 

/// <summary> 
/// 陷阱类型
/// </summary>
public enum TrapType
{
    /// <summary>
    /// Values are powers of two, so surfaces can be combined bitwise, e.g. Ground | Wall is 3; with
    /// no [Flags] attribute, ToString of such a combination prints the number.
    /// </summary>
    TT_Ground = 1, //地面
    TT_Wall = 2, //墙壁
    TT_Ceiling = 4 //天花板
} 
