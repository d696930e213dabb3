/*
 * Fills a player profile card from one comma-separated string delivered by the DETAIL person
 * event. The mask tip stays raised while the card is enabled, and disabling clears the labels and
 * lowers the mask. The back button hands the object to ModelPools.Destroy.
 */
using GameProtocol;
using System;
using UnityEngine;

public class PersonView : UWindowNode
{
    //英雄头像
    public UITexture img;

    //昵称
    public UILabel nick;

    //等级
    public UILabel lvl;

    //团队
    public UILabel team;

    //MVP
    public UILabel mvp;

    //击杀
    public UILabel kill;

    //助攻
    public UILabel assist;

    //死亡
    public UILabel dead;
    //场次
    public UILabel count;

    //胜率
    public UILabel winRate;

    //逃跑率
    public UILabel fleeRate;

    //返回按钮
    public GameObject back;

    public override void OnAwake()
    {
        UIEventListener.Get(back).onClick = OnBackClick;
    }

    public override void OnEnableIt()
    {
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, true);
    }

    public override void OnDisableIt()
    {
        // Blanking the labels keeps the card from showing the previous player's values if it is
        // enabled again before the next View call.
        nick.text = fleeRate.text = winRate.text = count.text = dead.text = assist.text =
            kill.text = mvp.text = team.text = lvl.text = string.Empty;
        WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.OPEN_MASK_TIP, null, false);
    }

    public void OnBackClick(GameObject obj)
    {
        ModelPools.Destroy(gameObject);
    }

    [DelegateReg(DelegateRegAttribute.InitType.AWAKE, GameEnum.PERSON_EVENT.DETAIL)]
    void View(string data)
    {
        // Field order is nick, level, MVP, kills, assists, deaths, matches, win rate, flee rate,
        // head icon id, so at least ten fields are needed. For example, "Ann,12,..." shows "Lv
        // 12".
        var datas = StringUtil.Split(data, ',', true);
        nick.text = datas[0];
        lvl.text = "Lv " + datas[1];
        mvp.text = datas[2];
        kill.text = datas[3];
        assist.text = datas[4];
        dead.text = datas[5];
        count.text = datas[6];
        winRate.text = datas[7];
        fleeRate.text = datas[8];
        img.mainTexture = Resources.Load("GUI/Icon/Summoner/summoner_head_" + datas[9]) as Texture2D;
    }
}
