/*
 * Keeps chat history per channel in one static instance. AddChatData creates a ChatInfo, appends
 * it to the channel's list, creating that list on first use, and trims it. GetChatData returns
 * that live list, and NewChatData builds a ChatInfo without storing it.
 */
using System.Collections.Generic;

public class ChatInfoHelper
{
    static ChatInfoHelper inst = new ChatInfoHelper();
    IDictionary<ChatInfo.ChatType, List<ChatInfo>> chatData = new Dictionary<ChatInfo.ChatType, List<ChatInfo>>();

    public static ChatInfo AddChatData(ChatInfo.ChatType chatType, string myNickName, string name, string content, bool isMySend)
    {
        List<ChatInfo> chats = null;
        inst.chatData.TryGetValue(chatType, out chats);
        if (chats == null)
        {
            chats = new List<ChatInfo>();
            inst.chatData.Add(chatType, chats);
        }

        ChatInfo ret = new ChatInfo()
        {
            myNickName = myNickName,
            chatPlayerName = name, chatContent = content, 
            isMySend = isMySend, type = chatType
        };
        chats.Add(ret);
        // Only the newest 50 messages per channel are kept; adding the 51st drops the oldest.
        if (chats.Count > 50)
        {
            chats.RemoveAt(0);
        }
        return ret;
    }

    public static List<ChatInfo> GetChatData(ChatInfo.ChatType type)
    {
        // Returns the stored list itself, not a copy, or null for a channel with no messages yet.
        return inst.chatData.ContainsKey(type) ? inst.chatData[type] : null;
    }

    public static ChatInfo NewChatData(ChatInfo.ChatType chatType, string myNickName, string name, string content, bool isMySend)
    {
        return new ChatInfo() { myNickName = myNickName, chatPlayerName = name, chatContent = content, isMySend = isMySend, type = chatType };
    }
}
