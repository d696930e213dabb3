using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// J38-J41, J47: battle heroes that SpawnPlayerInGroup creates from the battle server's messages, run by the frame loop
// in stand-alone mode (ConfigSingle, as the guide maps), where the game's code runs the battle rules itself
public class HeroTests : IDisposable
{
    // J38: the joystick moves the hero (the camera follows), a jump lifts it, a roll dashes it; a remote player's sync
    // moves its copy
    [Fact]
    public void JoystickJumpRollAndRemoteSyncMoveHeroes()
    {
        // The left joystick is given a 100 × 100 rect, which the touch below is placed against.
        SpawnPlayerInGroup spawn = Battle(hud => hud.GetComponent<warGUIInPut>().m_JoystickLeftPrefab =
            Placeholder.Prefab<MoveJoystick_Mobile>(null, j => { j.m_RectSide = MoveJoystick_Mobile.Side.Joystick_left; j.m_RectWidth = j.m_RectHeight = 100; }));
        RoleAttribute me = Spawn(spawn, 100, 1, Vector3.zero, true);
        RoleAttribute other = Spawn(spawn, 101, 2, new Vector3(10, 0, 0), false);

        // x 90 is right of the rect's middle and y 50 is at its mid height, so the stick pushes
        // straight right: x grows, z stays.
        Input.touches.Add(new Touch { fingerId = 0, position = new Vector2(90, 50), phase = TouchPhase.Stationary });
        // Measuring starts after three frames, so the 30 that follow are exactly 1 s of movement
        // at 30 frames a second.
        Frames(3);
        Vector3 from = me.transform.position;
        Frames(30);
        // Touches are cleared before the next frames so the hero stops and the later checks start
        // from a hero at rest.
        Input.touches.Clear();
        Assert.Equal(Hero.rsBase, me.transform.position.x - from.x, 3);   // 1 s to the right at the hero's run speed
        Assert.Equal(from.z, me.transform.position.z, 3);
        Frames(3);
        // The 1.5 m height matches the LookAtX child the CannonMan prefab sets at 1.5 m above the
        // mesh.
        Vector3 behind = Camera.main.GetComponent<CameraCon>().m_MainCameraPos.position - me.transform.position;
        Assert.Equal(new Vector3(0, 1.5f, -5), behind);             // the camera follows its aim, 5 m behind

        from = me.transform.position;
        me.GetComponent<PlayerInPut>().SendMessage("JumpButtonDown");
        // Six frames are 0.2 s: mid-jump the hero is above 2 m and can't jump again.
        Frames(6);
        Assert.True(me.transform.position.y > 2f);
        Assert.False(me.m_Locomotion.IsCanJump());
        // Thirty-six frames, 1.2 s after the press, it has landed exactly where it rose and can
        // jump again.
        Frames(30);
        Assert.Equal(from, me.transform.position);
        Assert.True(me.m_Locomotion.IsCanJump());

        Input.buttonsDown.Add("Roll");
        // Five frames into the roll a second roll is refused; after 20 frames (0.67 s) it is
        // allowed again.
        Frames(5);
        Assert.False(me.m_Locomotion.IsCanRoll());
        Frames(15);
        Assert.True(me.m_Locomotion.IsCanRoll());
        Assert.InRange(me.transform.position.z - from.z, 5f, 5.7f);   // forward for m_RollTime (0.5 s, to the frame) at 10 m/s

        Sync(other, PlayerInPut.DirectionInput.MI_forward, new Vector3(10, 0, 1));
        Frames(30);
        Assert.Equal(10f, other.transform.position.x, 3);
        Assert.Equal(6f, other.transform.position.z, 0);           // corrected to the sent position, then 1 s forward
    }

