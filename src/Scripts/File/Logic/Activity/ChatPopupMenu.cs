/*
 * Context menu for a player in chat. Show is called statically: it toggles the menu and, when
 * opening, remembers the nickname and greys out items that do not apply. Pressing add-friend then
 * sends a friend request for the remembered name. The static instance is set in Awake, so Show
 * works only after the menu object has woken.
 */
using UnityEngine;

public class ChatPopupMenu : MonoBehaviour
{
	public GameObject addFriend, viewInfo, invokeTeam, privateChat;
	private string nickName;
	private static ChatPopupMenu popup;

	private void Awake()
	{
		popup = this;
		UIEventListener.Get(addFriend).onPress = OnAddFriendPress;
		UIEventListener.Get(privateChat).onPress = OnPrivateChatPress;
	}

	private void OnAddFriendPress(GameObject obj, bool isPress)
	{
		// Only the press-down event acts, because onPress also fires with false on release.
		if (!isPress) return;
		JALMENO.RPC.PersonAction.SendAddFriendOrBlack(GameValueDefine.SocialOperation.ADD_FRIEND, this.nickName);
	}

	private void OnPrivateChatPress(GameObject obj, bool isPress)
	{
	}

	public static void Show(string nickName, ChatInfo.ChatType type, bool _enable)
	{
		popup.transform.GetChild(0).gameObject.SetActive(_enable);
		if (_enable)
		{
			LobbyUserInfo userInfo = UserDataHelper.GetPrivateUserData();
			popup.nickName = nickName;
			MenuItemStatus(popup.privateChat, type != ChatInfo.ChatType.PRIVATE);
			MenuItemStatus(popup.addFriend, !userInfo.friends.Exists((LobbyUserInfo r) => r.nickName == nickName));
		}
	}

	/// <summary>
	/// A child whose name contains '_' is the greyed look and shows only when the item is off; the
	/// other children show only when it is on. The collider follows show, so a greyed item cannot
	/// be pressed.
	/// </summary>
	private static void MenuItemStatus(GameObject item, bool show)
	{
		Transform tran = item.transform;
		for (int i = 0; i < tran.childCount; i++)
		{
			Transform child = tran.GetChild(i);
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
