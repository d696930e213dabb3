/*
 * Chat channel tab. It reports its chat type as tab data, disables the union tab's collider for
 * users whose unionId is not positive, and sends an enable notification when the all-chat tab
 * closes.
 */
using static Protocol;
using UnityEngine;

public class ChatTab : TabBar
{
	public ChatInfo.ChatType type = ChatInfo.ChatType.ALL;

	public override void OnAwakeTab()
	{
		if (type == ChatInfo.ChatType.UNION)
		{
			collider.enabled = UserDataHelper.GetPrivateUserData().unionId > 0;
		}
	}

	public override void OnCloseTab()
	{
		if (type == ChatInfo.ChatType.ALL)
		{
			WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.ENABLE, null);
		}
	}

	public override object GetTabData()
	{
		return type;
	}
}
