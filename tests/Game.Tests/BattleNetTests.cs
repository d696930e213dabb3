using System;
using GameServer;
using JALMENO.RPC;
using UnityEngine;
using Xunit;

// J35-J37: the battle connection, the game's Netbase against the stand-in battle server: loading, the wire, the session
public class BattleNetTests
{
    const int PVE = (int)GameValueDefine.PVP_PVE.PVE, PVP = (int)GameValueDefine.PVP_PVE.PVP;

    // J35: from the lobby's start, the client connects through Netbase, loads the map, logs into the group and starts
    [Fact]
    public void EnteringABattleLoadsTheMapAndStarts()
    {
        // Map 10000 with no kill target, so Enter adds no AI and only this player is in the
        // battle.
        Fighter me = Enter("bnet35", 10000, PVP);
        try
        {
            Assert.True(Started(me));
            warGUILoadingCard card = LoadingSceneAndRole.Instance.roleRedArr[0];
            // The loading card only reaches 100% once the map has loaded, so this waits for the
            // load rather than for the connection.
            Assert.True(World.Until(() => card.userProgress.text == "100%", 100f));
            Assert.Equal("10000", Application.loadedLevelName);
            Assert.Equal("bnet35", card.userNick.text);
            Assert.Equal(me.account.uid, RoleInfo.SelfRoleID);
            Assert.Equal(me.objid, RoleInfo.SelfObjID);
            Assert.Equal(new Vector3(0, 0, -10), SpawnPlayerInGroup.Instance.GetRole(me.objid).transform.position);
        }
        finally
        {
            Leave();
        }
    }

    // a refused entry: RPC_LoginFailed(error) reaches Netbase's handler, and the server closes the connection
    [Theory]
    [InlineData("token", "BATTLE_TOKEN_ERROR")]
    [InlineData("room", "BATTLE_NOT_FOUND")]
    public void EntryWithAWrongTokenOrRoomIsRefused(string wrong, string error)
    {
        string logged = null;
        // Only a log line mentioning LoginFailed is kept. The wait below needs both this line and
        // a closed connection.
        Application.LogCallback onLog = (text, stack, type) => { if (text.Contains("LoginFailed")) logged = text; };
        Fighter me = Enter("bnetno" + wrong, 101, PVE);
        LobbyUserInfo user = UserDataHelper.GetPrivateUserData();
        // Enter only starts the load. The client reads these fields when it connects while
        // World.Until steps, so changing them here still reaches the login. A "0" prefix makes the
        // token differ, and room -1 matches no battle.
        if (wrong == "token") user.startGameToken = "0" + user.startGameToken; else user.roomId = -1;
        Application.logMessageReceived += onLog;
        try
        {
            Assert.True(World.Until(() => logged != null && !global::Netbase.IsConnected(), 100f));
            Assert.EndsWith(error, logged);
            // The server never attached a peer to the refused fighter.
            Assert.Null(me.peer);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Leave();
        }
    }

    // J36: a chat line goes out through ObjectExtend, the server reads it and sends it to the battle, Netbase reads it
    // back to SpawnPlayerInGroup's handler; a call of no Protocol id, or to an object not registered, is dropped and
    // the calls after it still arrive
    [Fact]
    public void WireCarriesCallsBothWaysAndDropsBadOnes()
    {
        Fighter me = Enter("bnet36", 101, PVE);
        try
        {
            Assert.True(Started(me));
            // Both bad calls go out before the chat line, so the line's arrival shows the wire
            // kept reading past them.
            me.Send(1, (Call)9999, me.objid, "lost");
            me.Send(77, Call.RPC_SyncChatMessageClt, me.objid, "lost");
            SpawnPlayerInGroup.Instance.SengChatMessage("hi 你好");
            UILabel chat = warGUITalkPanel.Instance.TextBox;
            // The non-ASCII text checks that the line comes back through the wire's encoding
            // unchanged.
            Assert.True(World.Until(() => chat.text.EndsWith("\n[全体]bnet36:hi 你好"), 100f));
            Assert.DoesNotContain("lost", chat.text);
            Assert.True(global::Netbase.IsConnected());
        }
        finally
        {
            Leave();
        }
    }

