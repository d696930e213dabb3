/*
 * A single popup menu for a room seat, kept in a static field when it wakes; RoomPlayerInfo calls
 * Show with the seat's data, which places the menu beside the seat's team and stores pos, cid and
 * nickname for the add-friend and kick handlers.
 */
using GameDefine;
using GameLogic;
using LobbyTxt;
using UC;
using UnityEngine;

public class RoomPopupMenu : MonoBehaviour
{
    public GameObject addFriend;                           //加为好友.
    public GameObject viewInfo;                            //查看资料.
    public GameObject invokeTeam;                          //邀请组队
    public GameObject kicked;                              //踢出房间

    private int pos;
    private string cid;
    private string nickName;

    /// <summary>
    /// Set in Awake, so Show needs an instance to have woken first.
    /// </summary>
    private static RoomPopupMenu popup;

    private void Awake()
    {
        popup = this;

        UIEventListener.Get(addFriend).onPress = this.OnAddFriendPress;

        UIEventListener.Get(kicked).onPress = this.OnKickPress;
    }

    private void OnAddFriendPress(GameObject obj, bool isPress)
    {
        if (!isPress) return;
        JALMENO.RPC.PersonAction.SendAddFriendOrBlack(GameValueDefine.SocialOperation.ADD_FRIEND, nickName);
    }

    private void OnKickPress(GameObject obj, bool isPress)
    {
        if (!isPress) return;
        JALMENO.RPC.RoomAction.SendKickOutRoom(this.pos, this.cid);
    }

    /// <summary>
    /// 显示弹出菜单
    /// </summary>
    public static void Show(string nickName, bool _enable, int pos, string cid, int teamType, float y)
    {
        LobbyUserInfo info = UserDataHelper.GetPrivateUserData();
        // The local player's own seat never opens the menu.
        if (cid == info.UID.ToString())
        {
            return;
        }

        popup.pos = pos;
        popup.cid = cid;
        popup.nickName = nickName;
        // Team 1 seats put the menu at x -140, others at 140, at the seat's height.
        popup.transform.localPosition = new Vector3((teamType == 1 ? -140 : 140), y, popup.transform.localPosition.z);

        popup.transform.GetChild(0).gameObject.SetActive(_enable);

        if (_enable)
        {
            // Kick is only usable when the seat has a UID.
            MenuItemStatus(popup.kicked, !string.IsNullOrEmpty(cid));
        }
    }

    private static void MenuItemStatus(GameObject item, bool show)
    {
        Transform transform = item.transform;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name == "BG")
            {
                continue;
            }

            // Children with an underscore in their name are shown when the item is off, others
            // when it is on; BG is left alone.
            if (child.name.IndexOf('_') != -1)
            {
                child.gameObject.SetActive(!show);
            }
            else
            {
                child.gameObject.SetActive(show);
            }
        }

        item.collider.enabled = show;
    }
}
