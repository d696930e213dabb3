/*
 * Starts its guide only when the role is at exactly upLv and the guideOverId bit is not set in
 * guideId. StartGuilde, registered for the level-up flush, runs that check again.
 */
using UnityEngine;
using Lobby;

public class Lvl_SingleGuideModel : SingleGuideModel
{
    public int upLv = 5;
    public GameEnum.GuideID guideOverId = GameEnum.GuideID.GUIDE_BATTLE_OPERATE;
    public override void OnStart()
    {
        LobbyUserInfo ui = UserDataHelper.GetPrivateUserData();
        // Example: with upLv 5, the guide starts at level 5, not at level 4 or 6.
        if ((ui.guideId & (int)guideOverId) != (int)guideOverId && ui.roleLevel == upLv)
        {
            StartGuide();
        }
    }

    [DelegateReg(DelegateRegAttribute.InitType.ON_ENABLE, GameEnum.FLUSH_DATA.FLUSH_LEVUP)]
    void StartGuilde()
    {
        var ui = UserDataHelper.GetPrivateUserData();
        if (ui.roleLevel == upLv)
        {
            OnStart();
        }
    }
}
