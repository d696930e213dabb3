/*
 * Completes one second after it starts. It marks the private user data for a direct exit, sends
 * the room exit, then runs the base completion.
 */
using UnityEngine;
using JALMENO.RPC;

public class GuideStepPVEOverTrigger : GuideStepTrigger
{
    public override void StartTrigger(GuideModel model = null)
    {
        base.StartTrigger(model);

        Invoke("OnGuideStepOk", 1);

    }

    public override void OnGuideStepOk()
    {
        UserDataHelper.GetPrivateUserData().directExitRoomAndLobby = true;
        RoomAction.SendExitRoom();//发送弱退，退出至游戏大厅，在那将直接弹出战斗结算结果，因为上面设置了directExitRoomAndLobby=true,所以游戏大厅退出战斗房间返回播放器大厅时不再生成师徒抽奖界面（该界面在目前新手引导中是没有发送的），以免阻挡引导操作
        base.OnGuideStepOk();
    }
}