    // J39: damage lowers HP, a potion from the HUD heals 30% and cools down, HP at zero kills (the relive panel names the
    // killer and counts down), and the hero lives again at the start position after his wait (stand-alone: no server)
    [Fact]
    public void DamagePotionDeathAndRevive()
    {
        SpawnPlayerInGroup spawn = Battle(hud =>
        {
            Placeholder.Create<warGUIPropIcon>(null, p => p.propIconList = new[] { Placeholder.Create<warGUIIcon>(null, null, hud.transform) }, hud.transform);
            hud.GetComponent<warGUIcentre>().promptlyReliveWnd = Placeholder.Create<warGUIPromptlyRelive>(null,
                r => r.reliveTickLabel = new[] { Placeholder.Create<UILabel>(null, null, hud.transform) }, hud.transform).gameObject;
        });
        RoleAttribute me = Spawn(spawn, 100, 1, Vector3.zero, true, "5001,0,3,1");
        RoleAttribute enemy = Spawn(spawn, 101, 2, new Vector3(0, 0, 20), false);
        RoleAttributeBase dead = null;
        // Subscribed before any damage, so the event seen is the death this test causes.
        me.OnRoleDeadEvent += r => dead = r;

        Assert.Equal(Hero.GetHPBase(1), me.m_HPMax);
        me.OnHurtHP(300, enemy, StaticData.SkillHitAttribute.SHA_Nature);
        Assert.Equal(me.m_HPMax - 300, me.HPCur);

        GameObject potion = warGUIPropIcon.Instance.propIconList[0].gameObject;
        Assert.Equal("5001", potion.name);
        float hp = me.HPCur;
        potion.SendMessage("OnClick");
        Assert.Equal(hp + me.m_HPMax * 0.3f, me.HPCur, 3);         // battle_items 5001: 30% of max HP
        hp = me.HPCur;
        potion.SendMessage("OnClick");
        Assert.Equal(hp, me.HPCur);
        Assert.Equal("战斗道具cd中，请稍后再使用", Hint());         // its 10 s cooldown

        // Hurting by the whole current HP brings it to zero.
        me.OnHurtHP(me.HPCur, enemy, StaticData.SkillHitAttribute.SHA_Nature);
        Assert.Equal(LifeState.LS_WaitDead, me.GetLifeState());    // the beast form, for m_AnimalMaxTime
        // 190 frames, 6.33 s at 30 frames a second.
        Frames(6 * 30 + 10);
        Assert.Equal(LifeState.LS_Dead, me.GetLifeState());
        Assert.Same(me, dead);
        // "hero101" is the name Spawn sends for objid 101, the enemy that dealt the hits.
        Assert.Equal("hero101", warGUIPromptlyRelive.Instance.killerName.text);
        Assert.Equal(1, spawn.GetLocalPlayerInfo().DeadCount);
        // After this relive message, 70 frames (2.33 s) leave 7.67 s of the 10 s countdown, which
        // the label shows as 7.
        Rpc(me, "RPC_Relive", 10f, 5);                             // the server's relive countdown and promptly price
        Frames(70);
        Assert.Equal("5", warGUIPromptlyRelive.Instance.promptlyReliveCostLabel.text);
        Assert.Equal("7", warGUIPromptlyRelive.Instance.reliveTickLabel[0].text);

        // 70 + 215 frames after the relive message is 9.5 s, still inside its 10 s, so the hero is
        // still dead.
        Frames(215);
        Assert.Equal(LifeState.LS_Dead, me.GetLifeState());
        Frames(15);                                                 // m_WaitReliveTime (10 s) after the death
        Assert.Same(me, spawn.GetRole(100));
        Assert.Equal(me.m_HPMax, me.HPCur);
        // The start position Battle places at (3, 0, 3).
        Assert.Equal(new Vector3(3, 0, 3), me.transform.position);
        Frames(20);
        Assert.Equal(LifeState.LS_Live, me.GetLifeState());
    }

