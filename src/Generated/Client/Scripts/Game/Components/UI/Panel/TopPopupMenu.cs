/*
 * A popup for a ranking row that offers adding the player as a friend or viewing their details,
 * acting on the nickname stored by MenuStatus. The handlers act on press-down only and do nothing
 * while no nickname is set.
 */
using UnityEngine;

public class TopPopupMenu : MonoBehaviour {

    public GameObject friend;
    public GameObject detail;
    public GameObject chat;

    private string nick;

	void Awake () 
    {
        UIEventListener.Get(friend).onPress = OnFriendClick;
        UIEventListener.Get(detail).onPress = OnDetailClick;
        UIEventListener.Get(chat).onPress = OnChatClick;
	}

    void OnDetailClick(GameObject obj, bool press)
    {
        if (press)
        {
            if (!string.IsNullOrEmpty(nick))
            {
                RpcNetwork.RPC("RpcViewDetail", null, nick, true);
            }
        }
    }

    void OnFriendClick(GameObject obj, bool press)
    {
        if (press)
        {
            if (!string.IsNullOrEmpty(nick))
            {
                JALMENO.RPC.PersonAction.SendAddFriendOrBlack(GameValueDefine.SocialOperation.ADD_FRIEND, nick);
            }
        }
    }

    void OnChatClick(GameObject obj, bool press)
    {
    }

    public void MenuStatus(string nick)
    {
        this.nick = nick;
        LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
        // Adding is disabled, with a gray label, when the nickname is already a friend or is the
        // user's own.
        friend.collider.enabled = !userInfo.friends.Exists((LobbyUserInfo r) => { return r.nickName == nick; }) && userInfo.nickName != nick;
        
        friend.GetComponentInChildren<UILabel>().color = friend.collider.enabled ? Color.white : Color.gray;
        
        Vector3 pos = transform.position;
        // The menu takes the mouse's world y position on the UI camera while keeping its own x and
        // z.
        Vector3 mousePosition = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.x = pos.x;
        mousePosition.z = pos.z;
        transform.position = mousePosition;
    }
}
