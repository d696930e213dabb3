/*
 * Shows the local user's game money and RMB coin amounts in two labels. The node hides itself on
 * awake, and the RES_STATUS.STATUS delegate toggles its visibility. The FLUSH_RESOURCE delegate
 * pushes new amounts, while enabling reads both amounts directly from the private user data.
 */
using System;
using UnityEngine;
public class PersonResource : AbsNode
{

	public UILabel gameMoney;
	public UILabel rmb;


    public enum RES_STATUS
    {
        STATUS
    }

    public override System.Enum GetTargetMark()
    {
        return null;
    }

    public override void OnAwake()
    {
        SetResourceStatus(false);
    }

    public override void OnEnableIt()
    {
        LobbyUserInfo pUser = UserDataHelper.GetPrivateUserData();
        UpdateResource(pUser.GetMoney(GameValueDefine.GAME_COIN_TYPE.MONEY), pUser.GetMoney(GameValueDefine.GAME_COIN_TYPE.COIN_RMB));
    }

    public override void OnDisableIt()
    {
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, RES_STATUS.STATUS)]
    void SetResourceStatus(bool status)
    {
        gameObject.SetActive(status);
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.FLUSH_DATA.FLUSH_RESOURCE)]
	void UpdateResource(int money, int mRmb)
	{
		gameMoney.text = money.ToString();
        rmb.text = mRmb.ToString();
	}
}