    // J40: shortcut 2 casts the chain: incant, discharge, a projectile, the hit (damage by the skill's formula), cooldown
    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void ShortcutCastsChainThatHitsAndCoolsDown(int level)
    {
        SpawnPlayerInGroup spawn = Battle(null, level);
        RoleAttribute me = Spawn(spawn, 100, 1, Vector3.zero, true);
        // The shoot point sits 0.5 m ahead of the hero and the chain flies 15 m, so at 15.5 m the
        // enemy stands where it bursts.
        RoleAttribute enemy = Spawn(spawn, 101, 2, new Vector3(0, 0, 15.5f), false);
        // Subscribed before the cast, so hp[0] is the HP left by the chain's hit.
        List<float> hp = HPChanges(enemy);
        RS_SkillBase chain = me.m_SkillControl.GetSkillComponent(StaticData.RoleSkills.RS_AstrictChain);
        // Row 11 of the skill table is the chain whose damage ChainHurt computes.
        SkillItem table = SkillItemHelper.GetGameSkill(11);

        Input.buttonsDown.Add("ShortCut2");
        Frames(1);
        Assert.False(me.GetComponent<SkillIncant>().CanIncant());   // incanting for the table's 0.3 s
        Assert.Null(UnityEngine.Object.FindObjectOfType<LineFlyPiece>());
        Frames(10);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<LineFlyPiece>());
        Assert.False(me.GetComponent<SkillDischarge>().CanDischarge());
        // The press, the incant and this wait make 45 frames, 0.3 s of incant plus 1 s of flight
        // and a few frames for the burst.
        Frames(34);                                                 // 15 m at 15 m/s, then the burst
        Assert.Equal(enemy.m_HPMax - ChainHurt(level, Hero.GetPRBase(1)), hp[0], 3);

