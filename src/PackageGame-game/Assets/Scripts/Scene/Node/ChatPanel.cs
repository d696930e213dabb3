/*
 * Chat window for the single channel held in type. On enable, it sets which inputs accept clicks,
 * clears the content grid and rebuilds it from ChatInfoHelper's history over several frames.
 * OnSubmit checks the chat ban, filters the text, throttles sends, records the message locally and
 * sends it through ChatAction unless it is a GM command. SetChat lays a message out as a named
 * first row plus headless continuation rows and trims the grid past 50 rows. FlushSystemMsg pushes
 * a system line through the same notification without storing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameProtocol.PeakArena;
using GameProtocol;
using JALMENO.RPC;
using System;

public class ChatPanel : UWindowNode
{
    public UIGrid contentGrid;
    public ChatContent prefab;
    public UIInput inputName;
    public UIInput inputTxt;
    public GameObject send;

    public bool cmdMode;

    float delayTime;
    
    string inputToAll;
    string inputToPrivate;
    private ChatInfo.ChatType type = ChatInfo.ChatType.ALL;
    public override void OnAwake()
    {
        UIEventListener.Get(send).onClick = OnSendClick;
        // Starting the timer at awake means a send within 1.5 seconds of awake is refused by the
        // throttle.
        delayTime = Time.realtimeSinceStartup;
        // The name field's initial text is kept as the value shown outside private chat.
        inputToAll = inputName.text;
    }

    public override void OnEnableIt()
    {
        // The system channel is read-only; on other channels, the name field accepts input only in
        // private chat.
        if(type != ChatInfo.ChatType.SYSTEM)
        {
            inputName.collider.enabled = (type == ChatInfo.ChatType.PRIVATE);
            inputTxt.collider.enabled = true;
        }
        else
        {
            inputName.collider.enabled=false;
            inputTxt.collider.enabled = false;
        }

        if (inputName.collider.enabled)
        {
            inputName.text = string.IsNullOrEmpty(inputToPrivate) ? inputToAll : inputToPrivate;
        }
        else
        {
            inputName.text = inputToAll;
        }

        // In private chat with no remembered recipient, the name field shows a grey hint from
        // GameTip instead.
        if (type == ChatInfo.ChatType.PRIVATE && string.IsNullOrEmpty(inputToPrivate))
        {
            inputName.label.color = Color.gray;
            inputName.text = GameTip.GetTip("CHAT_TO_FRIEND_TIP");
        }

        inputTxt.text = string.Empty;
        // The grid is emptied before FlushChat rebuilds it, so history rows are not duplicated on
        // each enable.
        ContentListHelper.ClearAll(contentGrid, true);
        StartCoroutine(FlushChat());
    }

    public override void OnDisableIt()
    {
    }

    public override void OnDestroyIt()
    {
        ContentListHelper.ClearAll(contentGrid, true);
    }
    
    
    public void OnSendClick(GameObject obj)
    {
        OnSubmit(inputTxt.text);
    }

    public IEnumerator FlushChat()
    {
        // Adds one row per stored message with a short wait between rows and refreshes the scroll
        // once at the end; an exception stops the rebuild early.
        List<ChatInfo> chats = ChatInfoHelper.GetChatData(type);

        if (chats != null)
        {
            for (int i = 0; i < chats.Count; i++)
            {
                try
                {
                    SetChat(chats[i], false);
                }
                catch { break; }
                yield return new WaitForSeconds(0.0001f);
            }
            contentGrid.UpdateScroll(true);
        }
    }

    public void OnSubmit(string txt)
    {
        // A full ban blocks every channel; a bandChat value of 0 blocks every channel except
        // private.
        if (UserDataHelper.GetPrivateUserData().bandChat == GameValueDefine.BAND_CHAT.ALL)
        {
            SetFlushTip("CHAT_BAND_ALL");
            return;
        }

        if (type != ChatInfo.ChatType.PRIVATE && UserDataHelper.GetPrivateUserData().bandChat == 0)
        {
            SetFlushTip("CHAT_BAND_LIMIT");
            return;
        }

        // Whitespace-only text is ignored and does not reset the throttle.
        if (txt.Trim().Length != 0)
        {
            goodwords.goodwords.instance.filter(ref txt);

            // Every non-empty attempt, refused or not, resets delayTime, so sends must be at least
            // 1.5 seconds apart: after a send at 10.0 s, an attempt at 11.0 s is refused and the
            // next one is allowed from 12.5 s.
            if (delayTime + 1.5f > Time.realtimeSinceStartup)
            {
                SetFlushTip("CHAT_FLUSH_SCREEN");
            }
            else
            {
                // GM commands are neither shown nor sent, but the input is still cleared.
                if (!GM.IsGMCommond(txt))
                {
                    string myNickName = UserDataHelper.GetPrivateUserData().nickName;

                    // In private chat the row shows the recipient's name, elsewhere the "CHAT_MY"
                    // tip; the message is stored in history before it is displayed.
                    SetChat(ChatInfoHelper.AddChatData(type, myNickName, 
                        type == ChatInfo.ChatType.PRIVATE ? inputName.text : GameTip.GetTip("CHAT_MY"), txt, true), true);

                    // ChatAction receives the recipient name for private messages and the sender's
                    // own nickname otherwise.
                    ChatAction.SendChat(type, type == ChatInfo.ChatType.PRIVATE ? inputName.text : myNickName, txt);
                }
                inputTxt.text = string.Empty;
            }
            delayTime = Time.realtimeSinceStartup;
        }
    }

    public void SetFlushTip(string msg)
    {
        ChatContent clone = Instantiate(prefab) as ChatContent;
        clone.transform.parent = contentGrid.transform;
        clone.transform.localScale = Vector3.one;
        clone.SetHiddenHead();
        clone.chatContent.color = Color.red;
        // The parity of the child count, which already includes the new row, picks the alternating
        // style.
        clone.SetChat(GameTip.GetTip(msg), contentGrid.transform.childCount % 2 == 0, null);
        contentGrid.RepositionCoordinate(clone.transform, false);
        contentGrid.UpdateScroll(true);
    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_CHAT_INFO)]
    private void SetChat(ChatInfo chatInfo, bool isUpdate)
    {
        ChatContent clone = Instantiate(prefab) as ChatContent;
        clone.transform.parent = contentGrid.transform;
        clone.transform.localScale = Vector3.one;

        contentGrid.RepositionCoordinate(clone.transform, false);

        // Parity is taken after the row is added, and continuation rows reuse it, so every row of
        // one message shares one style.
        bool isEven = contentGrid.transform.childCount % 2 == 0;
        Vector2 nameTextLength = clone.SetChat(chatInfo.chatPlayerName, chatInfo.type, chatInfo.isMySend, isEven);
        int oldLength = clone.chatContent.lineWidth;
        // The first row's width is reduced by the name width so its text fits beside the name;
        // WrapText receives both the narrowed and the original width, and each piece after the
        // first becomes its own headless row.
        clone.chatContent.lineWidth -= (int)nameTextLength.x;
        string[] contentTxt = clone.chatContent.font.WrapText(clone.chatContent, chatInfo.chatContent, clone.chatContent.lineWidth, oldLength);

        clone.SetChat(nameTextLength, contentTxt[0], isEven, chatInfo);

        for (int i = 1; i < contentTxt.Length; i++)
        {
            clone = Instantiate(prefab) as ChatContent;
            clone.transform.parent = contentGrid.transform;
            clone.transform.localScale = Vector3.one;
            contentGrid.RepositionCoordinate(clone.transform, false);
            clone.SetHiddenHead();
            clone.SetChat(contentTxt[i], isEven, chatInfo);
        }

        // Past 50 rows, the oldest row by grid position is destroyed and the remaining rows are
        // repositioned by index so no gap remains; one row is removed per call.
        if (contentGrid.transform.childCount > 50)
        {
            List<Transform> childs = contentGrid.GetSortPositionTrans();
            NGUITools.Destroy(childs[0].gameObject);
            childs.RemoveAt(0);

            //整理继续坐标
            for (int i = 0; i < childs.Count; i++)
            {
                contentGrid.RepositionCoordinate(childs[i], i, false);
            }
        }

        // History rebuilds pass false and FlushChat refreshes the scroll once at the end, instead
        // of once per row.
        if (isUpdate)
        {
            contentGrid.UpdateScroll(true);
        }
    }

     /// <summary>
     /// Fills the recipient field whenever the FLUSH_CHAT_NAME notification arrives; registration
     /// happens at awake, so it works even while the panel is disabled.
     /// </summary>
     [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_CHAT_NAME)]
    private void SetChatName(string name)
    {
        inputName.text = name;
    }


    public static void FlushSystemMsg(string msg)
     {
         // The system message is not added to ChatInfoHelper history, so it is gone after the
         // panel rebuilds from history.
         WindowHelper.SendNotifyEvent(GameEnum.FLUSH_DATA.FLUSH_CHAT_INFO, null, ChatInfoHelper.NewChatData(ChatInfo.ChatType.SYSTEM, string.Empty, string.Empty, msg, false), true);
     }
}
