using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// J42-J46: traps, monsters, scene objects, HUD and guide on a battle field that the game's single-player spawn
// (Local_SpawnPlayerInit, stand-alone rules) fills, run by the frame loop; J39, J42-J44 also online, through the battle
// server
public class FieldTests : IDisposable
{
    // J42: the guide's ground sting (trap 1) and the slow trap (4) are chosen with their shortcuts and placed on a floor
    // grid (cells blocked, crystals paid); on a monster entering its range each fires and cools down for its own row's CD,
    // the sting hurting it, the slow trap slowing it by Effect1 for Effect2 seconds; a trap sold (E, stand-alone as the
    // guide) is gone, its cells free and its crystals refunded at the sell rate
    [Fact]
    public void TrapsArePlacedFireAtTheirOwnCDAndAreSold()
    {
        PlayerInfo me = Battle("1,1:4,1", new Vector3(30, 0, 0));
        TrapGridComponent grid = Grid(TrapType.TT_Ground);
        TrapSkillControl traps = me.m_RoleAttribute.m_TrapControl;
        TrapItem sting = TrapItemHelper.GetTrapInfoByXml(1), slow = TrapItemHelper.GetTrapInfoByXml(4);

        Press("ChangeShortCut");                                    // Q: trap mode
        Press("ShortCut1");                                         // the first trap of the player's list: 1
        Assert.True(traps.enabled);
        traps.SelectTarget(grid.GetComponent<ObjAttribute>(), Aim(grid, new Vector3(3, 0, 3)));
        Assert.Equal((int)GameEnum.TrapReturn.TR_OK, traps.OnKeyTrapLeftDown());
        TrapAttributeComponent trap = (TrapAttributeComponent)grid.m_TrapList.Values.Single().m_RoleAttribute;
        // Cells are numbered row × 10 + column on the 10 × 10 grid. The vertex (3, 3) takes
        // columns 2-3 of rows 2-3: 22, 23, 32, 33.
        Assert.Equal(new[] { 22, 23, 32, 33 }, Blocked(grid));      // the 2x2 footprint around the vertex (3, 3)
        Press("ShortCut2");                                         // the slow trap
        traps.SelectTarget(grid.GetComponent<ObjAttribute>(), Aim(grid, new Vector3(5, 0, 3)));
        Assert.Equal((int)GameEnum.TrapReturn.TR_OK, traps.OnKeyTrapLeftDown());
        TrapAttributeComponent slowTrap = (TrapAttributeComponent)grid.m_TrapList.Values.Single(t => t.m_RoleAttribute != trap).m_RoleAttribute;
        // The player starts with 450 crystals. Both prices are taken at placing.
        Assert.Equal(450 - sting.crystalValue - slow.crystalValue, me.CrystalCur);
        Assert.Equal((450 - sting.crystalValue - slow.crystalValue).ToString(), warGUIPveTc.Instance.m_moneyValue.text);

        MonsterAttribute monster = Monster(new Vector3(3, 0, 4));
        float hp = monster.HPCur, speed = monster.m_RS;
        trap.SendMessage("OnTriggerEnter", monster.collider);       // physics: the monster walks into their ranges
        slowTrap.SendMessage("OnTriggerEnter", monster.collider);
        Step(1);
        // The armor relief scales the trap's base damage. Below, the percentage defence scales it
        // again, and then the flat defence is taken off.
        float hurt = sting.trapEffect1[0] * (1 - monster.GetArmorRelief(0));    // level 1: Effect1[0], no armor relief
        Assert.Equal(hp - (hurt * (1 - monster.m_DefencePer) - monster.m_Defence), monster.HPCur, 3);
        // The slow multiplies the speed by (1 - Effect1). An Effect1 of 0.3, for example, leaves
        // 70% of the speed.
        Assert.Equal((1 - slow.trapEffect1[0]) * speed, monster.m_RS, 3);
        Step(1.2f);                                                 // 2.2 s: past the slow's Effect2[0] (2 s)
        Assert.Equal(speed, monster.m_RS, 3);
        RS_SkillBase stingSkill = trap.GetComponent<RS_SkillBase>(), slowSkill = slowTrap.GetComponent<RS_SkillBase>();
        // 2.9 s since firing: just short of row 1's 3 s CD.
        Step(0.7f);
        Assert.Equal(GameEnum.SkillReturn.SR_ErrCD, stingSkill.CheckCanUseSkill());
        Step(0.2f);                                                 // 3.1 s: past row 1's CD (3 s)
        Assert.Equal(GameEnum.SkillReturn.SR_OK, stingSkill.CheckCanUseSkill());
        // 4.9 s: just short of row 4's 5 s CD.
        Step(1.8f);
        Assert.Equal(GameEnum.SkillReturn.SR_ErrCD, slowSkill.CheckCanUseSkill());
        Step(0.2f);                                                 // 5.1 s: past row 4's CD (5 s)
        Assert.Equal(GameEnum.SkillReturn.SR_OK, slowSkill.CheckCanUseSkill());

        float crystals = me.CrystalCur;
        traps.SelectTarget(trap, Aim(trap, trap.transform.position));
        Press("Sell");
        // The refund is the trap's price times the player's sell rate.
        Assert.Equal(crystals + sting.crystalValue * me.m_RoleAttribute.GetTrapSellRate(), me.CrystalCur, 3);
        // The slow trap at vertex (5, 3) holds columns 4-5 of rows 2-3.
        Assert.Equal(new[] { 24, 25, 34, 35 }, Blocked(grid));      // only the slow trap's cells
        // The sold trap's removal takes effect a few frames later. Assert.False uses Unity's bool,
        // which is false once the object is destroyed.
        Step(1.2f);
        Assert.False(trap);
    }

    // the grid takes a trap only on free cells inside it, of its own type, and only when the player can pay
    [Theory]
    [InlineData(3f, 3f, TrapType.TT_Wall, 0, GameEnum.TrapReturn.TR_OK)]
    [InlineData(4f, 4f, TrapType.TT_Wall, 0, GameEnum.TrapReturn.TR_ErrPlace)]      // overlaps the placed trap
    [InlineData(6f, 3f, TrapType.TT_Wall, 0, GameEnum.TrapReturn.TR_OK)]            // next to it
    [InlineData(0f, 0f, TrapType.TT_Wall, 0, GameEnum.TrapReturn.TR_ErrPlace)]      // half off the grid's corner
    [InlineData(10f, 5f, TrapType.TT_Wall, 0, GameEnum.TrapReturn.TR_ErrPlace)]     // half off its edge
    [InlineData(9f, 5f, TrapType.TT_Wall, 0, GameEnum.TrapReturn.TR_OK)]
    [InlineData(3f, 3f, TrapType.TT_Ground, 0, GameEnum.TrapReturn.TR_ErrPlace)]    // a floor grid: not for a wall trap
    [InlineData(3f, 3f, TrapType.TT_Wall, 440, GameEnum.TrapReturn.TR_ErrCrystal)]  // 10 crystals left
    public void GridRefusesBlockedOutsideWrongTypeAndUnpaidPlaces(float x, float z, TrapType type, int spent, GameEnum.TrapReturn ret)
    {
        PlayerInfo me = Battle("10,1", new Vector3(30, 0, 0));
        TrapGridComponent grid = Grid(type);
        TrapSkillControl traps = me.m_RoleAttribute.m_TrapControl;
        Press("ChangeShortCut");
        Press("ShortCut1");
        // Every other case first places a trap at (3, 3) to overlap or stand beside. The (3, 3)
        // cases themselves test a grid that is still empty.
        if (x != 3 || z != 3)
        {
            traps.SelectTarget(grid.GetComponent<ObjAttribute>(), Aim(grid, new Vector3(3, 0, 3)));
            traps.OnKeyTrapLeftDown();
        }
        // With 440 spent, 10 of the 450 crystals are left, less than the trap's price.
        me.CrystalCur -= spent;
        int placed = grid.m_TrapList.Count;

        traps.SelectTarget(grid.GetComponent<ObjAttribute>(), Aim(grid, new Vector3(x, 0, z)));
        Assert.Equal((int)ret, traps.OnKeyTrapLeftDown());
        // A refused placement adds nothing to the grid.
        Assert.Equal(placed + (ret == GameEnum.TrapReturn.TR_OK ? 1 : 0), grid.m_TrapList.Count);
    }

