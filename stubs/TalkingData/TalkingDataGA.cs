// Analytics stand-in for the TalkingData game SDK: nothing is sent anywhere; each call is kept in TalkingDataGA.Records and logged.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
    // Every analytics call in order, e.g. "OnEvent TD_LOGIN channel=1"; tests may read it.
    public static readonly List<string> Records = new List<string>();

    public static void OnStart(string appId, string channelId)
    {
        Record("OnStart " + appId + " " + channelId);
    }

    public static void OnEnd()
    {
        Record("OnEnd");
    }

    public static void OnEvent(string eventId, Dictionary<string, object> eventData)
    {
        string text = "OnEvent " + eventId;
        if (eventData != null)
        {
            foreach (KeyValuePair<string, object> pair in eventData)
            {
                text += " " + pair.Key + "=" + pair.Value;
            }
        }
        Record(text);
    }

    internal static void Record(string text)
    {
        lock (Records)
        {
            Records.Add(text);
        }
        Debug.Log("[TalkingData] " + text);
    }
}

public class TDGAAccount
{
    private static TDGAAccount s_Current;

    private TDGAAccount(string accountId)
    {
        AccountId = accountId;
    }

    public string AccountId { get; private set; }

    public static TDGAAccount SetAccount(string accountId)
    {
        s_Current = new TDGAAccount(accountId);
        TalkingDataGA.Record("SetAccount " + accountId);
        return s_Current;
    }

    public static TDGAAccount GetCurAccount()
    {
        return s_Current;
    }

    public void SetLevel(int level)
    {
        TalkingDataGA.Record("SetLevel " + AccountId + " " + level);
    }

    public void SetGameServer(string gameServer)
    {
        TalkingDataGA.Record("SetGameServer " + AccountId + " " + gameServer);
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Record("OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        TalkingDataGA.Record("OnChargeSuccess " + orderId);
    }

    public static void OnReward(double virtualCurrencyAmount, string reason)
    {
        TalkingDataGA.Record("OnReward " + virtualCurrencyAmount + " " + reason);
    }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TalkingDataGA.Record("OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
        TalkingDataGA.Record("OnUse " + item + " " + itemNumber);
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Record("OnBegin " + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Record("OnCompleted " + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataGA.Record("OnFailed " + missionId + " " + cause);
    }
}
