/*
 * A SingleGuideModel that carries skills and replaces the base start check with its own OnStart.
 */
using UnityEngine;
using Lobby;

public class SkillActive_SingleGuideModel : SingleGuideModel {

    public int[] skills;
    public override void OnStart()
    {
        var uInfo = UserDataHelper.GetPrivateUserData();
        if ((uInfo.guideId & (int)guideId) == (int)guideId)
        {
            return;
        }
    }
}