    // J43: in the guide battle (map 2, stand-alone) the first wave spawns from its table, opens the door and walks its path
    // to the crystal, each monster marked on the minimap (J45); a monster takes the hero who comes near as its target by
    // threat and attacks him; the wave killed, the next wave's row counts down its NextTime and that wave comes by itself;
    // its monsters at the crystal (given its health by the stand-alone start) hurt it, the guardian's HP follows it on the
    // HUD, and at 0 the game is over for the monsters
    [Fact]
    public void WavesFollowOnTheirTimersAndHurtTheCrystalUntilTheGameEnds()
    {
        UnityEngine.Random.seed = 1;    // the monsters' random choices, the same each run
        MonsterSpawnTF spawn = null;
        PlayerInfo me = Battle("1,1", new Vector3(30, 0, 0), false, 0, hud =>
        {
            hud.GetComponent<warGUIcentre>().spawnTickSN = Placeholder.Create<SpriteNumbers>(null, null, hud.transform);
            Placeholder.Create<warGUITrap>(null, t => t.myKey = "Trap", hud.transform);
            Placeholder.Create<warGUIStarting>(null, null, hud.transform);
            // Built in the hud callback, so the level and its crystal exist before
            // SpawnPlayerInGroup collects campCrystals at 691. The stand-alone start then gives
            // the crystal its 100 HP.
            spawn = Level("2_0");
        });
        CampCrystalAttribute crystal = spawn.m_MonsterTarget.GetComponent<CampCrystalAttribute>();
        Assert.Equal(100, crystal.HPCur);
        spawn.CltStartSpawnMonster();
        Assert.True(spawn.Pve_door.GetComponent<DoorCon>().IsConllapsed);
        Step(5.5f);                                                 // past the wave's Time (5 s)
        SpawnMonsterInfo wave = spawn.m_MapSpawnMonsterInfo.GetSpawnMonsterInfos(0, 0).Single();
        MonsterAttribute[] monsters = UnityEngine.Object.FindObjectsOfType<MonsterAttribute>();
        Assert.Equal(wave.SpawnCount, monsters.Length);
        Assert.All(monsters, m => Assert.Equal(MonsterInfoHelper.GetMonsterItem(StaticData.MonsterPrefabID.MA_Beggar).GetHPBase(wave.MonsterLv), m.m_HPMax));
        // The path's points are at z 5, 17 and 29 (789), and the crystal is at z 30.
        Assert.All(monsters, m => Assert.True(m.transform.position.z > 5));   // past the path's first point
        Assert.Equal(monsters.Length, warGUIMap.Instance.m_ParentsTeam[1].transform.childCount);

        // The hindmost monster, with the lowest z. The hero is put 1 m beside it.
        MonsterAttribute last = monsters.OrderBy(m => m.transform.position.z).First();
        me.m_RoleAttribute.transform.position = last.transform.position + new Vector3(1, 0, 0);
        Step(1);
        Assert.Same(me.m_RoleAttribute, last.m_ThreatList.GetHeadThreatInfo().m_RoleAttribute);
        Step(2);
        Assert.True(me.m_RoleAttribute.HPCur < me.m_RoleAttribute.m_HPMax);

        // Each monster is hurt by its full current HP, so the whole wave dies at once.
        foreach (MonsterAttribute m in monsters) m.OnHurtHP(m.HPCur, me.m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Nature);
        me.m_RoleAttribute.transform.position = new Vector3(30, 0, 0);   // back out of the monsters' way
        Step(0.2f);
        SpawnMonsterInfo next = spawn.m_MapSpawnMonsterInfo.GetSpawnMonsterInfos(0, 1).Single();
        Assert.Equal(next.Desc, warGUIcentre.Instance.spawnTxt.text);
        // One second before the next wave's NextTime, nothing has spawned yet.
        Step(next.NextTime - 1);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<MonsterAttribute>());
        Step(5);                                                    // the countdown's end, then the wave's two armors
        monsters = UnityEngine.Object.FindObjectsOfType<MonsterAttribute>();
        Assert.Equal(next.SpawnCount, monsters.Length);
        Assert.All(monsters, m => Assert.Equal(StaticData.MonsterPrefabID.MA_Armor, m.m_MonsterPrefabID));

