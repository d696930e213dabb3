/*
 * Friends tab content. Opening the FriendList tab or a FLUSH_FRIENDS notification restarts a
 * coroutine that fills contentGrid with one SocialPrefab per friend, reusing existing rows and
 * instantiating more when needed. It also drives the add-friend dialog, which checks the entered
 * nickname against the user's own name and friend list before sending the request. A face-to-face
 * tip runs its own countdown, and the mask tip is opened and closed together with these popups
 * through OPEN_MASK_TIP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALMENO.RPC;
using static GameValueDefine;

public class SocialPanel : TabContent
{

    private SocialTab.SocialType socialType;

    public SocialPrefab socialPrefab;
    public GameObject addFriendBtn;
    public UIInput input;
    public GameObject sendAddFriend;
    public UILabel f2fTip;
    public SocialPopupMenu popupMenu;
    string oldTxt;
    /// <summary>
    /// Count shown in the face-to-face tip, reset to 8 whenever the tip closes.
    /// </summary>
    private int cd = 8;
    /// <summary>
    /// Handle of the running list fill, kept so a new fill stops the old one first and two
    /// coroutines never write the same rows.
    /// </summary>
    private Coroutine setDataRoutine;

    #region 初始化状态

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    public override void OnTabEnable()
    {

    }

    public override void OnTabDisable()
    {
        F2FTip(false);
    }

    public override void OnInit()
    {
        UIEventListener.Get(addFriendBtn).onClick = OnAddFriendClick;
        UIEventListener.Get(sendAddFriend).onClick = OnSendFriendClick;
    }

    public override void OnBeforeCloseContent()
    {

    }
    public override void OnCloseContent()
    {

    }
    public override void OnOpenContent(TabBar tab)
    {
        this.socialType = (SocialTab.SocialType)((int)tab.GetTabData());


        switch (this.socialType)
        {
            case SocialTab.SocialType.FriendList:
                if (setDataRoutine != null) StopCoroutine(setDataRoutine);
                setDataRoutine = StartCoroutine(SetData());
                break;
            default:
                break;
        }

    }
    #endregion

    public void OnAddFriendClick(GameObject obj)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, true);
        sendAddFriend.transform.parent.gameObject.SetActive(true);
    }

    public void OnSendFriendClick(GameObject obj)
    {
        // The input is cleared at once, even when the name is rejected. Names must be 1–7
        // characters after trimming; otherwise nothing happens and the dialog stays open.
        string nick = input.text.Trim();
        input.text = string.Empty;

        if (!string.IsNullOrEmpty(nick) && nick.Length < 8)
        {
            if (nick == UserDataHelper.GetPrivateUserData().nickName)
            {
                PopupTipInfoMsg.SetMsg("CAN_NOT_ADD_SELF", 0f);
                return;
            }

            if (UserDataHelper.GetPrivateUserData().friends.Exists(
                (LobbyUserInfo r)=>
            {
                return r.nickName == nick;
            }))
            {
                PopupTipInfoMsg.SetMsg("FRIEND_EXIST", 0f);
                return;
            }
            PersonAction.SendAddFriendOrBlack(SocialOperation.ADD_FRIEND, nick);

            // The dialog and the mask close only after a request was sent.
            this.sendAddFriend.transform.parent.gameObject.SetActive(false);
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);
        }
    }

    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE,GameEnum.FLUSH_DATA.FLUSH_FRIENDS)]
    private void FlushFriendInfo()
    {
        switch (this.socialType)
        {
            case SocialTab.SocialType.FriendList:
                if (setDataRoutine != null) StopCoroutine(setDataRoutine);
                setDataRoutine = StartCoroutine(SetData());
                break;
            default:
                break;
        }
    }

    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, LobbyEnum.SOCIAL_EVENT.F2F_TIP)]
    private void F2FTip(bool show)
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, show);
        f2fTip.cachedTransform.parent.gameObject.SetActive(show);

        if (show)
        {
            oldTxt = f2fTip.text;
            // CountDown first runs after 0.1 s, then every second, appending the remaining count
            // in red to the saved text.
            InvokeRepeating("CountDown", 0.1f, 1);
        }
        else
        {
            CancelInvoke("CountDown");
            // Restores the label to the text it had when the tip was shown, removing the countdown
            // suffix.
            if (!string.IsNullOrEmpty(oldTxt))
            {
                f2fTip.text = oldTxt;
            }
            cd = 8;
        }
    }

    void CountDown()
    {
        f2fTip.text = oldTxt + "([f00000]" + cd + "[-])";
        // cd is shown, then compared before the decrement. Starting at 8, the label shows 8 down
        // to -1, and the tip closes on the tick that shows -1, ten ticks in all.
        if (cd-- < 0)
        {
            F2FTip(false);
        }
    }
    
    private IEnumerator SetData()
    {
        List<LobbyUserInfo> friendList = UserDataHelper.GetPrivateUserData().friends;
        // Rows already under contentGrid are reused in their sorted order; use counts filled rows,
        // and listCnt is how many exist.
        List<Transform> childs = contentGrid.GetSortPositionTrans();
        int use = 0;
        int listCnt = childs.Count;
        for (int i = 0; i < friendList.Count; i++)
        {
            try
            {
                LobbyUserInfo friendUinfo = friendList[i];
                if ((use + 1) > listCnt)
                {
                    // New rows are created from socialPrefab, placed in the grid and given
                    // popupMenu; reused rows below are passed null instead.
                    var clone = UnityEngine.Object.Instantiate(socialPrefab) as SocialPrefab;
                    clone.transform.parent = contentGrid.transform;
                    clone.transform.localScale = Vector3.one;
                    contentGrid.RepositionCoordinate(clone.transform, false);
                    clone.SetData(friendUinfo, this.popupMenu);
                }
                else
                {
                    SocialPrefab old = childs[use].GetComponent<SocialPrefab>();
                    old.SetData(friendUinfo, null);
                    if (!old.gameObject.activeSelf)
                    {
                        old.gameObject.SetActive(true);
                    }

                }
            }
            catch { }
            // Each friend waits a tiny delay, so the list fills over several frames. An exception
            // for one friend is swallowed, and the loop moves on.
            yield return new WaitForSeconds(0.001f);
            use++;

        }

        // Rows left over from a longer earlier list are hidden rather than destroyed.
        for (int i = use; i < childs.Count; i++)
        {
            childs[i].gameObject.SetActive(false);
        }
    }
}
