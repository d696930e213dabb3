using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J34: the static tables the boot (UILoading) loads, and the paths a loader takes for a bad or missing table
public class TableTests
{
    // J34: UILoading.Awake loads every Config/GUI table and the bad words without an error; each loader's helper reads its rows back
    [Fact]
    public void BootLoadsEveryTable()
    {
        World.Boot();
        // Boot logs no error from any loader.
        Assert.Empty(World.BootErrors);

        Assert.Equal("墨晶", PropItemHelper.GetGamePropItem(11001).propName);
        Assert.Equal(20f, PropItemHelper.GetGamePropItem(1101).Attack);              // equip, read after prop
        Assert.Equal(7001, PropItemHelper.GetStrongStarCfg(1).gemId);
        Assert.Equal("30%", BattleItemEffectHelper.GetBattleItemEffect(5001).effects);
        Assert.Equal("初次塔防", TaskInfoHelper.GetTaskName(1));
        Assert.Equal("荒野小径", MapInfoHelper.GetMapInfo(101).name);
        Assert.Equal(1001, MapInfoHelper.GetDefaultMap(GameValueDefine.PVP_PVE.PVE_FB).id);
        Assert.Equal(7002, Drop.GetDropListInfo(2).dropList[0].itemId[1]);
        Assert.Equal("pve_money_01", Drop.m_DropXMLList["money"]);
        Assert.Equal("初级地刺", TrapItemHelper.GetTrapInfoByXml(1).name);
        Assert.Equal(3.5f, TrapItemHelper.GetTrapCDTime(10, 2));
        Assert.Equal("轰天巨炮", SkillItemHelper.GetGameSkill(10).name);
        Assert.Equal(7002, MeltingGemItemHelper.GetMeltingGemByGroup(4).meltingGemId);
        Assert.Equal(1, ActivityDataHelper.GetAcvitityAward(40).lotteryDropId);
        Assert.Equal(2, VipDataHelper.GetVipLvl(600));
        Assert.True(SynthesisKeyHelper.canSynthesis(14001, 3));
        Assert.Equal("mon_bosshorse", IconInfoHelper.GetIconList(0, 5).iconName);
        Assert.Equal("莎拉", HeroAttrHelper.GetHeroAttr(2).name);
        Assert.Equal(600f, HeroAttrHelper.GetHeroAttr(1).GetHPBase(0));
        Assert.Equal("女王", MonsterInfoHelper.GetMonsterItem(StaticData.MonsterPrefabID.MA_BossHorse).name);
        Assert.Equal("cannonman_base", LoadXmlConfig.GetAnimationAssetName("cannonman_idle"));
        Assert.Equal("crossbowboy_body_01", LoadXmlConfig.GetEquipmentConfig(1204).mesh);
        Assert.Equal(GameValueDefine.GEM_COLOR.RED, LoadXmlConfig.GetGemDisplayAssetName("7001").DefineColor);
        Assert.Single(RuneInfoHelper.GetRuneItems(new[] { SkillItemHelper.GetGameSkill(11) }));
        Assert.Equal("正在连接大厅服务器...", GameTip.GetTip("CONN_HALL_SERVER"));
        Assert.Equal(3, RandomNick.GetARandomNick().Length);
        Assert.Equal(1.1f, Position3DHelper.GetAvator3DPostion(StaticData.RoleAct.CrossbowBoy, GameValueDefine.Position3D.Scale).x);
        Assert.Equal("百人斩", AchievementItemHelper.GetAchievement(2).AchiName);
        Assert.Equal("累计击杀10个怪物", CjDataHelper.inst.cjDataIndex[3].items["2"][1]);   // cj: an achievement's second target
        Assert.Equal("新兵", TitleDefine.GetTitle(TitleDefine.TitleType.Match, 1210));
        Assert.Equal(31, SignItem.signItem.Count);   // a sign-in award for each day of a month
        Assert.Equal("2", LvlUpInfoHelper.GetInfo(3).infoLen[LvlUpInfoHelper.LevInfoType.HERO]);
        // The bad words are loaded by boot as well, so the filter works without a boot of its own.
        string said = "你是傻逼吧";
        goodwords.goodwords.instance.filter(ref said);
        Assert.Equal("你是**吧", said);
    }

    // J34: a malformed table is refused: the loader logs the error and answers false
    [Theory]
    [InlineData(typeof(LoadGameTip))]
    [InlineData(typeof(LoadVipData))]
    [InlineData(typeof(LoadMapXml))]
    [InlineData(typeof(LoadHeroAttrInfo))]
    [InlineData(typeof(LoadMonsterInfo))]
    [InlineData(typeof(LoadPropXml))]
    [InlineData(typeof(LoadCjInitData))]
    public void MalformedTableIsRefused(Type loaderType)
    {
        World.Boot();
        List<string> errors = new List<string>();
        // Collects errors only. It is unhooked in finally, so later tests do not feed this list.
        Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += onLog;
        try
        {
            AbsLoadConfig loader = (AbsLoadConfig)Activator.CreateInstance(loaderType);
            // The document ends inside an open row element, so parsing fails.
            Assert.False(loader.load("<?xml version=\"1.0\" encoding=\"utf-8\"?><rows><row"));
        }
        finally
        {
            Application.logMessageReceived -= onLog;
        }
        Assert.NotEmpty(errors);
    }

    // J34: tables read when the game asks: the one-key trap layout of a map, none for a map without a table
    [Fact]
    public void OneKeyTrapLayoutLoadsPerMap()
    {
        World.Boot();
        OneKeyTrapData.SetOneKeyTrapData(101);
        Assert.Equal(3, OneKeyTrapData.lstTrap.Count);
        TrapObject wall = OneKeyTrapData.lstTrap[2];
        Assert.Equal("TrapGrid_Wall_01", wall.mGrid);
        Assert.Equal(10, wall.mTrapId);
        Assert.Equal(1, wall.mRotate);          // a quarter turn, as the trap grid counts them

        // The list is replaced, not added to: after map 101's three traps, a map without a table
        // leaves it empty.
        OneKeyTrapData.SetOneKeyTrapData(102);
        Assert.Empty(OneKeyTrapData.lstTrap);
    }
}
