/*
 * Static wrappers that forward game analytics to the TalkingDataGA SDK classes: session start and
 * end, account, recharge, virtual currency, items, custom events and missions. Several of them
 * print their arguments to the Unity console first. Tutorial steps and battles share the mission
 * calls and are told apart by a "T:" or "B:" prefix on the mission id.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

public class LogData
{
    public LogData()
    {
    }

    //接入日志：记录游戏接入 TalkingDataGA 时的信息，包括游戏 AppID 、游戏渠道名字、TalkingDataGA SDK版本
    public static void LogStart(string appId, string channelId)
    {
        Debug.Log("+LogStart+++++++++++" + appId + "\t" + channelId);
        TalkingDataGA.OnStart(appId, channelId);
    }

    //关闭日志：记录关闭 TalkingDataGA 时的信息，包括游戏AppId 、游戏渠道名字、TalkingDataGA SDK版本
    public static void LogEnd()
    {
        Debug.Log("+LogEnd+++++++++++");
        TalkingDataGA.OnEnd();
    }

    //设置账户：设置用户的账户 ID 、账户类型、昵称、性别、年龄、所在游戏区服、等级、首次和最后登录游戏时间、注册时间、已付费玩家账户分群信息
    public static void LogAccount(string uname, string serverName, int level)
    {
        // An empty name only updates the level of the current account, if there is one. A
        // non-empty name sets the account and takes the server name from ServerConfig.Instance.
        if (string.IsNullOrEmpty(uname))
        {
            var a = TDGAAccount.GetCurAccount();
            if (a != null)
            {
                a.SetLevel(level);
            }
        }
        else
        {
            var a = TDGAAccount.SetAccount(uname);
            a.SetGameServer(ServerConfig.Instance.serverName);
            a.SetLevel(level);
        }
    }

    //充值请求：记录游戏内充值的请求信息，如订单 ID 、现金支付金额（单位：元）、现金流转模式和路径、游戏币支付金额、游戏币类型名称、支付类型（Android 应用：平台类型；IOS 应用：territory 支付模式，如中国即为 CHN）
    public static void LogChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        // The arguments are printed tab-separated before the request is sent.
        Debug.Log("+LogChargeRequest+++++++++++" + orderId + "\t" + iapId + "\t" + currencyAmount + "\t" + currencyType + "\t" + virtualCurrencyAmount + "\t" + paymentType);
        TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    //充值：记录充值到账情况（用于核对充值到账记录）
    public static void LogChargeSuccess(string orderId)
    {
        Debug.Log("+LogChargeSuccess+++++++++++" + orderId);
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }

    //虚拟币：记录游戏内虚拟替换物品成功与否的游戏币信息，如替换数量、替换原因
    public static void LogVirtualCurrencyReward(double virtualCurrencyAmount, string reason)
    {
        // Sends only the amount and the reason, with no console output.
        TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
    }

    //物品购买：记录玩家内游戏中使用游戏币购买物品次数及花费的游戏币数量、物品名称
    public static void LogPurchase(string item, int itemCount, double priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemCount, priceInVirtualCurrency);
    }

    //物品消耗：记录玩家在游戏中使用道具次数及消耗的数量、物品名称
    public static void LogItemUse(string item, int itemCount)
    {
        TDGAItem.OnUse(item, itemCount);
    }

    //自定义事件：记录游戏内自定义事件，可通过参数查看各种行为发生次数和每次行为的参数，用于分析玩法或业务模块用户参与程度等
    public static void LogEvent(string eventId, Dictionary<string, object> eventData)
    {
        Debug.Log("+LogEvent+++++++++++" + eventId);
        // Only the event id is printed; eventData goes only to the SDK.
        TalkingDataGA.OnEvent(eventId, eventData);
    }

    //新手引导：记录新手引导参与情况
    public static void LogMissionBegin(string missionId)
    {
        // A missionId of "3" is sent as "T:3"; completion and failure use the same prefix, so the
        // three calls name one mission.
        TDGAMission.OnBegin("T:" + missionId);
    }

    public static void LogMissionCompleted(string missionId)
    {
        TDGAMission.OnCompleted("T:" + missionId);
    }

    public static void LogMissionFailed(string missionId, string reason)
    {
        TDGAMission.OnFailed("T:" + missionId, reason);
    }

    //战斗数据

    //战斗开始：pve pvp 下的不同副本


    public static void LogBattleBegin(string pvpveMode, string fightName, string gameMode, string mapName, string joinType)
    {
        Debug.Log("+LogBattleBegin+++++++++++" + pvpveMode + "\t" + fightName + "\t" + gameMode + "\t" + mapName + "\t" + joinType);
        // ("pve", "f1", "coop", "map2", "invite") gives "B:pve_f1_coop_map2_invite"; the completed
        // and failed calls build the id the same way.
        TDGAMission.OnBegin("B:" + pvpveMode + "_" + fightName + "_" + gameMode + "_" + mapName + "_" + joinType);
    }

    public static void LogBattleCompleted(string pvpveMode, string fightName, string gameMode, string mapName, string joinType)
    {
        Debug.Log("+LogBattleCompleted+++++++++++" + pvpveMode + "\t" + fightName + "\t" + gameMode + "\t" + mapName + "\t" + joinType);
        TDGAMission.OnCompleted("B:" + pvpveMode + "_" + fightName + "_" + gameMode + "_" + mapName + "_" + joinType);
    }

    public static void LogBattleFailed(string pvpveMode, string fightName, string gameMode, string mapName, string joinType, string reason)
    {
        Debug.Log("+LogBattleFailed+++++++++++" + pvpveMode + "\t" + fightName + "\t" + gameMode + "\t" + mapName + "\t" + joinType);
        // The failure reason goes to the SDK but is not printed.
        TDGAMission.OnFailed("B:" + pvpveMode + "_" + fightName + "_" + gameMode + "_" + mapName + "_" + joinType, reason);
    }
}
