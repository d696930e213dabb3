/*
 * Tab button that passes its GiftType to the tab system as its data; the enum lists the kinds of
 * gift tabs.
 */
using UnityEngine;

public class GiftTab : TabBar
{
    public GiftType type;

    public enum GiftType
    {
        Sign,
        Online,
        FirtPay,
        Cdkey,
        MonthPay,
        PvpWinCnt,
        PvpTotalWinCnt,
    }

    public override void OnAwakeTab()
    {
    }
    public override void OnCloseTab()
    {
    }

    public override object GetTabData()
    {
        return type;
    }

}
