/*
 * A SingleGuideModel that carries propIds and replaces the base start check with its own OnStart.
 */
using UnityEngine;
using Lobby;

public class Prop_SingleGuideModel : SingleGuideModel {

    public int[] propIds;
    public override void OnStart()
    {
        var uInfo = UserDataHelper.GetPrivateUserData();
        if ((uInfo.guideId & (int)guideId) == (int)guideId)
        {
            return;
        }
    }
}
