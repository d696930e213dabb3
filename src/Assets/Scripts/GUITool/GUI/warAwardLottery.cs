/*
 * Runs a card-flip reward screen. StartLottery parses a packed reward string into a queue of
 * pending drops. Each click on an unrevealed box takes the next drop from the front of that queue
 * and paints its icon and count onto that box. The round ends when a ten-tick countdown runs out
 * or when clicking empties the queue, and the countdown path first deals every remaining drop
 * through TurnAll. Both paths go through ReturnLobby, whose isQuit flag lets only the first call
 * wait six seconds and leave for the hall, and _saveCard is the shared record of boxes already
 * revealed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class warAwardLottery : warGUIFloat {

    /// <summary>
    /// 翻牌脚本
    /// </summary>
    public warGUIIcon[] _LotteryBox;
    
    public UILabel Lotterynumber;
	public GameObject _timerParent;
    public UILabel _timer;              //倒计时
    private int _timeNumber;
    private static warAwardLottery inst = null;
    private bool isQuit = false;
    /// <summary>
    /// Boxes that have already received a drop; OnClick ignores a box in this list and
    /// GetAEmptyLotteryBox skips it.
    /// </summary>
    private List<GameObject> _saveCard = new List<GameObject>();
    /// <summary>
    /// Pending drops in deal order, each an array whose first three strings parse as item type,
    /// item id and count; entries are always taken from index 0.
    /// </summary>
    private List<string[]> dropList = new List<string[]>();
    private int _dropId;

    public static warAwardLottery Instance
    {
        get { return inst; }
    }

    void Awake() 
    {
        inst = this;
    }
    /// <summary>
    /// 翻牌游戏初始化
    /// </summary>
    public void InitAwardLottery(int dropId, string infos) 
    {
        // Handlers are assigned with =, so calling this again replaces the click handler rather
        // than stacking a second one.
        foreach (warGUIIcon wgiCell in _LotteryBox)
        {
            var _i = wgiCell.gameObject;
            UIEventListener.Get(_i).onClick = OnClick;
        }
        
        // Drops are queued only when warGUIStarting.Instance exists; otherwise the boxes stay
        // clickable with an empty queue, and the first click goes straight to ReturnLobby.
        if (warGUIStarting.Instance)
        {
            StartLottery(dropId, infos);
        }
        
        //不显示卡片
        ShowLotteryGui(false);
    }
    private void OnClick(GameObject go)
    {
        //显示卡片
        ShowLotteryGui(true);
        // A box gets a drop only if it has not been revealed yet; clicking a revealed box changes
        // nothing here but still reaches the exit check below.
        if (dropList.Count > 0 && !_saveCard.Contains(go))
        {
            string[] str = dropList[0];
            StartInconLottery(int.Parse(str[0]), int.Parse(str[1]), int.Parse(str[2]), go);
            dropList.RemoveAt(0);
            Lotterynumber.text = dropList.Count.ToString();
        }
        // Example: with two drops queued, the second successful click leaves the list empty, so
        // the exit starts and the countdown is cancelled.
        if (dropList.Count == 0)
        {
            StartCoroutine(ReturnLobby());
            CancelInvoke("Countdown");
        }
    }

    public void TurnAll()
    {
        ShowLotteryGui(true);
        // total is captured before the loop because each success shrinks dropList; if boxes run
        // out, each remaining iteration logs a warning and its drop stays queued.
        int total = dropList.Count;
        for (int i = 0; i < total; i++)
        {
            GameObject obj = GetAEmptyLotteryBox();
            if (obj)
            {
                string[] str = dropList[0];
                StartInconLottery(int.Parse(str[0]), int.Parse(str[1]), int.Parse(str[2]), obj);
                dropList.RemoveAt(0);
                Lotterynumber.text = dropList.Count.ToString();
            }
            else
            {
                Debug.LogWarning("not enough warGUIIcons!");
            }
        }
    }

    GameObject GetAEmptyLotteryBox()
    {
        foreach (warGUIIcon wgiCell in _LotteryBox)
        {
            if (!_saveCard.Contains(wgiCell.gameObject))
            {
                return wgiCell.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 战斗胜利，开始10秒计时
    /// </summary>
    public void StartCountdown()
    {
        // Countdown runs at once and then every second, showing 10, 9, … 0 across eleven calls;
        // the call that shows 0 deals the rest and starts the exit.
        _timeNumber = 10; 
        InvokeRepeating("Countdown", 0f, 1f);
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    public void Countdown()
    {
        if (_timer != null && _timer.gameObject != null)
            _timer.text = _timeNumber.ToString(); ;
		if(_timerParent != null)
			_timerParent.animation.Play();
        if (_timeNumber > 0)
        {
            _timeNumber--;
        }
        else
        {
            TurnAll();
            StartCoroutine(ReturnLobby());
            CancelInvoke("Countdown");
        }
    }

    /// <summary>
    /// 6秒后，返回大厅
    /// </summary>
    public IEnumerator ReturnLobby()
    {
        // OnClick and Countdown can both start this coroutine, and this flag makes only the first
        // start lead to the delayed exit.
        if (!isQuit)
        {
            isQuit = true;
            yield return new WaitForSeconds(6f);
            transform.parent.gameObject.SetActive(false);
            SpawnPlayerInGroup.Instance.ExitGameToHall(true, false);
        }
    }

    public DropItem GetItem(int dropId, int index)
    {
        // Returns the entry at position index in the drop's list, or null when index is negative
        // or past its end.
        DropInfo _drop = Drop.GetDropListInfo(dropId);
        for (int i = 0; i < _drop .dropList.Count ; ++i)
        {
            if (i == index)
            {
                return _drop.dropList[i];
            }
        }
        return null;
    }

    public void StartLottery(int dropid, string AllInfor)
    {
        stopRole();
        _dropId = dropid;

        // Example: "1,10,5;3,0,200" splits into {"1","10","5"} and {"3","0","200"}, and the
        // counter shows 2. Entries are appended, so anything left from an earlier call stays
        // queued ahead of them.
        string[] arry = AllInfor.Split(';');
        Lotterynumber.text = arry.Length.ToString();
        for (int i = 0; i < arry.Length; i++)
        {
            string[] array = arry[i].Split(',');
            dropList.Add(array);
        }
    }

    /// <summary>
    /// 减几张牌
    /// </summary>
    public void StartInconLottery(int itemType, int itemId, int dropNum, GameObject obj)
    {
        // The box is recorded as used before its icon is resolved, so it counts as revealed even
        // if the icon lookup or texture assignment fails.
        _saveCard.Add(obj);

        PropItem  _prop = PropItemHelper.GetGamePropItem(itemId);
        string iconName = null;
        // Gold, exp and coin use fixed icons; every other type uses the prop's own icon, and an
        // unknown prop leaves iconName null.
        switch ((Drop.GoodsType)itemType)
        {
            case Drop.GoodsType.GT_Gold:
                iconName = "Prop/Icon_award_money";
                break;
            case Drop.GoodsType.GT_Exp:
                iconName = "Prop/Icon_award_exp";
                break;
            case Drop.GoodsType.GT_Coin:
                iconName = "Prop/Icon_award_RMB";
                break;
            default:
                if (_prop != null)
                    iconName = _prop.iconName;
                else
                    Debug.Log("PropItemHelper.GetGamePropItem(item.itemId[0]) is null!" + itemId+ ":" + (Drop.GoodsType)itemType);
                break;
        }
        // A missing warGUIIcon component or element on the box throws here, and the error is
        // logged with the icon name instead of propagating.
        try
        {
            obj.GetComponent<warGUIIcon>().NumElement.text = "" + dropNum;
            obj.GetComponent<warGUIIcon>().TextureElement.mainTexture = (Resources.Load("GUI/Icon/" + iconName) as Texture2D);
        }
        catch
        {
            Debug.Log("奖品图标没有找到。图标名字是：" + iconName);
        }
    }
    /// <summary>
    /// 显示RPG卡片
    /// </summary>
    public void ShowLotteryGui(bool _switch)
    {
        // true shows each box's face texture and hides its back icon, and false does the reverse;
        // it acts on every box at once, not only the revealed ones.
        foreach (warGUIIcon cell in _LotteryBox)
        {
            if (_switch)
            {
                cell.TextureElement.gameObject.SetActive(true);
                cell.iconElement.gameObject.SetActive(false);
            }
            else
            {
                cell.TextureElement.gameObject.SetActive(false);
                cell.iconElement.gameObject.SetActive(true);
            }
        }
    }
}
