/// <summary>
/// Holds one chat message: two player names, the text, whether the local player sent it, and its
/// channel.
/// </summary>
public class ChatInfo
{
    public enum ChatType
    {
        ALL = 1, UNION = 2, 
        PRIVATE = 3, SYSTEM = 4
    }

    public string myNickName { get; set; }
    public string chatPlayerName { get; set; }
    public string chatContent { get; set; }
    public bool isMySend { get; set; }

    public ChatType type { get; set; }
}
