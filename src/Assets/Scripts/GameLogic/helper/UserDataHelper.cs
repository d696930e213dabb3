/*
 * Caches lobby data for the player and for another player being viewed in one static instance, and
 * forwards room player lookups to RoomTeamHelper's cache.
 */
using UnityEngine;

public class UserDataHelper
{
    private static UserDataHelper inst = new UserDataHelper();
    private LobbyUserInfo user = new LobbyUserInfo();//自己用户数据缓存
    private LobbyUserInfo otherUser = new LobbyUserInfo();//查看他人信息使用数据
    public static LobbyUserInfo GetPrivateUserData()
    {
        return inst.user;
    }

    public static void ReNewUserData()
    {
        // A fresh object replaces the player's data only when hasOnline is set. References handed
        // out earlier keep pointing to the old object.
        if (inst.user.hasOnline)
        {
            inst.user = null;
            inst.user = new LobbyUserInfo();
        }
    }

    public static LobbyUserInfo GetOtherUserData()
    {
        return inst.otherUser;
    }

    public static RoomPlayerData GetRoomPlayerData(int cId)
    {
        return RoomTeamHelper.GetRoomPlayerDataFromCache(cId.ToString());
    }
}
