/*
 * On Awake, drops the server connection and resets the user data and the static caches of the
 * item, task, room, hall and event helpers.
 */
using UnityEngine;

public class ClearResoures : MonoBehaviour {
    void Awake() {
        LoadLinkModel.Clear();
        CheckConnect.Close();
        UserDataHelper.ReNewUserData();
        AvatorItemHelper.Clear();
        TrapItemHelper.ClearUserTraps();
        PacketItemHelper.Clear();
        TaskInfoHelper.Clear();
        RoomTeamHelper.CleanData(true);
        HallRoomListHelper.Clear();
        GameEvent_new.Clear();
    }
}
