/*
 * Panel for choosing a PVE map and difficulty before creating a single-player room. Difficulty
 * levels 0 to 4 are shown as pages; each page change re-runs PveMapInfo.Init on every map button,
 * and a map that becomes selected calls SetSelectMapData back to fill stars, rewards and hero. On
 * enable, the selection comes from the static cache if the skill panel was opened from here,
 * otherwise from the user's saved PVE selection. Start disables the action buttons and sends a
 * create-room request; the START_ERROR and QUICK_JOIN_ERROR events turn them back on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// hard is the difficulty of the selected map and page is the difficulty being shown; they differ
/// while the user browses other pages.
/// </summary>
public class PveModelInfo : SavePanel
{
    public PveMapInfo[] pveMaps;
    /// <summary>
    /// 关卡星级
    /// </summary>
    public UISprite[] mapStar;
    /// <summary>
    /// 难度标志
    /// </summary>
    public UISprite mapHard;
    /// <summary>
    /// 难度名称
    /// </summary>
    public UILabel hardName;

    /// <summary>
    /// 地图信息
    /// </summary>
    public UILabel mapName;
    /// <summary>
    /// 地图描述
    /// </summary>
    public UILabel mapDesc;

    /// <summary>
    /// 关卡target出现的英雄
    /// </summary>
    public UITexture mapHero;
    /// <summary>
    /// 英雄技能名
    /// </summary>
    public UILabel skillLvl;
    /// <summary>
    /// 奖励的exp
    /// </summary>
    public UILabel exp;
    /// <summary>
    /// 奖励的money
    /// </summary>
    public UILabel money;

    /// <summary>
    /// 奖励的道具
    /// </summary>
    public UITexture[] props;
    public UILabel[] propNum;

    /// <summary>
    /// 上一页
    /// </summary>
    public UISprite pageBefore;
    /// <summary>
    /// 下一页
    /// </summary>
    public UISprite pageNext;

    /// <summary>
    /// 英雄技能按钮
    /// </summary>
    public GameObject skillBtn;
    /// <summary>
    /// 创建游戏按钮
    /// </summary>
    public GameObject startGameBtn;

    /// <summary>
    /// 当前难度
    /// </summary>
    int hard = 0;
    /// <summary>
    /// 当前关卡的id
    /// </summary>
    int mapId = 0;
    /// <summary>
    /// 当前所在的难度页
    /// </summary>
    int page = 0;
    /// <summary>
    /// 被选中的地图id
    /// </summary>
    int selectMapId = 0;
    /// <summary>
    /// 地图类型
    /// </summary>
    GameValueDefine.PVP_PVE type;

    /// <summary>
    /// Each map button is linked to this panel once here, before any refresh in OnEnableIt.
    /// </summary>
    public override void OnAwake()
    {
        hard = mapId = page = selectMapId = 0;
        foreach (var v in pveMaps)
        {
            v.Init(this);
        }

        //道具
        foreach (var v in propNum)
        {
            // Prize slots stay hidden until SetSelectMapData finds a prize entry for the selected
            // difficulty.
            v.cachedTransform.parent.gameObject.SetActive(false);
        }

        UIEventListener.Get(pageBefore.gameObject).onClick = OnPageBefore;
        UIEventListener.Get(pageNext.gameObject).onClick = OnPageNext;
        UIEventListener.Get(skillBtn).onClick = OnSkillBtnClick;
        UIEventListener.Get(startGameBtn).onClick = OnStartClick;
    }

    /// <summary>
    /// 保存static值的原因是，保存当前选择的地图切换到英雄技能界面，然后重新加载这个地图
    /// </summary>
    static int selectMapIdCache = 0;
    /// <summary>
    /// A map id of 0 in selectMapIdCache means nothing is cached; OnSkillBtnClick fills both values
    /// and OnEnableIt consumes them.
    /// </summary>
    static int selectHardCache = 0;

    public override void OnEnableIt()
    {
        LobbyUserInfo uInfo = UserDataHelper.GetPrivateUserData();

        if (selectMapIdCache == 0)
        {
            //默认上次保存的地图
            string[] pveMap = uInfo.selectMap[GameValueDefine.PVP_PVE.PVE];
            // The saved PVE selection holds the map id at index 0 and the difficulty at index 1.
            // For example, {"5","2"} selects map 5 and opens page 2.
            selectMapId = int.Parse(pveMap[0]);
            hard = page = int.Parse(pveMap[1]);
        }
        else
        {
            selectMapId = selectMapIdCache;
            hard = page = selectHardCache;
            // The cache is cleared so that later enables fall back to the saved selection.
            selectMapIdCache = selectHardCache = 0;
        }

        foreach (var v in pveMaps)
        {
            // switchPage is false here, so the selected map on this page always gets highlighted
            // and pushes its data.
            v.Init(hard, selectMapId, uInfo, false, hard);
        }

        // The maps were refreshed just above, so PageStatus runs without init and only updates the
        // difficulty label and page buttons.
        PageStatus();
    }

    public override void OnDisableIt()
    {
    }

    public override void ResumeNotify()
    {
    }

    public override Enum GetTargetMark()
    {
        return null;
    }

    /// <summary>
    /// 上一页
    /// </summary>
    /// <param name="obj"></param>
    public void OnPageBefore(GameObject obj)
    {
        // No range check is made here; PageStatus disables the previous button on page 0 and the
        // next button on page 4 or beyond the unlocked difficulty.
        page--;
        PageStatus(true);
    }

    /// <summary>
    /// 下一页
    /// </summary>
    /// <param name="obj"></param>
    public void OnPageNext(GameObject obj)
    {
        page++;
        PageStatus(true);
    }

    /// <summary>
    /// 英雄技能弹窗点击回调
    /// </summary>
    /// <param name="obj"></param>
    public void OnSkillBtnClick(GameObject obj)
    {
        // Selection is stored in the statics before the skill panel loads, so OnEnableIt can
        // restore the same map and difficulty on return.
        selectMapIdCache = selectMapId;
        selectHardCache = hard;
        LoadLinkModel.LoadModelAndSaveBeforePanel(LoadLinkModel.LOAD_MODEL.STRENGTH_PANEL, transform);
    }

    public void SetSelectMapData(float minStar, int mapId, GameValueDefine.PVP_PVE type)
    {
        this.mapId = mapId;
        this.type = type;
        // Selecting a map adopts the shown page as its difficulty; every reward array below is
        // indexed by it.
        hard = page;
        selectMapId = mapId;

        //更新星级信息
        for (int i = 0; i < mapStar.Length; i++)
        {
            mapStar[i].gameObject.SetActive(false);
        }

        // Stars use the same float-versus-index test as the map buttons. For example, 1 lights one
        // star and 0 lights none.
        if (minStar > 0)
        {
            for (int i = 0; i < minStar; i++)
            {
                mapStar[i].gameObject.SetActive(true);
            }
        }

        // Same last-character swap as on the map buttons. For example, hard 3 makes the name end
        // in 4.
        mapHard.spriteName = mapHard.spriteName.Substring(0, mapHard.spriteName.Length - 1) + (hard + 1);

        MapInfo map = MapInfoHelper.GetMapInfo(mapId);

        //更新地图信息
        mapName.text = map.name;
        mapDesc.text = map.desc;
        money.text = map.prizeMoney[hard].ToString();
        exp.text = map.prizeExp[hard].ToString();
        skillLvl.text = map.passSkillLvl[hard];

        // A prize entry holds the item id at index 0 and the count at index 1; only the first prop
        // slot is filled.
        int[] prize = map.prizeGoods[hard];
        if (prize != null)
        {
            PropItem item = PropItemHelper.GetGamePropItem(prize[0]);
            props[0].mainTexture = Resources.Load("GUI/Icon/" + item.iconName) as Texture2D;
            propNum[0].text = prize[1].ToString();
            propNum[0].cachedTransform.parent.gameObject.SetActive(true);
        }

        HeroAttrDefault hero = HeroAttrHelper.GetHeroAttr(map.passHeroId[hard]);
        // The target hero icon is loaded from GUI/Icon with the hero's icon name plus "_head_red".
        mapHero.mainTexture = Resources.Load("GUI/Icon/" + hero.iconName + "_head_red") as Texture2D;

        //判断一键秒杀
        OneKeyTrapData.SetOneKeyTrapData(mapId);
    }

    //开始游戏的回调
    public void OnStartClick(GameObject obj)
    {
        // The skill and start buttons stay disabled until StartGameError or QuickJoinError
        // re-enables them.
        this.ColliderStatus(false);

        // The choice is saved first, so the next OnEnableIt without a cache reopens this map and
        // difficulty.
        UserDataHelper.GetPrivateUserData().SetSelectMap(type, mapId, hard);

        // The arguments follow the same order as the PVP create call: the difficulty sits in the
        // mode slot, -1 fills the win mode and win value, and the player count is 1.
        JALMENO.RPC.RoomAction.SendCreateRoom(
            mapId,
            hard,
            -1,
            -1,
            false,
            1,
            (int)type);

        //记录pve开局到log平台
        string battleType = GameTip.GetTip("PVE");
        MapInfo mapInfo = MapInfoHelper.GetMapInfo(type, mapId);
        string mapName = mapInfo.name;
        LogData.LogBattleBegin(type.ToString(), battleType, "", mapName, "");
    }

    /// <summary>
    /// 切换难度页的时候需要刷新所有地图解锁状态，以及page按钮解锁状态
    /// </summary>
    public void PageStatus(bool init = false)
    {
        // The label and buttons follow the shown page, not the selected map's difficulty.
        int mapHard = this.page;

        //难度标签
        hardName.text = MapInfoHelper.GetRandomMap(GameValueDefine.PVP_PVE.PVE).ModeDesc[mapHard];

        LobbyUserInfo uInfo = UserDataHelper.GetPrivateUserData();

        // Only page changes pass true. Each map is refreshed with the new page, and hard is passed
        // as the difficulty to keep the highlight on.
        if (init == true)
        {
            //更新所有地图信息
            foreach (var v in pveMaps)
            {
                v.Init(mapHard, selectMapId, uInfo, true, hard);
            }
        }

        //找到当前解锁的最大难度
        int mapId = MapInfoHelper.GetFirstPveMap().id;
        GameValueDefine.PVE_DIFFICULTY_MODE unlockHard = GameValueDefine.PVE_DIFFICULTY_MODE.EASY;
        foreach (var v in uInfo.unlockMap)
        {
            if (v.Key == mapId)
            {
                if (v.Value.openGameMode.ContainsKey(((int)GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS).ToString()))
                {
                    unlockHard = GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS;
                }
                else if (v.Value.openGameMode.ContainsKey(((int)GameValueDefine.PVE_DIFFICULTY_MODE.HELL).ToString()))
                {
                    unlockHard = GameValueDefine.PVE_DIFFICULTY_MODE.HELL;
                }
                else if (v.Value.openGameMode.ContainsKey(((int)GameValueDefine.PVE_DIFFICULTY_MODE.HARD).ToString()))
                {
                    unlockHard = GameValueDefine.PVE_DIFFICULTY_MODE.HARD;
                }
                else if (v.Value.openGameMode.ContainsKey(((int)GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL).ToString()))
                {
                    unlockHard = GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL;
                }
            }
        }

        //设置按钮状态
        string preSpName = pageBefore.spriteName.Replace("_hui", string.Empty);
        switch (mapHard)
        {
            case 0:
                pageBefore.spriteName = preSpName + "_hui";

                pageBefore.collider.enabled = false;
                // Next unlocks only when the first map has the following difficulty. The >= tests
                // treat the enum as ordered from EASY up to INCUBUS.
                pageNext.collider.enabled = unlockHard >= GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL;
                pageNext.spriteName = pageNext.collider.enabled == true ? preSpName : (preSpName + "_hui");
                break;

            case 1:
                pageBefore.spriteName = preSpName;

                pageBefore.collider.enabled = true;
                pageNext.collider.enabled = unlockHard >= GameValueDefine.PVE_DIFFICULTY_MODE.HARD;
                pageNext.spriteName = pageNext.collider.enabled == true ? preSpName : (preSpName + "_hui");
                break;

            case 2:
                pageBefore.spriteName = preSpName;

                pageBefore.collider.enabled = true;
                pageNext.collider.enabled = unlockHard >= GameValueDefine.PVE_DIFFICULTY_MODE.HELL;
                pageNext.spriteName = pageNext.collider.enabled == true ? preSpName : (preSpName + "_hui");
                break;

            case 3:
                pageBefore.spriteName = preSpName;

                pageBefore.collider.enabled = true;
                pageNext.collider.enabled = unlockHard >= GameValueDefine.PVE_DIFFICULTY_MODE.INCUBUS;
                pageNext.spriteName = pageNext.collider.enabled == true ? preSpName : (preSpName + "_hui");
                break;

            case 4:
                pageBefore.spriteName = preSpName;

                pageBefore.collider.enabled = true;
                // Page 4 is the last difficulty, so next is always greyed and unclickable here.
                pageNext.spriteName = preSpName + "_hui";
                pageNext.collider.enabled = false;
                break;
        }

    }

    /// <summary>
    /// 控制除了返回以外所有按钮的触发
    /// </summary>
    /// <param name="status"></param>
    public void ColliderStatus(bool status)
    {
        // Only the skill and start buttons are toggled; page and back controls stay usable.
        this.skillBtn.collider.enabled = this.startGameBtn.collider.enabled = status;
    }

    //监听返回事件(必须比其他函数先注册)
    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.BACK_RETURN)]
    void DestroyListener()
    {
        // Passing false makes QuickJoinError leave the buttons as they are.
        QuickJoinError(false);
    }

    /// <summary>
    /// 开始游戏失败反馈
    /// </summary>
    /// <param name="cancelMask"></param>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, LobbyEnum.LOBBY_ROOM.START_ERROR)]
    void StartGameError(bool cancelMask)
    {
        // A failed start request lets the user try again or open the skill panel.
        this.ColliderStatus(true);
    }

    /// <summary>
    /// 快速加入失败的反馈
    /// </summary>
    /// <param name="notDestroy"></param>
    [DelegateRegAttribute(DelegateRegAttribute.InitType.ON_ENABLE, LobbyEnum.LOBBY_ROOM.QUICK_JOIN_ERROR)]
    void QuickJoinError(bool notDestroy = true)
    {
        if (notDestroy)
        {
            this.ColliderStatus(true);
        }
    }

    /// <summary>
    /// 设置道具奖励信息
    /// </summary>
    /// <param name="clones"></param>
    /// <param name="packets"></param>
    /// <param name="idx"></param>
    public void SetData(AwardInfo clones, List<DropItem> packets, int idx)
    {
        // Only the first item id of the chosen drop is shown, with a count of 1.
        clones.SetAwardInfo(packets[idx].itemId[0], 1, EffectEnum.ParticleSystemType.Award_Prop);
    }

    [DelegateRegAttribute(DelegateRegAttribute.InitType.AWAKE, GameEnum.ACTIVE.SAVE_PANEL)]
    void SavePanelIt(bool loadMainUI, bool useDefaultLobby)
    {
        // The second flag from the event is not forwarded; false is always passed to Save.
        Save(loadMainUI, false);
    }
}