        // Level 0 and level 2 both run, so the upgrade's cooldown cut is checked against none.
        float cd = table.cdTime - table.GetUpLvlSubCD(level);
        // With the 45 frames already run, this brings the total to cd × 30 − 2 frames. The 21
        // frames that follow carry it past cd × 30.
        Frames((int)(cd * 30) - 47);
        Assert.Equal(GameEnum.SkillReturn.SR_ErrCD, chain.CheckCanUseSkill());
        Input.buttonsDown.Add("ShortCut2");
        Frames(1);
        Assert.Equal("该技能CD中，请稍等", Hint());
        Assert.True(me.GetComponent<SkillIncant>().CanIncant());
        Frames(20);
        Assert.Equal(GameEnum.SkillReturn.SR_OK, chain.CheckCanUseSkill());
    }

    // J41: the chain's hit roots its target with Buff_AstrictChain for 3.5 s: its moves don't move it, then they do
    [Fact]
    public void ChainRootsTheTargetForTheBuffsDuration()
    {
        SpawnPlayerInGroup spawn = Battle();
        RoleAttribute me = Spawn(spawn, 100, 1, Vector3.zero, true);
        RoleAttribute enemy = Spawn(spawn, 101, 2, new Vector3(0, 0, 15.5f), false);
        List<float> hp = HPChanges(enemy);
        Input.buttonsDown.Add("ShortCut2");
        // Steps one frame at a time and stops at the first HP change, so the frame counts below
        // start at the hit.
        for (int i = 0; i < 60 && hp.Count == 0; i++) Frames(1);
        Assert.True(enemy.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_AstrictChain));
        Assert.False(enemy.CanMove());

        // The move asks to go right from where the enemy stands, so any change of x comes from the
        // move.
        Sync(enemy, PlayerInPut.DirectionInput.MI_right, enemy.transform.position);
        // 95 frames (3.17 s) are still inside the 3.5 s root; with the 15 below, 110 frames (3.67
        // s) are past it.
        Frames(95);
        Assert.Equal(0f, enemy.transform.position.x);
        Frames(15);                                                 // 3.5 s after the hit
        Assert.False(enemy.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_AstrictChain));
        Assert.True(enemy.CanMove());
        Frames(30);
        // One second of moving right once the root has ended.
        Assert.True(enemy.transform.position.x > 4f);
    }

    // J41 stand-alone: the speed potion from the HUD (battle_items.xml 5003, a buff item: Buff_ChangeMoveSpd with the
    // item's values, +50%, for 5 s) moves the hero at 1.5 × its run speed while the buff lasts, then at its run speed again
    [Fact]
    public void SpeedPotionFromTheHudMovesTheHeroFasterForItsTime()
    {
        SpawnPlayerInGroup spawn = Battle(hud => Placeholder.Create<warGUIPropIcon>(null,
            p => p.propIconList = new[] { Placeholder.Create<warGUIIcon>(null, null, hud.transform) }, hud.transform));
        RoleAttribute me = Spawn(spawn, 100, 1, Vector3.zero, true, "5003,0,2,1");
        // Holds forward for the whole test. The finally removes the axis so later tests don't
        // inherit it.
        Input.axes["Vertical"] = 1f;
        try
        {
            Assert.Equal(Hero.rsBase, HeroNetTests.Pace(me), 3);
            warGUIPropIcon.Instance.propIconList[0].gameObject.SendMessage("OnClick");
            Assert.True(me.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_ChangeMoveSpd));
            Assert.Equal(1.5f * Hero.rsBase, HeroNetTests.Pace(me), 3);
            // 150 frames, the buff's 5 s.
            Frames(5 * 30);
            Assert.False(me.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_ChangeMoveSpd));
            Assert.Equal(Hero.rsBase, HeroNetTests.Pace(me), 3);
        }
        finally
        {
            Input.axes.Remove("Vertical");
        }
    }

    // a defence buff (as battle item effect 6 adds it) raises armor by its share for its duration, which lowers a hit by the
    // damage formula; added again it starts its time anew without stacking; at its end the armor is what it was
    [Fact]
    public void DefenceBuffRaisesArmorForItsDurationWithoutStacking()
    {
        SpawnPlayerInGroup spawn = Battle();
        RoleAttribute me = Spawn(spawn, 100, 1, Vector3.zero, true);
        RoleAttribute enemy = Spawn(spawn, 101, 2, new Vector3(0, 0, 15.5f), false);
        List<float> hp = HPChanges(enemy);
        float armor = Hero.GetPRBase(1);
        Assert.Equal(armor, enemy.m_Armor, 5);

        // Four seconds and a share of 0.5: the armor goes to 1.5 times its base.
        enemy.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Item_AddDefence, 4f, enemy, 0.5f);
        Assert.Equal(armor * 1.5f, enemy.m_Armor, 5);
        // Sixty frames (2 s) into the first buff, it is added again and the armor stays at 1.5
        // times, not 2 times.
        Frames(60);
        enemy.m_BuffControl.AddBuff(StaticData.BuffIDs.Buff_Item_AddDefence, 4f, enemy, 0.5f);
        Assert.Equal(armor * 1.5f, enemy.m_Armor, 5);

        Input.buttonsDown.Add("ShortCut2");
        Frames(45);
        // The hit is taken with the raised armor.
        Assert.Equal(enemy.m_HPMax - ChainHurt(1, armor * 1.5f), hp[0], 3);
        // 45 + 65 = 110 frames (3.67 s) after the second add, but 170 frames (5.67 s) after the
        // first. The buff still being there shows the second add restarted its 4 s.
        Frames(4 * 30 - 55);
        Assert.True(enemy.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_Item_AddDefence));
        // Now 130 frames (4.33 s) after the second add, past its 4 s.
        Frames(20);
        Assert.False(enemy.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_Item_AddDefence));
        Assert.Equal(armor, enemy.m_Armor, 5);
    }

    // a burst hurts all within its range less the farther they are: by (distance - 2) / 5 of the hit, none beyond 5
    [Theory]
    [InlineData(3f)]
    [InlineData(6f)]
    public void BurstHurtsLessWithDistance(float past)
    {
        SpawnPlayerInGroup spawn = Battle();
        RoleAttribute me = Spawn(spawn, 100, 1, Vector3.zero, true);
        RoleAttribute enemy = Spawn(spawn, 101, 2, new Vector3(0, 0, 15.5f + past), false);
        List<float> hp = HPChanges(enemy);
        Input.buttonsDown.Add("ShortCut2");
        Frames(45);                                                 // the chain bursts at 15 m, 1.5 m above the ground
        // past 3 gives √(2.25 + 9) ≈ 3.35 m, a share of 1 − 1.35 / 5 ≈ 0.73 of the hit. past 6
        // gives ≈ 6.18 m, beyond 5, so no damage.
        float distance = Mathf.Sqrt(1.5f * 1.5f + past * past);
        float hurt = distance < 5 ? ChainHurt(1, Hero.GetPRBase(1)) * (1 - (distance - 2) / 5) : 0;
        // An enemy the burst doesn't reach raises no HP update, so its current HP is compared
        // instead.
        Assert.Equal(enemy.m_HPMax - hurt, hp.Count > 0 ? hp[0] : enemy.HPCur, 3);
    }

    // J47: an AI hero (a robot the server assigns to this client) picks the enemy that enters its range and attacks it
    [Fact]
    public void AiHeroPicksItsTargetAndAttacks()
    {
        SpawnPlayerInGroup spawn = Battle();
        // Twelve meters from the robot, within the chain's 15 m range.
        RoleAttribute me = Spawn(spawn, 100, 1, new Vector3(0, 0, 12), true);
        // robot makes Spawn send roleID 0 and the robot flag, with no props.
        RoleAttribute robot = Spawn(spawn, 101, 2, Vector3.zero, false, "", true);
        Rpc(spawn, "RPC_Start");
        Assert.True(robot.GetComponent<AIOfCharacter>().enabled);
        List<float> hp = HPChanges(me);

        robot.transform.FindChild("MidTrans").SendMessage("OnTriggerEnter", me.collider);   // physics: me within its range
        Frames(5 * 30);
        Assert.Equal(AIOfCharacter.Strategy.fighting, robot.GetComponent<AIOfCharacter>().CurrentDecision);
        Assert.True(hp.Count > 0 && hp[0] < me.m_HPMax);
        // The robot's attack was the chain, which roots what it hits.
        Assert.True(me.m_BuffControl.ContainBuff(StaticData.BuffIDs.Buff_AstrictChain));
    }

    // the chain's damage from level-1 CannonMan on level-1 CannonMan: the skill's ratios, raised by the caster's skill level,
    // times its physical and magic attack, less the target's armor and resistance (all from the tables)
    static float ChainHurt(int level, float armor)
    {
        SkillItem skill = SkillItemHelper.GetGameSkill(11);
        // Armor and resistance act as fractions: an armor of 0.2 keeps 80% of the physical part.
        return skill.hurtP * (1 + skill.GetUpLvlAddHurt(level) / 100) * Hero.GetPDBase(1) * (1 - armor)
            + skill.hurtM * (1 - skill.GetUpLvlSubMp(level) / 100) * Hero.GetMDBase(1) * (1 - Hero.GetMRBase(1));
    }

    static HeroAttrDefault Hero { get { return HeroAttrHelper.GetHeroAttr(1); } }

    static List<float> HPChanges(RoleAttributeBase role)
    {
        List<float> hp = new List<float>();
        // Records every HP update in order. Only changes after this call are seen, so subscribe
        // before the action being checked.
        role.OnRoleUpdateHP += (go, cur, max) => hp.Add(cur);
        return hp;
    }

    // what the HUD shows the player last
    static string Hint()
    {
        // Battle builds the hint with a single message item, so item 0 is the one the HUD last
        // wrote.
        return warGUIcentre.Instance.userHint.messageItem[0].label.text;
    }

    // a remote client's move, relayed by the battle server to this hero's copy
    static void Sync(RoleAttributeBase hero, PlayerInPut.DirectionInput dir, Vector3 pos)
    {
        Rpc(hero.GetComponent<CharacterOperateDriving>(), "RPC_OnDirectionInputChanged", (int)dir, pos, Quaternion.identity);
    }

    // ---- the battle map's scene objects and HUD ----
    readonly List<GameObject> scene = new List<GameObject>();
    /// <summary>
    /// These fields keep the shared lobby user's and Netbase's state so Dispose can put it back
    /// after the test.
    /// </summary>
    int guideId, roleLevel;                                         // the lobby user's, and the battle mode, as they were
    Dictionary<StaticData.RoleAct, List<SkillItem>> userSkill;
    GameValueDefine.PVP_PVE mode;

    SpawnPlayerInGroup Battle(Action<GameObject> hud = null, int skillLevel = 1)
    {
        World.Boot();
        LobbyUserInfo user = UserDataHelper.GetPrivateUserData();   // the lobby's user: guides done, skills at skillLevel,
        AvatorItemHelper.InitAvatorEquip(string.Empty, true);       // no pieces worn
        guideId = user.guideId;
        roleLevel = user.roleLevel;
        userSkill = user.userSkill;
        // The user's skills are replaced so only the ones InitSkill adds below exist; Dispose
        // restores the old set.
        user.userSkill = new Dictionary<StaticData.RoleAct, List<SkillItem>>();
        user.guideId = 0x3FFFFFFF;
        user.roleLevel = 1;
        // Skills 10 and 11 get skillLevel. 11 is the chain row ChainHurt reads.
        user.InitSkill("1,0,10:" + skillLevel + ",11:" + skillLevel, string.Empty);

        // Dispose clears ConfigSingle.stand_alone again, since later tests share it.
        scene.Add(Placeholder.Create<ConfigSingle>(null, c => c.m_stand_alone = true).gameObject);
        // ReferenceEquals finds only a true null. A Netbase already destroyed but still referenced
        // is not replaced, unlike with Unity's ==.
        if (ReferenceEquals(Netbase.Singleton, null)) Placeholder.Create<Netbase>();
        mode = Netbase.Singleton.m_IsPvPMode;
        Netbase.Singleton.m_IsPvPMode = GameValueDefine.PVP_PVE.PVP;
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        // The tag lets Camera.main find this camera, as JoystickJumpRollAndRemoteSyncMoveHeroes
        // uses it.
        camera.tag = "MainCamera";
        camera.AddComponent<CameraCon>().m_MainCameraPos = new GameObject("CameraPos").transform;
        scene.Add(camera);
        scene.Add(camera.GetComponent<CameraCon>().m_MainCameraPos.gameObject);
        scene.Add(new GameObject("UICamera", typeof(Camera), typeof(UICamera)));
        scene.Add(Placeholder.Create<LoadingSceneAndRole>().gameObject);
        GameObject gui = new GameObject("GUI", typeof(warGUIInPut), typeof(warGUIcentre));
        gui.GetComponent<warGUIcentre>().userHint = Placeholder.Create<warGUIHintMessage>(null,
            h => h.messageItem = new[] { Placeholder.Create<warGUItimeLapseHideTxt>(null, null, gui.transform) }, gui.transform);
        World.MiniMap(gui.transform);
        scene.Add(gui);
        scene.Add(Placeholder.Create<warGUIStarting>().gameObject);
        // Runs after the GUI's own parts exist, so a test can add its HUD pieces to them.
        if (hud != null) hud(gui);
        StartPosition start = Placeholder.Create<StartPosition>(null, p => p.transform.position = new Vector3(3, 0, 3));
        SpawnPlayerInGroup spawn = Placeholder.Create<SpawnPlayerInGroup>(null, s => s.m_StartPosition = new[] { start.gameObject });
        scene.Add(start.gameObject);
        scene.Add(spawn.gameObject);
        // Lets the new objects' Start methods run before any hero is spawned.
        Frames(3);
        return spawn;
    }

    // the battle server's RPC_SyncPlayerCamp then RPC_SyncPlayerRole for a hero of hero_attr 1 (a robot has roleID 0)
    RoleAttribute Spawn(SpawnPlayerInGroup spawn, int objid, int camp, Vector3 pos, bool local, string props = "", bool robot = false)
    {
        // xUnit makes a new test object for each test, so the prefab is built once per test and
        // Dispose destroys it.
        if (!hero) hero = CannonMan();
        // objid 100 gives roleID 1100; robots always get 0.
        long roleID = robot ? 0 : 1000 + objid;
        // Set before the messages, so the spawn can know this hero as the local one.
        if (local) RoleInfo.SelfRoleID = roleID;
        Rpc(spawn, "RPC_SyncPlayerCamp", roleID, objid, camp, string.Empty, local, props, string.Empty,
            1, (int)GameValueDefine.PVP_MODE.SLAUGHTER, 0, 0, 600f, string.Empty);
        Rpc(spawn, "RPC_SyncPlayerRole", objid, "hero" + objid, pos, 0, 1, 0, 0, 0, 0, 0, 0, 1, 0, 0, robot ? 1 : 0);
        Frames(20);                                                 // created, then out of its spawn protection
        return (RoleAttribute)spawn.GetRole(objid);
    }

    static void Frames(int n)
    {
        // A fixed step of 1/30 s: every frame count in these tests converts at 30 frames a second.
        for (int i = 0; i < n; i++) PlayerLoop.Step(1f / 30f);
    }

    // what the battle connection does with a message: calls the [RPC] method of that name on its receiver
    static void Rpc(MonoBehaviour target, string name, params object[] args)
    {
        // NonPublic lets private RPC methods be found. A missing name makes GetMethod return null
        // and Invoke throw; an overloaded name throws AmbiguousMatchException.
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
    }

    // ---- the hero prefab "characters/CannonMan" (hero_attr 1), which the project lacks, as a hero prefab is made ----
    GameObject hero;

    internal static GameObject CannonMan()
    {
        return Placeholder.ResourcePrefab("characters/CannonMan", Serialized(prefab =>
        {
            prefab.AddComponent<CharacterController>();
            // Disabled like the other driver components below, so only what the battle turns on
            // moves the hero.
            prefab.AddComponent<NavMeshAgent>().enabled = false;
            RoleAttribute role = prefab.AddComponent<RoleAttribute>();
            role.m_ObjAttributeType = ObjAttributeType.OAT_Player;
            role.m_NummberPrefab = Placeholder.Prefab<NummberEffect>(null, n =>
            {
                n.gameObject.AddComponent<Animation>();
                n.m_randomAmimation = n.m_CriticalHitAnimations = new[] { new AnimationClip { name = "NummberEffect" } };
            }).gameObject;
            role.m_StaticNickNamePrefab = Placeholder.Prefab<StaticTextEffect>().gameObject;
            prefab.AddComponent<CDTimer>();
            BuffConfig buffs = prefab.AddComponent<BuffConfig>();
            buffs.m_BuffIDs = new[] { StaticData.BuffIDs.Buff_AstrictChain, StaticData.BuffIDs.Buff_Item_AddDefence,
                StaticData.BuffIDs.Buff_ChangeMoveSpd };
            // Entry for entry these match the IDs above: Buff_Item_AddDefence is made from
            // Buff_ChangeDefence.
            buffs.m_BuffPrefabs = new[] { Buff<Buff_AstrictChain>(), Buff<Buff_ChangeDefence>(), Buff<Buff_ChangeMoveSpd>() };
            prefab.AddComponent<BuffControl>().buffConfig = buffs;
            prefab.AddComponent<SkillIncant>();
            prefab.AddComponent<SkillDischarge>();
            RoleSkillControl skills = prefab.AddComponent<RoleSkillControl>();
            skills.m_RoleAttribute = role;
            RS_ArtilleryShell shell = prefab.AddComponent<RS_ArtilleryShell>();
            shell.m_DefaultSkill = true;
            // The main shell reaches 10 m at 20 m/s; the chain below reaches 15 m at 15 m/s.
            shell.m_BestDischargeRangeMax = 10;
            shell.m_FirePiece = Piece("ArtilleryShell", 20);
            skills.m_MainSkillComponent = shell;
            RS_AstrictChain chain = prefab.AddComponent<RS_AstrictChain>();
            chain.m_SkillState = StaticData.SkillState.SS_InitiativePromptly;   // a shortcut skill fires when pressed
            chain.m_BestDischargeRangeMax = 15;
            chain.m_FirePiece = Piece("AstrictChain", 15);
            prefab.AddComponent<PlayerInPut>().enabled = false;
            CharacterOperateDriving driving = prefab.AddComponent<CharacterOperateDriving>();
            GameObjectQuote quote = prefab.AddComponent<GameObjectQuote>();
            MessageForAI message = prefab.AddComponent<MessageForAI>();
            // Starts off. AiHeroPicksItsTargetAndAttacks checks that RPC_Start turns it on for a
            // robot.
            prefab.AddComponent<AIOfCharacter>().enabled = false;
            AutoFighting fighting = prefab.AddComponent<AutoFighting>();
            fighting.enabled = false;

            GameObject mesh = Child(prefab, "PlayerMesh", Vector3.zero);
            mesh.AddComponent<SkinnedMeshRenderer>();
            // This 1.5 m height is the camera's aim height and the height the chain bursts at.
            GameObject aim = Child(mesh, "LookAtX", new Vector3(0, 1.5f, 0));
            GetLookAtX lookAt = aim.AddComponent<GetLookAtX>();
            lookAt.role = role;
            lookAt.m_HitPosition = Child(aim, "HitPosition", Vector3.zero);
            // Half a meter ahead, so a 15 m flight ends 15.5 m from the hero.
            lookAt.m_ShootPosition = Child(aim, "ShootPosition", new Vector3(0, 0, 0.5f));
            lookAt.m_TargetPosition = Child(aim, "TargetPosition", new Vector3(0, 0, 30));
            role.m_LookAtXSystem = lookAt;
            shell.m_realsePointTransform = chain.m_realsePointTransform = lookAt.m_ShootPosition.transform;
            quote.LookAt = driving.m_LookAt = aim;
            quote.CharacterMesh = mesh;
            fighting.PlayerMesh = mesh.transform;
            fighting.LookAtX = aim.transform;
            GameObject range = Child(prefab, "MidTrans", Vector3.zero);
            // The trigger sphere is the AI's range. AiHeroPicksItsTargetAndAttacks sends its
            // OnTriggerEnter by hand instead of stepping physics.
            range.AddComponent<SphereCollider>().isTrigger = true;
            message.m_RangeCollider = range.AddComponent<AIRangeTrigger>();
            message.m_RangeCollider.messageForAI = message;
        }), false);
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Buff<T>() where T : BuffBase
    {
        // The buff prefab is named after its class.
        return Placeholder.Prefab(typeof(T).Name, go => go.AddComponent<T>());
    }

    // a projectile: flies straight ahead for the skill's distance, then bursts
    static FirePiece Piece(string name, float speed)
    {
        LineFlyPiece piece = null;
        // The component is captured inside the build callback, since Prefab's own result isn't
        // used here.
        Placeholder.Prefab(name, Serialized(go => (piece = go.AddComponent<LineFlyPiece>()).m_PieceSpd = speed));
        return piece;
    }

    // Unity's serializer leaves no array of a prefab's scripts null
    static Action<GameObject> Serialized(Action<GameObject> build)
    {
        return go =>
        {
            build(go);
            // Children and inactive objects are included. Only public instance fields are filled;
            // a private serialized array stays as it is.
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
                foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.FieldType.IsArray && f.GetValue(b) == null) f.SetValue(b, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        };
    }

    public void Dispose()
    {
        SpawnPlayerInGroup spawn = SpawnPlayerInGroup.Instance;
        // Heroes spawned during the test are destroyed with the scene.
        if (spawn) foreach (PlayerInfo p in spawn.m_PlayerInfo.Values) if (p.m_RoleAttribute) scene.Add(p.m_RoleAttribute.gameObject);
        // Object.Destroy takes effect at the end of the frame, which is why Dispose steps one
        // frame last.
        foreach (GameObject go in scene) UnityEngine.Object.Destroy(go);
        ConfigSingle.stand_alone = false;
        // userSkill is null when Battle never ran, and there is nothing to restore.
        if (userSkill != null)
        {
            LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
            user.guideId = guideId;
            user.roleLevel = roleLevel;
            user.userSkill = userSkill;
            Netbase.Singleton.m_IsPvPMode = mode;
        }
        RoleInfo.Clear();
        PlayerGroup.Clear();
        RoleInfo.SelfRoleID = -1;
        RoleInfo.SelfObjID = -1;
        Input.touches.Clear();
        // true allows destroying an asset, which the prefab counts as.
        UnityEngine.Object.DestroyImmediate(hero, true);            // Resources.Load gives no such prefab outside these tests
        Frames(1);
    }
}