    // J37, J45: both players are spawned and registered under their objids; the player's shell takes the AI's last HP: it
    // turns beast, a kill for the player (first blood on the HUD); its death when its time runs out scores for the killer's
    // camp, and reaching the room's kill target ends the battle with the prize in OnGameOver and the kill in the honours
    [Fact]
    public void KillsScoreAndTheKillTargetEndsTheBattle()
    {
        // A kill target of 1 makes Enter add the AI, and the first kill ends the battle.
        Fighter me = Enter("bnet37", 10000, PVP, 1);
        Fighter ai = me.battle.fighters[1];
        try
        {
            Assert.True(Started(me));
            SpawnPlayerInGroup spawn = SpawnPlayerInGroup.Instance;
            PlayerInfo robot = spawn.GetPlayerInfo(ai.objid);
            Assert.True(robot.IsRobot);
            Assert.Equal(PlayerCamp.playerCamp.PC_Blue, robot.m_Camp);
            object[] over = null;
            spawn.AddEventGameOver((result, exp, money, expPer, levUpExp, cj) => over = new object[] { result, exp, money, expPer, levUpExp, cj });

            RoleAttribute dead = (RoleAttribute)spawn.GetRole(ai.objid);
            // The battle object is also used by the server side, so its fighter's HP is changed
            // under its lock.
            lock (me.battle) ai.hp = 1f;                                     // worn down to its last HP
            // Fire is held only until the AI is dying, then released, so no further shots land
            // after the kill.
            FireButtonInit.SetFireButtonActive(true);
            Assert.True(World.Until(() => dead.m_LifeState == LifeState.LS_WaitDead, 100f));
            FireButtonInit.SetFireButtonActive(false);
            Assert.Equal(1, spawn.GetLocalPlayerInfo().KillCount);
            Assert.True(warGUIKillIcon.Instance.killIconItem[(int)warGUIKillIcon.KillType.firstblood].activeSelf);
            Assert.True(World.Until(() => over != null, 100f));
            Assert.Equal(LifeState.LS_Dead, dead.m_LifeState);
            Assert.Equal(new[] { 1, 1, 2, 0 }, PlayerGroup.GetPlayerGroup(1).m_GroupScore);
            Assert.Equal(new[] { 1, 2, 1 }, new[] { spawn.GetLocalPlayerInfo().KillCount, spawn.GetLocalPlayerInfo().Score, robot.DeadCount });
            // In order: result, exp, money, exp rate, level-up exp, cj.
            Assert.Equal(new object[] { 0, 50, 50, 1f, 100, string.Empty }, over);   // map 10000's prize in full
            Assert.Equal(50, spawn.GetLocalPlayerInfo().Money);
            Assert.Equal(5050, me.account.money);
        }
        finally
        {
            Leave();
        }
    }

    // the end of a PvE level: the client's RPC_PVEGameOver; won while the guard lives, with the map's prize at the
    // room's difficulty in full (half when lost)
    [Theory]
    [InlineData(100, 0, 80, 150, 3f)]
    [InlineData(0, 1, 40, 75, 0f)]
    public void PveLevelEndGivesTheResultOfTheGuardsHealth(int guardHp, int winOrLose, int exp, int money, float star)
    {
        // Game mode 1 here comes back as the mode in the result.
        Fighter me = Enter("bnetpve" + guardHp, 101, PVE, 0, 1);
        try
        {
            Assert.True(Started(me));
            object[] result = null;
            SpawnPlayerInGroup.Instance.OnPveGameOver += (w, e, m, team, kills, deaths, morph, help, guard, expPer, levUp, monsters, mapStar, map, mode, vipExp, vipMoney, cj) =>
                result = new object[] { w, e, m, kills, guard, monsters, mapStar, map, mode };
            // "1001,3;1002,2;" lists 3 + 2 = 5 monsters. Both the kills and the monsters in the
            // result come out as 5.
            SpawnPlayerInGroup.Instance.SendGameOver(guardHp, 35, "1001,3;1002,2;");
            Assert.True(World.Until(() => result != null, 100f));
            Assert.Equal(new object[] { winOrLose, exp, money, 5, guardHp, 5, star, 101, 1 }, result);
        }
        finally
        {
            Leave();
        }
    }

