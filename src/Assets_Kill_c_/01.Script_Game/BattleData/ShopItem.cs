/*
 * Shop entry with prices per currency, purchase limits, and an optional sale window checked
 * against a server clock. The sellStartTime and sellEndTime setters fill the window, serverTime
 * sets the clock and AddSecond moves it on, and OverTimer compares the two. Items with a start
 * time are registered with a timer thread for periodic checks. SetSortOrder and Sort give a
 * slot-then-level display order.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

public class ShopItem : TaskTimer{
    public Dictionary<GameValueDefine.GAME_COIN_TYPE, int> money = new Dictionary<GameValueDefine.GAME_COIN_TYPE, int>();
    public int virtualCurrencyAmount;
    public List<int> limitTimeDays = new List<int>();

    public ShopItem()
    {
        // No sale window until the time strings are assigned.
        this.startTime = this.endTime = null;
    }

    public int shopId { get; set; }
    public int propEffectValue { get; set; } //使用效果(现在只有金钱)
    public int propId { get; set; }
    public string sellMoneyType { get; set; } //类型序列(0,1)可向服务器申请时使用(0是钻石,1是金币.0表示赤金,1金币)
    public string sellPrice { get; set; } //显示时在文字背后加一个表示图片
    public int uiType { get; set; } //0 正常物品, 1 一元物品
    public GameValueDefine.PROP_CLASS_TYPE propClassType { get; set; }
    public int propLvl { get; set; }
    
    public int amount { get; set; } //每人限购个数
    public int amountMax { get; set; } //首次购买赠送个数
    public int amountLimit { get; set; } //总限定个数, -1为不限量

    public int sellStatus { get; set; }
    //销售开始时间
    public string sellStartTime
    {
        get { return _sellStartTime; }
        set
        {
            _sellStartTime = value;
            // An empty string keeps the previous start time, null at first; DateTime.Parse uses
            // the current culture.
            if(value.Length > 0)
                this.startTime = DateTime.Parse(value);
        }
    }
    private string _sellStartTime{get;set;}

    //销售结束时间
    public string sellEndTime
    {
        get { return _sellEndTime; }
        set
        {
            _sellEndTime = value;
            if(value.Length > 0)
                this.endTime = DateTime.Parse(value);
        }
    }
    private string _sellEndTime{get;set;}

    public string serverTime
    {
        get { return _serverTime; }
        set
        {
            _serverTime = value;
            // The server's current time; AddSecond advances it so the sale window can be checked
            // without asking the server again.
            this.sellOverTime = DateTime.Parse(value);
        }
    }
    private string _serverTime{get;set;}

    public DateTime sellOverTime { get; set; }

    private DateTime? startTime{get;set;}
    private DateTime? endTime { get; set; }

    public int sortOrder { get; set; }

    /// <summary>
    /// Tiered fraction of the RMB price, truncated to an int. Example: price 500 gives 10, 20, 50
    /// and 140 for days 0 to 3, and 500 for any other index.
    /// </summary>
    public int GetEquipPrice(int dayIdx){
        int p;
        p = GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB);
        switch(dayIdx){
            case 0:
                return (int)( p * 0.02f );
            case 1:
                return (int)( p * 0.04f );
            case 2:
                return (int)( p * 0.1f );
            case 3:
                return (int)( p * 0.28f );
        }
        return p;
    }

    /// <summary>
    /// Same rates as GetEquipPrice, returned as a factor; 1.0 means full price.
    /// </summary>
    public float GetEqiupPriceRate(int dayIdx){
        switch(dayIdx){
            case 0:
                return 0.02f;
            case 1:
                return 0.04f;
            case 2:
                return 0.1f;
            case 3:
                return 0.28f;
        }
        return 1.0f;
    }

    public int GetMoney(GameValueDefine.GAME_COIN_TYPE coin){
        int amount = 0;
        // Currencies not in the table read as 0.
        money.TryGetValue(coin, out amount);
        return amount;
    }

    public void AddSecond(int second)
    {
        sellOverTime = sellOverTime.AddSeconds(second);
    }

    public bool hasUnlimited()
    {
        return amountLimit == -1;
    }


    public bool OverTimer()
    {
        return isOver();
    }

    /// <summary>
    /// A sale counts as over only once a start time is set and the server clock has passed the end
    /// time.
    /// </summary>
    private bool isOver() {
        if (this.startTime != null) {
            if (this.sellOverTime.Ticks > this.endTime. Value.Ticks)
            {
                return true;
            }
        }
        return false;
    }

    public bool isShow(){
        if (this.startTime != null){
            if(this.startTime.Value.Ticks > this.sellOverTime.Ticks){
                return true;
            }
        }
        return true;
    }

    /// <summary>
    /// Items without a sale window are never registered with the timer thread.
    /// </summary>
    public void AddToTimerTask()
    {
        if (this.startTime != null)
        {
            TimerThread.Instance.AddCheckData(this);
        }
    }

    /// <summary>
    /// Groups items by slot in blocks of 100 with level as the offset. Example: HEAD at level 3
    /// gets 103 and BODY at level 0 gets 200. Class types not listed leave sortOrder unchanged.
    /// </summary>
    public void SetSortOrder() {
        switch (this.propClassType) {
            case GameValueDefine.PROP_CLASS_TYPE.WEAPON:
                this.sortOrder = 1 + this.propLvl;
                break;
            case GameValueDefine.PROP_CLASS_TYPE.HEAD:
                this.sortOrder = 100 + this.propLvl;
                break;
            case GameValueDefine.PROP_CLASS_TYPE.BODY:
                this.sortOrder = 200 + this.propLvl;
                break;
            case GameValueDefine.PROP_CLASS_TYPE.LEG:
                this.sortOrder = 300 + this.propLvl;
                break;
            case GameValueDefine.PROP_CLASS_TYPE.BELT:
                this.sortOrder = 400 + this.propLvl;
                break;
            case GameValueDefine.PROP_CLASS_TYPE.FOOT:
                this.sortOrder = 500 + this.propLvl;
                break;
            case GameValueDefine.PROP_CLASS_TYPE.RING:
                this.sortOrder = 600 + this.propLvl;
                break;
        }
    }

    /// <summary>
    /// Comparison for List.Sort giving ascending sortOrder.
    /// </summary>
    public static int Sort(ShopItem item1, ShopItem item2) {
        return item1.sortOrder.CompareTo(item2.sortOrder);
    }

}