        // 25 s of the armors' cuts bring the crystal's health to 0.
        Step(25);
        Assert.True((int)crystal.HPCur <= 0);
        Assert.Equal(0, warGUIcentre.Instance._watchmenHpCurValue);
        Assert.Equal("0", warGUIPveTc.Instance.m_defendSchedule.fillValue.text);
        Assert.True(warGUIcentre.Instance.pveGameOver);
        me.m_RoleAttribute.transform.position = monsters[0].transform.position + new Vector3(1, 0, 0);
        float hp = me.m_RoleAttribute.HPCur;
        bool hit = false;
        // Any HP drop after this point counts as a hit.
        me.m_RoleAttribute.OnRoleUpdateHP += (go, cur, max) => { hit |= cur < hp; hp = cur; };
        Step(3);
        Assert.False(hit);                                          // the monsters' brains stop: the hero beside one is left alone
    }

    // a campaign map's waves come at the difficulty the battle server gives (its answer to RPC_GetDifficultyMode): map
    // 101's first wave on normal brings that mode's rows, beggars and armors of level 2
    [Fact]
    public void WavesSpawnAtTheDifficultyTheServerGives()
    {
        MonsterSpawnTF spawn = null;
        Battle("1,1", new Vector3(30, 0, 0), false, 0, hud => spawn = Level());
        // Given before the spawn starts, this is the mode the wave's rows are picked by.
        Rpc(Netbase.Singleton, "RPC_OnGetDifficultyMode", (int)GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL);
        spawn.CltStartSpawnMonster();
        Step(10.2f);                                                // the wave's Time
        SpawnMonsterInfo wave = spawn.m_MapSpawnMonsterInfo.GetSpawnMonsterInfos((int)GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL, 0).Single();
        MonsterAttribute[] monsters = UnityEngine.Object.FindObjectsOfType<MonsterAttribute>();
        // SpawnCount monsters of each name in the row.
        Assert.Equal(wave.SpawnCount * wave.MonsterNames.Length, monsters.Length);
        Assert.Equal(new[] { StaticData.MonsterPrefabID.MA_Beggar, StaticData.MonsterPrefabID.MA_Armor }, monsters.Select(m => m.m_MonsterPrefabID).Distinct().OrderBy(id => id));
        Assert.All(monsters, m => Assert.Equal(MonsterInfoHelper.GetMonsterItem(m.m_MonsterPrefabID).GetHPBase(wave.MonsterLv), m.m_HPMax));
    }

    // J39: every drop of a kill loads: the queen (map 101's second wave) draws twice from her drop list (dropinfo 2), and both
    // goods come down where she fell
    [Fact]
    public void EveryDropOfAKillLoads()
    {
        UnityEngine.Random.seed = 1;
        PlayerInfo me = Battle("1,1", new Vector3(30, 0, 0));
        // The queen of wave 1 (map 101's second wave).
        MonsterAttribute queen = Monster(new Vector3(3, 0, 4), "bosshorse", 1);
        queen.OnHurtHP(queen.HPCur, me.m_RoleAttribute, StaticData.SkillHitAttribute.SHA_Nature);
        Step(0.2f);
        DropGoods[] goods = UnityEngine.Object.FindObjectsOfType<DropGoods>();
        Assert.Equal(Drop.GetDropListInfo(2).DropCount, goods.Length);
        // Both drops land where she fell, at x 3 and z 4. Height is not compared.
        Assert.All(goods, g => Assert.Equal(new Vector2(3, 4), new Vector2(g.transform.position.x, g.transform.position.z)));
    }

    // a monster's threat list: its head, the target its brain attacks, is the role with the most threat; threat added
    // moves a role up, threat taken away moves it down, and to 0 or below it leaves the list
    [Theory]
    [InlineData("a+1 b+2", "b", 2)]
    [InlineData("a+1 b+2 a+2", "a", 2)]
    [InlineData("a+1 b+1 c+1", "a", 3)]
    [InlineData("a+3 b+2 c+1 c+5", "c", 3)]
    [InlineData("a+3 b+2 a-2", "b", 2)]
    [InlineData("a+3 b+2 a-3", "b", 1)]
    [InlineData("a+3 b+2 c+1 a-9 b-9", "c", 1)]
    [InlineData("a+3 a-3", null, 0)]
    public void ThreatListHeadIsTheMostThreatening(string steps, string head, int count)
    {
        Dictionary<string, RoleAttributeBase> roles = new Dictionary<string, RoleAttributeBase>();
        ThreatList list = new ThreatList();
        foreach (string step in steps.Split(' '))
        {
            string name = step.Substring(0, 1);
            if (!roles.ContainsKey(name))
            {
                GameObject go = new GameObject(name);
                // The object is kept inactive, so its MonsterAttribute never runs. It only serves
                // as a distinct role for the list to rank.
                go.SetActive(false);
                roles[name] = go.AddComponent<MonsterAttribute>();
                scene.Add(go);
            }
            int n = int.Parse(step.Substring(1));
            // A step like "a+3" adds 3. "a-3" takes 3 away through DecThreat.
            if (n > 0) list.AddThreat(roles[name], n);
            else list.DecThreat(roles[name], -n);
        }
        Assert.Equal(count, list.GetThreatNum());
        Assert.Same(head == null ? null : roles[head], list.GetHeadThreatInfo() == null ? null : list.GetHeadThreatInfo().m_RoleAttribute);
    }

    // the score game-over rule: counting up, the camp reaching the top wins; counting down (a boss fight), the game ends
    // when a camp's score is down to 0 and the lower score wins, equal scores none
    [Theory]
    [InlineData(GameOverMode_Score.GameOverSocreMode.DPM_Add, 30, 30, 10, true, PlayerCamp.playerCamp.PC_Red)]
    [InlineData(GameOverMode_Score.GameOverSocreMode.DPM_Add, 30, 10, 31, true, PlayerCamp.playerCamp.PC_Blue)]
    [InlineData(GameOverMode_Score.GameOverSocreMode.DPM_Add, 30, 29, 10, false, PlayerCamp.playerCamp.PC_Red)]
    [InlineData(GameOverMode_Score.GameOverSocreMode.DPM_Dec, 0, 0, 10, true, PlayerCamp.playerCamp.PC_Red)]
    [InlineData(GameOverMode_Score.GameOverSocreMode.DPM_Dec, 0, 7, 0, true, PlayerCamp.playerCamp.PC_Blue)]
    [InlineData(GameOverMode_Score.GameOverSocreMode.DPM_Dec, 0, 5, 5, false, PlayerCamp.playerCamp.PC_Null)]
    [InlineData(GameOverMode_Score.GameOverSocreMode.DPM_Dec, 0, 0, 0, true, PlayerCamp.playerCamp.PC_Null)]
    public void ScoreRuleEndsTheGameAndPicksTheWinner(GameOverMode_Score.GameOverSocreMode mode, int top, int red, int blue, bool over, PlayerCamp.playerCamp winner)
    {
        PlayerGroup group = new PlayerGroup();
        group.m_Camps.Add(PlayerCamp.playerCamp.PC_Red, new PlayerCamp(group, PlayerCamp.playerCamp.PC_Red));
        group.m_Camps.Add(PlayerCamp.playerCamp.PC_Blue, new PlayerCamp(group, PlayerCamp.playerCamp.PC_Blue));
        group.m_GameOverMode = new GameOverMode_Score(group, top, mode);
        // Pairs of camp id and score: 1 is red, 2 is blue.
        group.OnSyncCampScore("1," + red + ",2," + blue);            // the camps' scores, as the battle server syncs them
        group.m_GameOverMode.CheckGameOver();
        Assert.Equal(over, group.m_GameIsOver);
        PlayerCamp win = group.GetWinCamp();
        Assert.Equal(winner, win == null ? PlayerCamp.playerCamp.PC_Null : win.m_PlayerCamp);
    }

    // J44: the hero enters a capture point; the point's progress, synced by the server, shows on the HUD bar and gives
    // the point to the camp its sign stands for (tinted in the camp's colour, announced when the enemy takes it); an
    // HP/MP spring used by the hero goes dark for its cooldown and comes back with its hint
    [Fact]
    public void CapturePointFollowsProgressAndSpringCoolsDown()
    {
        ScenesNetObj_ResourcePoint point = null;
        ScenesObjControl spring = null;
        PlayerInfo me = Battle("", new Vector3(5, 0, 5), true, (int)GameValueDefine.PVP_MODE.OCCUPY, hud =>
        {
            // Hidden at first, so 276 shows that entering the point brings it up.
            Placeholder.Create<WarGUIModePointTc>(null, null, hud.transform).ProgressObj.SetActive(false);
            Placeholder.Create<WarGUIModePointEnergy>(null, null, hud.transform);
            hud.GetComponent<warGUIcentre>().sceneHint = Placeholder.Create<warGUIHintMessage>(null, h => h.messageItem = new[] { Placeholder.Create<warGUItimeLapseHideTxt>() }, hud.transform);
            point = Placeholder.Create<ScenesNetObj_ResourcePoint>("PointA", r =>
            {
                r.m_Id = 1;
                r.m_PointName = "A";
                r.m_ResourcePoint = Placeholder.Prefab("PointEffect", go => go.AddComponent<GetEffectMeshRendererMaterial>().materials.Add(new Material((Shader)null)));
            });
            spring = Placeholder.Create<ScenesObjControl>("Spring", c => { c.id = 7; c.flashText = "The spring is back"; c.gameObject.AddComponent<MeshRenderer>(); });
            scene.Add(point.gameObject);
            scene.Add(spring.gameObject);
        });
        SpawnPlayerInGroup spawn = SpawnPlayerInGroup.Instance;
        Material tint = point.GetComponentInChildren<GetEffectMeshRendererMaterial>().materials[0];

        point.SendMessage("OnTriggerEnter", me.m_RoleAttribute.collider);
        Assert.Equal("您已进入A资源点", Hint(warGUIcentre.Instance.userHint));
        Assert.True(WarGUIModePointTc.Instance.ProgressObj.activeSelf);
        // Progress is signed: plus toward blue, minus toward red. 3 either way is still no one's,
        // and 6 is a camp's.
        Rpc(spawn, "RPC_OnSyncOccupyProgress", 1, 6f);             // past the line on the blue side
        Step(0.3f);
        Assert.Equal(PlayerCamp.playerCamp.PC_Blue, point.GetCampFromProgress(point.CurOccupyProgress));
        Assert.Equal(Color.blue, tint.GetColor("_TintColor"));
        Assert.Equal("A资源点已被[006cd0]蓝方队占领", Hint(warGUIcentre.Instance.userHint));
        // The bar fills by |progress| / 10: 6 gives 0.6, and -8 gives 0.8.
        Assert.Equal(0.6f, WarGUIModePointEnergy.Instance.m_EnergyBar.fillAmount, 3);
        Rpc(spawn, "RPC_OnSyncOccupyProgress", 1, -3f);            // back within the line: no one's
        Step(0.3f);
        Assert.Equal(Color.white, tint.GetColor("_TintColor"));
        Rpc(spawn, "RPC_OnSyncOccupyProgress", 1, -8f);            // the hero's red camp
        Step(0.3f);
        Assert.Equal(Color.red, tint.GetColor("_TintColor"));
        Assert.Equal(0.8f, WarGUIModePointEnergy.Instance.m_EnergyBar.fillAmount, 3);

        Rpc(spawn, "RPC_SOC_OnDoEffect", 7);                       // the server: the hero drank from it
        // The spring's effect hides it until the server's cooldown message at 293 brings it back
        // with its hint.
        Assert.False(spring.renderer.enabled);
        Rpc(spawn, "RPC_OnScenesObjCoolDown", 7);
        Assert.True(spring.renderer.enabled);
        Assert.Equal("The spring is back", Hint(warGUIcentre.Instance.sceneHint));
    }

    // J45: the PVP HUD shows the camps' scores and the fight's time left as the server syncs them, the time counting
    // down with the frames, both heroes on the minimap, and the hero's HP after an enemy's hit
    [Fact]
    public void HudShowsScoresTimeLeftAndHealth()
    {
        PlayerInfo me = Battle("", new Vector3(5, 0, 5), true, (int)GameValueDefine.PVP_MODE.SLAUGHTER, hud =>
        {
            Placeholder.Create<warGUIPvpTc>(null, t => t.myKey = "PvpTc", hud.transform);
            Placeholder.Create<warGUIRedenergyUpdate>(null, null, hud.transform);
            Placeholder.Create<warGUIStarting>(null, null, hud.transform);
            Placeholder.Create<LoadingSceneAndRole>(null, null, hud.transform);
        });
        SpawnPlayerInGroup spawn = SpawnPlayerInGroup.Instance;

        // Camp id and score pairs: red 3, blue 1.
        Rpc(spawn, "RPC_SyncGroupScore", "1,3,2,1");
        Assert.Equal("3", warGUIPvpTc.Instance.redValue.text);
        Assert.Equal("1", warGUIPvpTc.Instance.blueValue.text);
        Rpc(spawn, "RPC_SyncFightTime", 75.5f);
        Step(0.1f);
        // 75.5 s less 0.1 s is 75.4 s, shown as whole minutes : seconds. After 3 more seconds,
        // 72.4 s shows as 01 : 12.
        Assert.Equal("01 : 15", warGUIPvpTc.Instance.timeSpan.text);
        Step(3);
        Assert.Equal("01 : 12", warGUIPvpTc.Instance.timeSpan.text);

        // The argument types must match the RPC's signature exactly, hence 2000L and 600f.
        Rpc(spawn, "RPC_SyncPlayerCamp", 2000L, 2, 2, string.Empty, false, string.Empty, string.Empty, 1, 0, 0, 0, 600f, string.Empty);
        Rpc(spawn, "RPC_SyncPlayerRole", 2, "enemy", new Vector3(-5, 0, -5), 0, 2, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0);
        Step(0.5f);
        // One mark for the hero and one for the enemy.
        Assert.Equal(2, warGUIMap.Instance.m_ParentsTeam[0].transform.childCount);   // the players' marks
        RoleAttributeBase hero = me.m_RoleAttribute;
        hero.OnHurtHP(150, spawn.GetRole(2), StaticData.SkillHitAttribute.SHA_Nature);
        Assert.Equal((int)hero.HPCur + "/" + (int)hero.m_HPMax, warGUIRedenergyUpdate.Instance.hpValue.text);
        Assert.True(hero.HPCur < hero.m_HPMax);
    }

    // J46: in the guide a step waits for its condition, the hero switching to trap mode (Q, refused before the step
    // allows it), then the hint system hides the step's Q hint and shows the next step's hint
    [Fact]
    public void GuideStepFiresOnItsConditionAndShowsTheNextHint()
    {
        GuideModel guide = null;
        PlayerInfo me = Battle("10,1", new Vector3(5, 0, 5), false, 0, hud =>
        {
            Placeholder.Create<HintManage>(null, h =>
            {
                // 19 panels, indexed by HintManage.warGuiHint. Each has the Animation the hint
                // system plays.
                h.hintPanel = new GameObject[19];
                for (int i = 0; i < 19; i++)
                {
                    h.hintPanel[i] = new GameObject("Hint" + i, typeof(Animation));
                    h.hintPanel[i].transform.parent = h.transform;
                }
            }, hud.transform);
            GameObject steps = new GameObject("Guide");
            // The steps wake together at 354, once GuideModel holds both triggers.
            steps.SetActive(false);
            GuideQkeyToTrap q = Placeholder.Create<GuideQkeyToTrap>("StepQ", t => t.m_InvokeTime = 1, steps.transform);   // its timer: 1 s
            // A 30 s timer, so this second step does not move on during the test.
            GuideHintShow sell = Placeholder.Create<GuideHintShow>("StepSell", t => { t.m_hintPanel = HintManage.warGuiHint.KeyEHint; t.m_InvokeTime = 30; }, steps.transform);
            guide = steps.AddComponent<GuideModel>();
            guide.m_GuideTriggers = new GuideTrigger[] { q, sell };
            steps.SetActive(true);
            scene.Add(steps);
            hud.GetComponent<warGUIcentre>().m_GuideMode = true;
        });
        TrapSkillControl traps = me.m_RoleAttribute.m_TrapControl;
        GameObject qHint = HintManage.Instance.hintPanel[(int)HintManage.warGuiHint.KeyQHint];
        GameObject eHint = HintManage.Instance.hintPanel[2];        // the E (sell) hint's panel

        Press("ChangeShortCut");
        // Q is pressed before StartGuide and refused.
        Assert.False(traps.enabled);                                // not yet: the guide holds the key
        guide.StartGuide();
        Assert.Equal(0, guide.GetCurStep());
        // A shown hint sits off the origin. A hidden one is put back at Vector3.zero.
        Assert.NotEqual(Vector3.zero, qHint.transform.localPosition);
        Step(2);
        Assert.Equal(0, guide.GetCurStep());                        // it waits for the key, not for its timer
        Press("ChangeShortCut");
        Assert.True(traps.enabled);
        Step(1.2f);
        Assert.Equal(1, guide.GetCurStep());
        Assert.Equal(Vector3.zero, qHint.transform.localPosition);
        Assert.NotEqual(Vector3.zero, eHint.transform.localPosition);
        // Once the step has passed, the shortcut can no longer be switched.
        Assert.False(me.CanChangeShortCut);
    }

    // ---- the same jobs online: a battle the lobby opened, through the game's Netbase and the stand-in battle server ----
    const int PVE = (int)GameValueDefine.PVP_PVE.PVE, PVP = (int)GameValueDefine.PVP_PVE.PVP;

    // J42 online: a trap laid on the grid is placed by the battle server for every fighter, under an objid of the
    // server's; the first monster of the wave, worn down by the hero's shots (each by the skill's damage against the
    // monster's armour, monster_attr at its level), steps onto the trap, which fires and kills it: the kill is the trap
    // owner's; the trap's sale comes back from the server and frees its cells; the crystals are paid and refunded by
    // trap.xml. The rest of the wave reaches the crystal, whose health its cuts bring to 0: the battle ends lost
    [Fact]
    public void TrapIsPlacedFiresAndIsSoldThroughTheBattleServer()
    {
        TrapGridComponent grid = null;
        MonsterSpawnTF spawn = null;
        object[] over = null;
        GameServer.Fighter me = Online("fld42", 101, PVE, 0, () =>
        {
            grid = Grid(TrapType.TT_Ground);
            spawn = Level();
            // Of the eighteen arguments only the first (won) and the crystal's remaining health
            // (guard) are kept.
            SpawnPlayerInGroup.Instance.OnPveGameOver += (won, exp, money, a, b, c, d, e, guard, f, g, h, i, j, k, l, m, n) => over = new object[] { won, guard };
        });
        PveBar();
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        RoleAttributeBase hero = player.m_RoleAttribute;
        TrapSkillControl traps = hero.m_TrapControl;
        TrapItem item = TrapItemHelper.GetTrapInfoByXml(1);
        hero.transform.position = new Vector3(30, 0, 0);            // off to the side, out of the monsters' sight

        traps.OnKeyChangeShortCut();
        traps.OnKeyShortCutDown(0);                                 // the player's trap: the default ground sting (1)
        traps.SelectTarget(grid.GetComponent<ObjAttribute>(), Aim(grid, new Vector3(3, 0, 3)));
        Assert.Equal((int)GameEnum.TrapReturn.TR_OK, traps.OnKeyTrapLeftDown());
        Assert.True(Until(() => grid.m_TrapList.Count == 1, 5f));
        TrapInfo trap = grid.m_TrapList.Values.Single();
        // Field objects take objids from the server's own range, so they never clash with the
        // roles' ids.
        Assert.True(trap.objid >= GameServer.BattleService.FIRST_FIELD_OBJID);
        Assert.Equal(me.objid, trap.m_PlayerRoleID);
        Assert.Equal(new[] { 22, 23, 32, 33 }, Blocked(grid));
        Assert.Equal(450 - item.crystalValue, player.CrystalCur);
        TrapAttributeComponent placed = (TrapAttributeComponent)trap.m_RoleAttribute;

        SpawnPlayerInGroup.Instance.StartBattle();
        Assert.True(Until(() => Alive().Length == 1, 10f));
        MonsterAttribute monster = Alive()[0];
        RS_SkillBase shell = hero.m_SkillControl.m_MainSkillComponent;
        // One shot does 1.2 × the hero's PD base at level 1 × (1 - the monster's armour).
        float shot = 1.2f * HeroAttrHelper.GetHeroAttr(me.hero).GetPDBase(1) * (1 - monster.m_Armor);   // skills.xml 10 at level 0
        Assert.Equal(MonsterInfoHelper.GetMonsterItem(StaticData.MonsterPrefabID.MA_Beggar).GetPRBase(1), monster.m_Armor, 5);
        // The monster is shot until its HP is at or under the trap's level-1 damage, so the trap's
        // hit is the kill. Each shot's result is awaited, since the server keeps the HP.
        for (int n = 1; monster.HPCur > item.trapEffect1[0]; n++)
        {
            monster.AccountSkillHit(shell, 1, 1, 0, 1, 0);          // a shell reaching it (the stand-in's physics finds no hit)
            float hp = monster.m_HPMax - n * shot;
            Assert.True(Until(() => Math.Abs(monster.HPCur - hp) < 1e-3, 5f));
        }
        monster.transform.position = placed.transform.position;    // onto the trap
        placed.SendMessage("OnTriggerEnter", monster.collider);
        Assert.True(Until(() => monster.GetLifeState() == LifeState.LS_Dead, 5f));
        Assert.Equal(1, player.killMonsterCount);

        Wait(0.2f);
        traps.SelectTarget(placed, Aim(placed, placed.transform.position));
        traps.OnKeySellDown();
        Assert.True(Until(() => Blocked(grid).Length == 0, 5f));
        Assert.Empty(grid.m_TrapList);
        float kill = MonsterInfoHelper.GetMonsterItem(StaticData.MonsterPrefabID.MA_Beggar).dropCrystal;
        // 450 less the price, plus the refund (price × sell rate), plus the kill's dropCrystal:
        // 450 - price × (1 - rate) + kill.
        Assert.Equal(450 - item.crystalValue * (1 - hero.GetTrapSellRate()) + kill, player.CrystalCur, 3);

        CampCrystalAttribute crystal = spawn.m_MonsterTarget.GetComponent<CampCrystalAttribute>();
        Assert.True(Until(() => over != null, 40f));
        // The first argument is 1 here, for the lost battle, and 0 at 507 for the won one.
        Assert.Equal(new object[] { 1, 0 }, over);                  // lost, the crystal at 0
        Assert.Equal(0, warGUIcentre.Instance._watchmenHpCurValue);
        Assert.Equal(0f, crystal.HPCur);
    }

    // J43 online: the battle server answers the level's difficulty and gives the crystal its health; the start button
    // brings the first wave of the map's spawn table at the room's difficulty (normal: 4 beggars and 4 armours, level 2),
    // one after another, and their brains on this client walk them to the crystal; the hero's shells kill them (the server
    // keeps their HP): the drops of his kills load, and a gold one he picks up is his; the wave cleared, the server tells
    // the next wave's countdown (its row's NextTime), which the HUD shows with the start button, whose click brings the
    // next and last wave at once, the queen, whose death ends the battle won, with the kills
    [Fact]
    public void ServerSpawnsTheWavesOfTheRoomsDifficulty()
    {
        UnityEngine.Random.seed = 1;
        MonsterSpawnTF spawn = null;
        warGUITrap panel = null;
        GameValueDefine.PVE_DIFFICULTY_MODE told = GameValueDefine.PVE_DIFFICULTY_MODE.NONE;
        object[] over = null, next = null;
        GameServer.Fighter me = Online("fld43", 101, PVE, (int)GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL, () =>
        {
            spawn = Level();
            Transform hud = GameObject.Find("GUI").transform;
            warGUIcentre centre = hud.GetComponent<warGUIcentre>();
            centre.spawnTickSN = Placeholder.Create<SpriteNumbers>(null, null, hud);
            centre.spawnTxt = Placeholder.Create<UILabel>("SpawnTxt", null, hud);
            centre.SpwanDesc = new GameObject("SpawnDesc");
            panel = Placeholder.Create<warGUITrap>(null, t => t.myKey = "Trap", hud);
            SpawnPlayerInGroup.Instance.OnGetDifficultyMode += m => told = m;
            SpawnPlayerInGroup.Instance.OnNoticeSpawnNextWave += (mode, time, wave, difficulty) => next = new object[] { time, wave, difficulty };
            SpawnPlayerInGroup.Instance.OnPveGameOver += (won, exp, money, a, kills, c, d, e, guard, f, g, h, i, j, k, l, m, n) => over = new object[] { won, kills, guard };
        });
        CampCrystalAttribute crystal = spawn.m_MonsterTarget.GetComponent<CampCrystalAttribute>();
        Assert.Equal(GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL, told);
        Assert.Equal(100, warGUIcentre.Instance._watchmenHpCurValue);
        Assert.Equal(100f, crystal.HPCur);
        RoleAttributeBase hero = SpawnPlayerInGroup.Instance.GetRole(me.objid);
        hero.transform.position = new Vector3(30, 0, 0);            // off to the side, out of the monsters' sight

        panel.startButton.SendMessage("OnClick");                   // the start button
        // 4 beggars and 4 armours.
        Assert.True(Until(() => Alive().Length == 8, 15f));
        Wait(0.5f);                                                 // the last one past its first frame's spawn protection
        Assert.True(spawn.Pve_door.GetComponent<DoorCon>().IsConllapsed);
        Assert.Equal(4, Alive().Count(m => m.m_MonsterPrefabID == StaticData.MonsterPrefabID.MA_Armor));
        Assert.All(Alive(), m => Assert.Equal(MonsterInfoHelper.GetMonsterItem(m.m_MonsterPrefabID).GetHPBase(2), m.m_HPMax));
        Assert.Contains(Alive(), m => m.transform.position.z > 5);  // the first past the path's first point

        SpawnPlayerInGroup.Instance.StartBattle();                  // refused while the wave lives
        Assert.True(Shoot(hero, 10f));
        Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType<DropGoods>().Length > 0, 5f));
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // The gold drop's object name starts with the money entry of the drop list.
        DropGoods gold = UnityEngine.Object.FindObjectsOfType<DropGoods>().First(g => g.name.StartsWith(Drop.m_DropXMLList["money"]));
        hero.SyncGetDropInfo(gold.m_UID);                           // DropGoods, on reaching the hero
        Assert.True(Until(() => player.m_DropGold > 0, 5f));
        Assert.True(Until(() => next != null, 5f));                 // the wave's time out (Time / Count after its last)
        // A 20 s countdown to wave index 1 at normal difficulty.
        Assert.Equal(new object[] { 20, 1, (int)GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL }, next);
        Assert.True(Until(() => panel.startButton.activeSelf, 5f));   // the HUD counts down and gives the start button back
        Assert.Empty(Alive());
        panel.startButton.SendMessage("OnClick");                   // the only player starts it before the countdown ends
        Assert.True(Until(() => Alive().Length == 1, 5f));
        Assert.Equal(StaticData.MonsterPrefabID.MA_BossHorse, Alive()[0].m_MonsterPrefabID);
        Assert.True(Shoot(hero, 10f));
        Assert.True(Until(() => over != null, 10f));
        // 9 kills: the 8 of the first wave and the queen.
        Assert.Equal(new object[] { 0, 9, warGUIcentre.Instance._watchmenHpCurValue }, over);   // won, the 9 kills
        Assert.True(warGUIcentre.Instance._watchmenHpCurValue > 0);
    }

    // the hero's shells reaching every living monster, frame after frame, until none is left (the stand-in's physics finds
    // no hit for a shell to report)
    static bool Shoot(RoleAttributeBase hero, float seconds)
    {
        RS_SkillBase shell = hero.m_SkillControl.m_MainSkillComponent;
        return Until(() =>
        {
            // Five hits a frame on each living monster.
            foreach (MonsterAttribute m in Alive()) for (int i = 0; i < 5; i++) m.AccountSkillHit(shell, 1, 1, 0, 1, 0);
            return Alive().Length == 0;
        }, seconds);
    }

    // the PVE top bar, which the HUD shows once the crystal has its health
    static void PveBar()
    {
        Placeholder.Create<warGUIPveTc>(null, t => t.m_shakeObj.AddComponent<Animation>(), GameObject.Find("GUI").transform);
    }

    static MonsterAttribute[] Alive()
    {
        return UnityEngine.Object.FindObjectsOfType<MonsterAttribute>().Where(m => m.GetLifeState() == LifeState.LS_Live).ToArray();
    }

    // J44 online, an occupy room with an AI: the hero standing on a capture point moves it toward his (red) camp, second
    // by second as the server counts, until it is red and scores for red; off it, the point stays; the hurt hero drinks
    // from a spring, which the server heals him from to his full HP (hero_attr 1 at level 1 with his worn pieces, equip.xml
    // 1104, 1105 × 1.1: 630 + 176) and cools down, and which comes back after its cooldown; the AI's next shell counts
    // from that HP
    [Fact]
    public void CapturePointAndSpringThroughTheBattleServer()
    {
        ScenesNetObj_ResourcePoint point = null;
        ScenesObjControl spring = null;
        int cooldown = GameServer.BattleService.SpringCooldown;
        // A 2 s spring cooldown, so the spring comes back within 582's 5 s wait. It is put back in
        // `finally`, even when an assert fails.
        GameServer.BattleService.SpringCooldown = 2;
        try
        {
            GameServer.Fighter me = Online("fld44", 10001, PVP, (int)GameValueDefine.PVP_MODE.OCCUPY, () =>
            {
                Transform hud = GameObject.Find("GUI").transform;
                Placeholder.Create<WarGUIModePointTc>(null, null, hud).ProgressObj.SetActive(false);
                Placeholder.Create<WarGUIModePointEnergy>(null, null, hud);
                point = Placeholder.Create<ScenesNetObj_ResourcePoint>("PointA", r =>
                {
                    r.m_Id = 1;
                    r.m_PointName = "A";
                    r.m_ResourcePoint = Placeholder.Prefab("PointEffect", go => go.AddComponent<GetEffectMeshRendererMaterial>().materials.Add(new Material((Shader)null)));
                });
                spring = Placeholder.Create<ScenesObjControl>("Spring", c => { c.id = 7; c.gameObject.AddComponent<MeshRenderer>(); });
                scene.Add(point.gameObject);
                scene.Add(spring.gameObject);
            }, 1);
            RoleAttributeBase hero = SpawnPlayerInGroup.Instance.GetRole(me.objid);
            Material tint = point.GetComponentInChildren<GetEffectMeshRendererMaterial>().materials[0];

            point.SendMessage("OnTriggerEnter", hero.collider);
            Assert.True(Until(() => point.CurOccupyProgress == -1f, 3f));
            Assert.Equal(Color.white, tint.GetColor("_TintColor"));
            Assert.True(Until(() => point.CurOccupyProgress == -6f, 8f));
            Assert.Equal(Color.red, tint.GetColor("_TintColor"));
            // m_GroupScore[1] is the red camp's score.
            Assert.True(Until(() => PlayerGroup.GetPlayerGroup(1).m_GroupScore[1] == 1, 3f));
            point.SendMessage("OnTriggerExit", hero.collider);
            float held = point.CurOccupyProgress;
            Wait(2);
            // Off the point, the progress does not move.
            Assert.Equal(held, point.CurOccupyProgress);
            Assert.True(PlayerGroup.GetPlayerGroup(1).m_GroupScore[1] >= 3);

            hero.HPCur = 200;                                           // hurt in the fight
            // The server heals from its own record of the hero's hp, so that record is lowered
            // too, under the battle's lock.
            lock (me.battle) me.hp = 200f;
            spring.SendMessage("OnTriggerEnter", hero.collider);
            // 806 = 630 + 176: the full HP with the worn pieces.
            Assert.True(Until(() => !spring.renderer.enabled && hero.HPCur == 806f, 5f));
            Assert.True(Until(() => spring.renderer.enabled, 5f));
            RoleAttributeBase robot = SpawnPlayerInGroup.Instance.GetRole(me.battle.fighters[1].objid);
            hero.AccountSkillHit(robot.m_SkillControl.m_MainSkillComponent, 1, 1, 0, 1, 0);   // its shell reaching him
            float shot = 1.2f * HeroAttrHelper.GetHeroAttr(1).GetPDBase(1) * (1 - HeroAttrHelper.GetHeroAttr(1).GetPRBase(1));
            // The AI's shot is taken from the healed 806.
            Assert.True(Until(() => Math.Abs(hero.HPCur - (806f - shot)) < 1e-3, 5f));
        }
        finally
        {
            GameServer.BattleService.SpringCooldown = cooldown;
        }
    }

    // J39 online: a drop that reached the hero is picked up through the battle server (gold to the player), once
    [Fact]
    public void DropIsPickedUpOnceThroughTheBattleServer()
    {
        GameServer.Fighter me = Online("fld39", 101, PVE, 0, () => { });
        RoleAttributeBase hero = SpawnPlayerInGroup.Instance.GetRole(me.objid);
        PlayerInfo player = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
        // A gold drop of 30 with no items, under a uuid that the second pick reuses.
        DropItem gold = new DropItem { uuid = 7001, dropType = Drop.GoodsType.GT_Gold, dropNumMin = 30, itemId = new int[0] };

        hero.SyncDropInfo(new List<DropItem> { gold });             // the monster's drop, as its killer's client rolled it
        hero.SyncGetDropInfo(gold.uuid);                            // DropGoods, on reaching the hero
        Assert.True(Until(() => player.m_DropGold == 30, 5f));
        hero.SyncDropInfo(new List<DropItem> { gold });             // the same drop picked again
        hero.SyncGetDropInfo(gold.uuid);
        Wait(1);
        // A second pick of the same uuid adds no more gold.
        Assert.Equal(30, player.m_DropGold);
    }

    /// <summary>
    /// Set by Online, so Dispose leaves the battle only when one was entered.
    /// </summary>
    bool online;

    // the frames in step with the clock, as the battle server paces its waves and points in real seconds
    static bool Until(Func<bool> done, float seconds)
    {
        // Each pass runs one 1/30 s frame and then sleeps 30 ms, so game time keeps roughly in
        // step with the wall clock that the battle server counts its waves, points and cooldowns
        // by. The timeout is in real seconds, not frames.
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < seconds)
        {
            PlayerLoop.Step(1f / 30f);
            System.Threading.Thread.Sleep(30);
        }
        // The condition is checked once more after the loop, so a state reached on the last frame
        // before the timeout still counts.
        return done();
    }

    static void Wait(float seconds)
    {
        Until(() => false, seconds);
    }

    // the player in a battle the lobby opened (BattleNetTests.Enter; a kill target brings an AI), its map level also
    // holding what `field` builds
    GameServer.Fighter Online(string name, int mapId, int pvpPveFb, int gameMode, Action field, int killTarget = 0)
    {
        World.Boot();
        GameServer.Fighter me = BattleNetTests.Enter(name, mapId, pvpPveFb, killTarget, gameMode);
        online = true;
        Action<string> level = PlayerLoop.LevelLoader;
        PlayerLoop.LevelLoader = n =>
        {
            // The earlier loader still runs first, so the level is really loaded before this code
            // adds to it.
            level(n);
            // The loading scene is skipped, so `field` builds its objects only once, on the map's
            // own level.
            if (n == "Loading") return;
            GameObject prefab = Resources.Load("characters/" + HeroAttrHelper.GetHeroAttr(me.hero).prefabName) as GameObject;
            // The hero prefab of the online map needs a trap control for Q to switch to. It starts
            // disabled, as in HeroPrefab: skill mode until Q.
            if (!prefab.GetComponent<TrapSkillControl>()) prefab.AddComponent<TrapSkillControl>().enabled = false;
            field();
            // Collected again after `field`, because crystals built by `field` did not exist when
            // SpawnPlayerInGroup first looked for them.
            SpawnPlayerInGroup.Instance.campCrystals = UnityEngine.Object.FindObjectsOfType<CampCrystalAttribute>();   // the level's
        };
        Assert.True(BattleNetTests.Started(me));
        return me;
    }

    static string Hint(warGUIHintMessage hints)
    {
        return hints.messageItem[0].label.text;
    }

    // ---- the battle field ----
    readonly List<GameObject> scene = new List<GameObject>();

    // the level's scene objects, the HUD, and the local hero (hero_attr 2) that the game's single-player spawn puts at `at`
    PlayerInfo Battle(string traps, Vector3 at, bool pvp = false, int gameMode = 0, Action<GameObject> hud = null)
    {
        World.Boot();
        HeroPrefab();
        // Stand-alone rules for the single-player spawn. Dispose clears the flag again at 949.
        scene.Add(Placeholder.Create<ConfigSingle>(null, c => c.m_stand_alone = true).gameObject);
        // ReferenceEquals bypasses Unity's overloaded ==, so a new Netbase is made only when the
        // singleton was never set.
        if (ReferenceEquals(Netbase.Singleton, null)) Placeholder.Create<Netbase>();
        Netbase.Singleton.m_IsPvPMode = pvp ? GameValueDefine.PVP_PVE.PVP : GameValueDefine.PVP_PVE.PVE;   // as the lobby sets it
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        camera.AddComponent<CameraCon>().m_MainCameraPos = camera.transform;
        scene.Add(camera);

        GameObject gui = new GameObject("GUI");
        // The GUI is built inactive so that its components wake only at 683, after spawnTxt,
        // userHint and whatever `hud` adds are in place.
        gui.SetActive(false);
        gui.AddComponent<warGUIInPut>();
        warGUIcentre centre = gui.AddComponent<warGUIcentre>();
        centre.SpwanDesc = new GameObject("SpawnDesc");
        centre.SpwanDesc.transform.parent = gui.transform;
        centre.spawnTxt = Placeholder.Create<UILabel>("SpawnTxt", null, gui.transform);
        World.MiniMap(gui.transform);
        centre.userHint = Placeholder.Create<warGUIHintMessage>(null, h => h.messageItem = new[] { Placeholder.Create<warGUItimeLapseHideTxt>() }, gui.transform);
        if (hud != null) hud(gui);
        gui.SetActive(true);
        scene.Add(gui);

        StartPosition red = StartAt("Red", PlayerCamp.playerCamp.PC_Red, at);
        // The blue start mirrors the red one through the origin.
        StartPosition blue = StartAt("Blue", PlayerCamp.playerCamp.PC_Blue, -at);
        SpawnPlayerInGroup spawn = Placeholder.Create<SpawnPlayerInGroup>(null, s =>
        {
            s.m_StartPosition = new[] { red.gameObject, blue.gameObject };
            s.campCrystals = UnityEngine.Object.FindObjectsOfType<CampCrystalAttribute>();   // the level's, if it has one
        });
        scene.Add(spawn.gameObject);

        GameObject start = new GameObject("Local_SpawnPlayerInit");
        // Inactive for the same reason: Local_SpawnPlayerInit wakes at 706 with every field set.
        start.SetActive(false);
        Local_SpawnPlayerInit init = start.AddComponent<Local_SpawnPlayerInit>();
        init.spawnTime = 0;
        // Vocation 2 is hero_attr 2, the CrossbowBoy prefab of HeroPrefab.
        init.vocation = 2;
        init.trapListStr = traps;
        init.isPvP = pvp;
        init.pvpOrPve = pvp ? 1 : 2;
        init.gameMode = gameMode;
        init.m_SpawnPlayerInGroup = spawn;
        init.startPosition = red;
        start.SetActive(true);
        scene.Add(start);
        // the PVE top bar, on the panel the HUD shows once the hero is born: it starts after the spawn
        if (!pvp) Placeholder.Create<warGUIPveTc>(null, t => t.m_shakeObj.AddComponent<Animation>(), gui.transform);
        // spawnTime is 0, so these frames are enough for the hero to be born.
        Step(0.2f);
        PlayerInfo me = spawn.GetLocalPlayerInfo();
        scene.Add(me.m_RoleAttribute.gameObject);
        return me;
    }

    StartPosition StartAt(string name, PlayerCamp.playerCamp camp, Vector3 at)
    {
        StartPosition start = Placeholder.Create<StartPosition>(name, s => { s.m_PlayerCamp = camp; s.transform.position = at; });
        scene.Add(start.gameObject);
        return start;
    }

    // a trap grid of the level: 10 x 10 cells of 1 m from its frame's origin, aimed at through its collider
    TrapGridComponent Grid(TrapType type = TrapType.TT_Wall)
    {
        // Each prefab is registered once per path (843). The grid's own type decides which of them
        // it accepts.
        TrapPrefab<RS_TrapWallSting>("RT_WallSting", TrapType.TT_Wall);
        TrapPrefab<RS_TrapSting>("RT_Sting", TrapType.TT_Ground);
        TrapPrefab<RS_TrapSlow>("RT_Slow", TrapType.TT_Ground);
        GameObject frame = new GameObject("TrapGrids");
        scene.Add(frame);
        return Placeholder.Create<TrapGridComponent>("TrapGrid_Wall_01", g =>
        {
            g.m_TrapType = type;
            g.gameObject.AddComponent<MeshRenderer>();
            g.gameObject.AddComponent<BoxCollider>();
            g.gameObject.AddComponent<ObjAttribute>();
        }, frame.transform);
    }

    // the crosshair's ray hitting the target at a point (TargetPos's raycast; the stand-in's physics finds nothing)
    static RaycastHit Aim(Component target, Vector3 point)
    {
        RaycastHit hit = new RaycastHit();
        hit.point = point;
        hit.collider = target.GetComponent<Collider>();
        return hit;
    }

    static int[] Blocked(TrapGridComponent grid)
    {
        // Blocked cell indexes in ascending order, as the asserts list them.
        return Enumerable.Range(0, grid.TrapGrid.NumberOfCells).Where(grid.TrapGrid.IsBlocked).ToArray();
    }

    // a monster of a wave (a beggar of the first unless named) the level's spawn point brings in, as the server's
    // RPC_SyncMonster has it (MonsterSpawnTF.SyncMonster)
    MonsterAttribute Monster(Vector3 at, string name = "beggar", int wave = 0)
    {
        // Spawn point 0 is reused when the level is already built.
        MonsterSpawnTF spawn = MonsterSpawn.GetInstance(0) as MonsterSpawnTF ?? Level();
        int objid = RoleInfo.AllocateRoleID();
        // The monster is named by prefab name and wave. The objid is allocated here so it can be
        // looked up after the spawn's frames.
        spawn.SyncMonster(RoleInfo.SelfObjID, 0, objid, wave, (int)PlayerCamp.playerCamp.PC_Monster, name, 0, at, 0, 1);
        Step(0.2f);
        MonsterAttribute monster = (MonsterAttribute)RoleInfo.GetRoleInfo(objid).m_RoleAttribute;
        scene.Add(monster.gameObject);
        return monster;
    }

    // the PVE level's monster side: the spawn point of a map (101 unless named), the door it opens, the monsters' path and
    // the crystal
    MonsterSpawnTF Level(string spawnKey = "101_0")
    {
        MonsterPrefab("beggar", StaticData.MonsterPrefabID.MA_Beggar);
        MonsterPrefab("armor", StaticData.MonsterPrefabID.MA_Armor);
        MonsterPrefab("bosshorse", StaticData.MonsterPrefabID.MA_BossHorse);
        // One drop prefab for each kind, made only when the path does not load one yet.
        foreach (string goods in Drop.m_DropXMLList.Values)           // what a kill drops, a prefab a kind
            if (Resources.Load("assetbundles/DropSceneObj/" + goods) == null)
                Placeholder.ResourcePrefab("assetbundles/DropSceneObj/" + goods, go => go.AddComponent<DropGoods>());
        GameObject crystal = new GameObject("Crystal");
        crystal.transform.position = new Vector3(0, 0, 30);
        crystal.AddComponent<CampCrystalAttribute>().m_ObjAttributeType = ObjAttributeType.OAT_NPC;
        scene.Add(crystal);
        LinkedPointPathComponent path = Placeholder.Create<LinkedPointPathComponent>("Path", p =>
        {
            p.pathID = 1;
            p.m_PointTransform = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                p.m_PointTransform[i] = new GameObject("Point" + i).transform;
                p.m_PointTransform[i].parent = p.transform;
                // The points are (1, 0, 5), (1, 0, 17) and (1, 0, 29), the last just short of the
                // crystal at z 30.
                p.m_PointTransform[i].position = new Vector3(1, 0, 5 + 12 * i);
            }
        });
        scene.Add(path.gameObject);
        DoorCon door = Placeholder.Create<DoorCon>("Door", d =>
        {
            d.gameObject.AddComponent<Animation>();
            new GameObject("DoorMesh", typeof(SkinnedMeshRenderer)).transform.parent = d.transform;
        });
        scene.Add(door.gameObject);
        MonsterSpawnTF spawn = Placeholder.Create<MonsterSpawnTF>("MonsterSpawn", m =>
        {
            m.m_SpawnID = 0;
            m.m_SpawnKeyID = spawnKey;
            m.m_PointPath = new[] { path };
            m.m_MonsterTarget = crystal;
            m.Pve_door = door.gameObject;
        });
        scene.Add(spawn.gameObject);
        return spawn;
    }

    // ---- the prefabs the code loads, which the project lacks ----
    static GameObject hero;

    static void HeroPrefab()
    {
        const string path = "characters/CrossbowBoy";                // hero_attr 2
        // The cached prefab is reused only while it is alive and still the one this path loads.
        // Another test that registered its own hero at the path makes this rebuild it.
        if (hero && Resources.Load(path) == hero) return;             // other tests give this path their own hero
        hero = Placeholder.ResourcePrefab(path, go =>
        {
            go.AddComponent<CharacterController>();
            RoleAttribute role = go.AddComponent<RoleAttribute>();
            role.m_ObjAttributeType = ObjAttributeType.OAT_Player;
            role.m_StaticNickNamePrefab = Placeholder.Prefab<StaticTextEffect>().gameObject;
            role.m_NummberPrefab = Number();
            go.AddComponent<TrapSkillControl>().enabled = false;      // skill mode until Q
            go.AddComponent<RoleSkillControl>();
            go.AddComponent<BuffControl>();
            go.AddComponent<CDTimer>();
            go.AddComponent<PlayerInPut>();
            go.AddComponent<CharacterOperateDriving>();
            go.AddComponent<GameObjectQuote>();
            // Player AI and auto fighting are off; the hero acts only on input.
            go.AddComponent<AIOfCharacter>().enabled = false;
            go.AddComponent<AutoFighting>().enabled = false;
            new GameObject("MidTrans").transform.parent = go.transform;
        });
    }

    // a trap (the wall sting 10, the ground sting 1, the slow trap 4): its footprint, its skill (a burst hitting the
    // enemies within 2.5 m) and the brain that fires it when one enters its range
    static void TrapPrefab<T>(string name, TrapType type) where T : RS_SkillBase
    {
        string path = ResourcePath.GM_TRAP_PREFABS + name;
        if (Resources.Load(path) != null) return;
        Placeholder.ResourcePrefab(path, go =>
        {
            go.AddComponent<BoxCollider>().isTrigger = true;
            TrapAttributeComponent trap = go.AddComponent<TrapAttributeComponent>();
            trap.m_TrapType = type;
            trap.m_ObjAttributeType = ObjAttributeType.OAT_Trap;
            trap.m_NummberPrefab = Number();
            go.AddComponent<TrapObstacleComponent>();
            go.AddComponent<CharacterAnimation>();
            go.AddComponent<CDTimer>();
            go.AddComponent<SkillIncant>();
            go.AddComponent<SkillDischarge>();
            go.AddComponent<RoleSkillControl>();
            T skill = go.AddComponent<T>();
            skill.m_SkillHitKind = StaticData.SkillHitKind.SHK_OtherEnemy;
            skill.m_RealsePoint = StaticData.RealsePoint.LocalZero;
            skill.m_FirePiece = Burst(name + "Burst", 2.5f);
            go.AddComponent<TrapBrainBase>();
        });
    }

    // a monster of the spawn table: its attributes (monster_attr by its id), its walk along paths and its cut
    static void MonsterPrefab(string name, StaticData.MonsterPrefabID id)
    {
        string path = "assetbundles/MonPrefabs/" + name;
        if (Resources.Load(path) != null) return;
        Placeholder.ResourcePrefab(path, go =>
        {
            go.AddComponent<CharacterController>();
            MonsterAttribute monster = go.AddComponent<MonsterAttribute>();
            monster.m_MonsterPrefabID = id;
            monster.m_ObjAttributeType = ObjAttributeType.OAT_Monster;
            monster.m_NummberPrefab = Number();
            go.AddComponent<Locomotion_Point>();
            go.AddComponent<Drop>();
            go.AddComponent<Animation>();
            go.AddComponent<CharacterAnimation>();
            go.AddComponent<CDTimer>();
            BuffConfig buffs = go.AddComponent<BuffConfig>();
            // The slow trap's buff must be configured on the monster for the slow to apply.
            buffs.m_BuffIDs = new[] { StaticData.BuffIDs.Buff_TrapSlow };
            buffs.m_BuffPrefabs = new[] { Placeholder.Prefab("Buff_TrapSlow", b => b.AddComponent<Buff_TrapSlow>()) };
            go.AddComponent<BuffControl>().buffConfig = buffs;
            go.AddComponent<SkillIncant>();
            go.AddComponent<SkillDischarge>();
            go.AddComponent<RoleSkillControl>();
            RS_NormalCut cut = go.AddComponent<RS_NormalCut>();
            cut.m_SkillHitKind = StaticData.SkillHitKind.SHK_OtherEnemy;
            cut.m_RealsePoint = StaticData.RealsePoint.LocalZero;
            cut.m_FirePiece = Burst("Cut", 10);                       // it strikes from the ring 9 m around the crystal
        });
    }

    // a skill's burst: it goes off where it is made and hits the enemies within its range
    static FirePiece Burst(string name, float range)
    {
        PointPiece piece = null;
        Placeholder.Prefab(name, go =>
        {
            piece = go.AddComponent<PointPiece>();
            piece.m_PieceMaxLong = 0.1f;
            piece.m_EffectRange = range;
            // Empty arrays: no timed piece effects and no followers.
            piece.m_PieceEffectTimeArr = new float[0];
            piece.m_FollowEffect = new GameObject[0];
            piece.m_FollowEffectTransform = new Transform[0];
        });
        return piece;
    }

    // the damage number that pops up over a hurt role
    static GameObject Number()
    {
        return Placeholder.Prefab<NummberEffect>(null, n =>
        {
            n.gameObject.AddComponent<Animation>();
            // One clip serves both the random and the critical-hit animations.
            n.m_randomAmimation = n.m_CriticalHitAnimations = new[] { new AnimationClip { name = "NummberEffect" } };
        }).gameObject;
    }

    // ---- input and time ----
    static void Press(string button)
    {
        // The button must be in buttonsDown for the frame that follows, which is when the game
        // reads it as pressed.
        Input.buttonsDown.Add(button);
        PlayerLoop.Step(1f / 30f);
    }

    static void Step(float seconds)
    {
        // Runs about seconds × 30 frames, rounded up, give or take one from float rounding of the
        // sum. For example, Step(1.2f) is about 36 frames. The timings asserted below leave a
        // margin of a few frames for this.
        for (float t = 0; t < seconds; t += 1f / 30f) PlayerLoop.Step(1f / 30f);
    }

    // what the battle connection does with a server's message: calls the [RPC] method of that name on its receiver
    static void Rpc(MonoBehaviour target, string name, params object[] args)
    {
        // Invokes the named method, private or public. The name must match a single method, and
        // the arguments must match its parameter types exactly, so a float must be passed as 75.5f
        // and a long as 2000L. Otherwise Invoke throws.
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    public void Dispose()
    {
        // The online battle is left before the local objects go.
        if (online) BattleNetTests.Leave();
        SpawnPlayerInGroup spawn = SpawnPlayerInGroup.Instance;
        // Disconnecting the local player also drops its monster group; done while the spawn still
        // exists.
        if (spawn && spawn.GetLocalPlayerInfo() != null) spawn.OnPlayerDisconnected(RoleInfo.SelfObjID);   // drops its monster group
        foreach (GameObject go in scene) if (go) UnityEngine.Object.Destroy(go);
        foreach (DropGoods goods in UnityEngine.Object.FindObjectsOfType<DropGoods>()) UnityEngine.Object.Destroy(goods.gameObject);
        foreach (TrapGridComponent grid in TrapGridComponent.m_TrapGridList.ToArray())
            foreach (TrapInfo t in grid.m_TrapList.Values) if (t.m_RoleAttribute) UnityEngine.Object.Destroy(t.m_RoleAttribute.gameObject);
        // These statics outlive the test: stand-alone off, difficulty back to easy (an earlier RPC
        // may have set it), and no roles, camps or self ids left for the next test.
        ConfigSingle.stand_alone = false;
        MonsterSpawnTF.m_DifficultyMode = GameValueDefine.PVE_DIFFICULTY_MODE.EASY;
        RoleInfo.Clear();
        PlayerGroup.Clear();
        RoleInfo.SelfRoleID = -1;
        RoleInfo.SelfObjID = -1;
        // One frame, so the Destroy calls above take effect before the next test builds its field.
        PlayerLoop.Step(1f / 30f);
    }
}