    // the server drops the connection, closed or reset: the client tears the battle down (ScenesDestoryControl) and the
    // server ends it
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ADroppedConnectionTearsTheBattleDown(bool reset)
    {
        Fighter me = Enter("bnetdrop" + reset, 101, PVE);
        try
        {
            Assert.True(Started(me));
            if (reset)
            {
                // BattlePeer exposes no socket, so its private field is read by reflection.
                System.Net.Sockets.Socket socket = (System.Net.Sockets.Socket)typeof(BattlePeer)
                    .GetField("socket", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(me.peer);
                // Lingering on with a zero timeout makes Close reset the connection instead of
                // closing it in order.
                socket.LingerState = new System.Net.Sockets.LingerOption(true, 0);
                socket.Close();
            }
            else
            {
                me.peer.Close();
            }
            // A destroyed Unity object tests false, so this waits for the battle scene's spawner
            // to be gone.
            Assert.True(World.Until(() => !SpawnPlayerInGroup.Instance && !global::Netbase.IsConnected(), 100f));
            Assert.False(global::Netbase.isFight);
            // The server has ended the battle and removed it.
            Assert.Null(BattleService.Find(me.battle.roomId));
        }
        finally
        {
            Leave();
        }
    }

    // J16: log in, open a room, pick a hero and its skill suite, put a battle item in its slot, start, and the
    // battle starts through the real Netbase with that hero and its loadout: worn pieces, battle item, traps, skills
    [Fact]
    public void LobbyRoomStartReachesTheBattleStart()
    {
        string error;
        Account account = Account.Login("bnet8", "pw", out error);
        account.openAvator = "1,1:2,1";
        LobbyUserInfo user = World.Login("bnet8");
        // Level 2 for skill 10 is what selectSkill shows as "2,0" below.
        account.skillLevels[10] = 2;
        RoomTests.RoomPanels();
        RoomTeamHelper.CleanData(true);
        Host();
        try
        {
            RoomAction.SendNewSingleAIRoom(10000, 0, 0, 10, 2);
            Assert.True(World.Until(() => UnityEngine.Object.FindObjectOfType<PvpRoomInfoSet>() != null
                && UnityEngine.Object.FindObjectOfType<PvpRoomInfoSet>().redPlayerInfo[0].playerName.text == "bnet8", 100f));
            RoomAction.SendChangeSuiteSkill(StaticData.RoleAct.CannonMan, 1, 1);
            Assert.True(World.Until(() => user.selectAvatar == StaticData.RoleAct.CannonMan, 100f));
            // Slot 0 holds the battle item, the one m_PropItems[0] is checked for after the start.
            PersonAction.SendFightUseProp(0, PacketItemHelper.GetItem0ByPropId(5001).itemUUID, 1);
            RoomAction.SendStartGame();
            Battle battle = null;
            Assert.True(World.Until(() => (battle = BattleService.Find(user.roomId)) != null, 100f));
            Assert.True(Started(battle.ByUid(user.UID)));
            PlayerInfo me = SpawnPlayerInGroup.Instance.GetLocalPlayerInfo();
            Assert.Equal(1, me.m_NewVocation);
            Assert.Equal(new[] { 1101, 1104, 1105 }, me.equips[StaticData.RoleAct.CannonMan].ConvertAll(e => e.propId));
            Assert.Equal(new[] { 5001, 5 }, new[] { me.m_PropItems[0].itemId, me.m_PropItems[0].cnt });
            Assert.Equal(new[] { 1, 10 }, me.m_TrapItemList.ConvertAll(t => t.trapId));
            Assert.Equal("2,0", me.selectSkill);                          // skills 10 (level 2) and 11 (not open)
        }
        finally
        {
            Leave();
            WindowHelper.SendNotifyEvent(GameEnum.ACTIVE.DESTROY);          // the room panel the start saved
            World.Step(0.1f);
            LoadLinkModel.Clear();
        }
    }

    // ---- shared setup ----

    // a player on hero 1 (CannonMan) in a battle the lobby opened (with an AI of hero 1 in the other camp for PvP when
    // kills are counted; with a battle item the player put into the hero's first slot in the lobby): the client in the state
    // RpcEntryGameBack leaves it, then the game's own UILoading.LoadingBattleScene
    internal static Fighter Enter(string name, int mapId, int pvpPveFb, int killTarget = 0, int gameMode = 0, int prop = 0)
    {
        string error;
        Account account = Account.Login(name, "pw", out error);
        account.openAvator = "1,1:2,1";
        account.selectAvator = 1;
        LobbyUserInfo user = World.Login(name);
        if (prop > 0)
        {
            PersonAction.SendFightUseProp(0, PacketItemHelper.GetItem0ByPropId(prop).itemUUID, 1);
            // Waits until the item is stored on the account, so the battle opened next reads it.
            Assert.True(World.Until(() => { lock (account) return account.BattleItems(1).StartsWith(prop + ","); }, 100f));
        }
        // A fresh room id for each battle, since roomIds is static and only grows, so
        // BattleService.Find never returns a battle an earlier test left.
        Battle battle = BattleService.Open(++roomIds, mapId, pvpPveFb, gameMode, 0, killTarget);
        Fighter me = battle.Add(account, 1, account.selectAvator, true, string.Empty);
        if (killTarget > 0)
        {
            battle.AddAI(2, 1, 0);
        }
        // The client connects with these values, so they must be set before the load below starts.
        user.battleIP = GameServer.Program.Host;
        user.battlePort = GameServer.Program.BATTLE_PORT;
        user.roomId = battle.roomId;
        user.startGameToken = battle.token;
        user.isFight = true;
        // Host must run before the load, because loading the map goes through LevelLoader and the
        // online Netbase.
        Host();
        UILoading.LoadingBattleScene(mapId, pvpPveFb);
        return me;
    }
    static long roomIds = 900000;

    // what the player and the host hold for a battle: the boot scene's Netbase (online), the hero prefab, the levels'
    // scripts
    static void Host()
    {
        // Netbase is created only once. Later tests reuse the one kept across loads.
        if (!global::Netbase.Singleton)
        {
            Placeholder.Create<Netbase>();
        }
        // Kept across scene loads, or the map's load would destroy the connection.
        UnityEngine.Object.DontDestroyOnLoad(global::Netbase.Singleton.gameObject);
        global::Netbase.Singleton.m_IsSingleMode = false;
        ConfigSingle.stand_alone = false;
        ScenesDestoryControl.conDisconnect = false;
        // A new hero prefab for each battle. Leave destroys it.
        heroes = new[] { HeroTests.CannonMan() };
        PlayerGroup.Clear();
        // Map and loading scenes are built by Level, because the project has no scene files.
        PlayerLoop.LevelLoader = Level;
    }
    static GameObject[] heroes;

    // RPC_Start has run on the client when the server gets its first RPC_CheckClock
    internal static bool Started(Fighter me)
    {
        // The fighter's clock stays below 0 until that first check arrives. The limit is 300
        // seconds of world time.
        return World.Until(() => me.clock >= 0, 300f);
    }

    // the "Loading" scene (kept through the map's load), then the map scene: its HUD, camera, start points and spawner
    static void Level(string name)
    {
        if (name == "Loading")
        {
            GameObject root = new GameObject("Loading");
            // Kept through the map's load. Leave destroys it by the name "Loading".
            UnityEngine.Object.DontDestroyOnLoad(root);
            Placeholder.Create<PvpLoad>().transform.parent = root.transform;
            Placeholder.Create<LoadingSceneAndRole>(null, s =>
            {
                // Three cards per camp. The first test reads the red camp's first card.
                s.roleRedArr = Cards(s.transform);
                s.roleBlueArr = Cards(s.transform);
            }).transform.parent = root.transform;
            Placeholder.Create<Loading>().transform.parent = root.transform;
            return;
        }
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        // The tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<CameraCon>().m_MainCameraPos = new GameObject("CameraPos").transform;
        camera.transform.parent = Scene("Map").transform;
        new GameObject("ScenesDestoryControl", typeof(ScenesDestoryControl)).transform.parent = Scene("Control").transform;
        Hud(Scene("Gui").transform);
        Placeholder.Create<warGUIStarting>().transform.parent = Scene("Starting").transform;
        Placeholder.Create<warGUITalkPanel>().transform.parent = Scene("Talk").transform;
        // The start points are listed red first, then blue. Each start's m_ID is its camp's value.
        GameObject[] starts = { StartPoint(PlayerCamp.playerCamp.PC_Red), StartPoint(PlayerCamp.playerCamp.PC_Blue) };
        Placeholder.Create<SpawnPlayerInGroup>(null, s => s.m_StartPosition = starts).transform.parent = Scene("Spawn").transform;
    }

    // the battle HUD: the hint line, the MP bar, the battle item slot, the relive window, the kill icons and their announcer,
    // the fire button
    static void Hud(Transform root)
    {
        GameObject gui = new GameObject("GUI", typeof(warGUIInPut), typeof(warGUIcentre), typeof(FireButtonInit));
        gui.transform.parent = root;
        World.MiniMap(gui.transform);
        warGUIcentre centre = gui.GetComponent<warGUIcentre>();
        centre.userHint = Placeholder.Create<warGUIHintMessage>(null, h => h.messageItem = new[] { Placeholder.Create<warGUItimeLapseHideTxt>(null, null, gui.transform) }, gui.transform);
        centre.promptlyReliveWnd = Placeholder.Create<warGUIPromptlyRelive>(null, r => r.reliveTickLabel = new UILabel[0], gui.transform).gameObject;
        Placeholder.Create<warGUIBlueenergyUpdate>(null, null, gui.transform);
        Placeholder.Create<warGUIPropIcon>(null, p => p.propIconList = new[] { Placeholder.Create<warGUIIcon>(null, null, gui.transform) }, gui.transform);
        // Five sound slots, left without clips.
        Placeholder.Create<BattleSceneAudio>(null, a => a.m_SoundsClip = new AudioClip[5], gui.transform);
        // Nine kill icons, one per KillType index that the HUD may show.
        Placeholder.Create<warGUIKillIcon>(null, k => k.killIconItem = Array.ConvertAll(new int[9], i => Placeholder.Create<Animation>(null, null, k.transform).gameObject), gui.transform);
    }

    // a root of the map scene, which the battle's end destroys (AddToDestoryControl)
    static GameObject Scene(string name)
    {
        return new GameObject(name, typeof(AddToDestoryControl));
    }

    static GameObject StartPoint(PlayerCamp.playerCamp camp)
    {
        StartPosition p = Placeholder.Create<StartPosition>(null, s => { s.m_ID = (int)camp; s.m_PlayerCamp = camp; });
        p.transform.parent = Scene("Start" + camp).transform;
        return p.gameObject;
    }

    static warGUILoadingCard[] Cards(Transform parent)
    {
        warGUILoadingCard[] cards = new warGUILoadingCard[3];
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i] = Placeholder.Create<warGUILoadingCard>();
            cards[i].transform.parent = parent;
        }
        return cards;
    }

    // the player leaves as the game's exit does (SpawnPlayerInGroup.OnExit); what the levels left goes with it
    internal static void Leave()
    {
        // Cleared first, so no level is built while the battle is being torn down.
        PlayerLoop.LevelLoader = null;
        if (SpawnPlayerInGroup.Instance)
        {
            // OnExit needs the battle scene. When entry was refused or the connection dropped,
            // there is none, and only the connection is closed.
            SpawnPlayerInGroup.Instance.OnExit();
        }
        else
        {
            global::Netbase.Singleton.Close();
        }
        // Lets the exit and the server's end of the battle run before the leftovers are removed.
        World.Step(0.5f);
        foreach (RoleAttributeBase role in UnityEngine.Object.FindObjectsOfType<RoleAttributeBase>())
        {
            // Roles the exit left in the scene would otherwise stay into the next test.
            UnityEngine.Object.Destroy(role.gameObject);
        }
        UnityEngine.Object.Destroy(GameObject.Find("Loading"));
        Array.ForEach(heroes, UnityEngine.Object.Destroy);
        RoleInfo.Clear();
        PlayerGroup.Clear();
        // Unity's Destroy takes effect at the end of a frame, so one more step clears the
        // destroyed objects.
        World.Step(0.1f);
    }
}
