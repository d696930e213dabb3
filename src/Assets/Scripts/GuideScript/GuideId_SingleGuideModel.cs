/*
 * Single-step guide that starts only when the user's guideId bitmask has every bit of guideOverId
 * set and not every bit of guideId set.
 */
using UnityEngine;

public class GuideId_SingleGuideModel : SingleGuideModel
{
	public GameEnum.GuideID guideOverId = GameEnum.GuideID.GUIDE_BATTLE_OPERATE;

	public override void OnStart ()
	{
		LobbyUserInfo myLocalInfo = UserDataHelper.GetPrivateUserData();
		if ((myLocalInfo.guideId & (int)guideOverId) == (int)guideOverId && ((int)myLocalInfo.guideId & (int)guideId) != (int)guideId)
		{
			StartGuide ();
		}
	}
}
