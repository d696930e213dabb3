using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The shared parts the jobs stand on: NGUI wiring, tabs, the notify events, outside libraries, pooling, bundles, analytics
public class InfraTests
{
    /// <summary>
    /// Runs routine as a nested coroutine, then calls done, so a test can wait on its end.
    /// </summary>
    static IEnumerator Run(IEnumerator routine, System.Action done)
    {
        yield return routine;
        done();
    }

    static T Child<T>(Component parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    // J2: the IP setting: its buttons are wired through UIEventListener to SetIpConfig, whose OK copies the typed IP
    // into the label, PlayerPrefs "ip" and the login IP
    [Fact]
    public void SetIpConfigOkSetsTheLoginIp()
    {
        World.Boot();
        string loginIP = ServerConfig.Instance.loginIP;
        // A null default tells "no saved ip" apart from a saved one, so the finally deletes the
        // key rather than writing one.
        string savedIP = PlayerPrefs.GetString("ip", null);
        SetIpConfig config = Placeholder.Create<SetIpConfig>();
        try
        {
            config.setIPBtn.SendMessage("OnClick");
            Assert.True(config.ipPanel.activeSelf);
            Assert.Equal(loginIP, config.ipInput.text);

            config.ipInput.text = "10.0.0.7";
            config.okBtn.SendMessage("OnClick");
            Assert.False(config.ipPanel.activeSelf);
            Assert.Equal("10.0.0.7", config.currentIP.text);
            Assert.Equal("10.0.0.7", PlayerPrefs.GetString("ip"));
            Assert.Equal("10.0.0.7", ServerConfig.Instance.loginIP);
        }
        finally
        {
            ServerConfig.Instance.loginIP = loginIP;
            if (savedIP == null) PlayerPrefs.DeleteKey("ip");
            else PlayerPrefs.SetString("ip", savedIP);
            Object.Destroy(config.gameObject);
        }
    }

    // J22: the person panel's two TabBar siblings: the first opens its content at start, a click on the second opens
    // the hero browser (OnOpenContent) and closes the first
    [Fact]
    public void PersonInfoTabsSwitchTheirContent()
    {
        World.Login("infratabs");
        GameObject root = new GameObject("PersonInfoWnd");
        // Kept inactive while the panels and tabs are wired, so their Awake and Start run only
        // once everything is set, on activation.
        root.SetActive(false);
        PersonInfoPanel info = Placeholder.Create<PersonInfoPanel>(null, p => p.transform.parent = root.transform);
        PersonHeroBrowerPanel heroes = Placeholder.Create<PersonHeroBrowerPanel>(null, p =>
        {
            p.transform.parent = root.transform;
            p.hero.skills = new[] { Child<UITexture>(p.hero, "Skill1"), Child<UITexture>(p.hero, "Skill2") }; // the row's skill icons
        });
        GameObject tabs = new GameObject("Tabs");
        tabs.transform.parent = root.transform;
        // Left at its default type, this first tab is the one opened at start.
        Placeholder.Create<PersonInfoTab>("InfoTab", t => { t.transform.parent = tabs.transform; t.content = info; });
        PersonInfoTab heroTab = Placeholder.Create<PersonInfoTab>("HeroTab", t => { t.transform.parent = tabs.transform; t.content = heroes; t.type = PersonInfoTab.InfoType.Hero; });
        try
        {
            root.SetActive(true);
            World.Step(0.2f);
            Assert.True(info.gameObject.activeSelf);
            Assert.False(heroes.gameObject.activeSelf);
            Assert.Equal("infratabs", info.nick.text);

            heroTab.gameObject.SendMessage("OnClick");
            World.Step(0.3f);
            Assert.False(info.gameObject.activeSelf);
            Assert.True(heroes.gameObject.activeSelf);
            Assert.Equal("1/2", heroes.heroCnt.text);
            Assert.Equal(2, heroes.contentGrid.transform.childCount);
        }
        finally
        {
            Object.Destroy(root);
            World.Step(0.1f);
        }
    }

    // J23: the skill table's upgrade columns are split with StringUtil (',' per level, '|' per description)
    [Fact]
    public void SkillUpgradeColumnsParseThroughStringUtil()
    {
        World.Boot();
        SkillItem skill = SkillItemHelper.GetGameSkill(10);
        Assert.Equal("200", skill.GetUpNeedMny(2));
        Assert.Equal("20", skill.GetUpNeedRmb(2));
        Assert.Equal(30f, skill.GetUpLvlAddHurt(2, true));
        Assert.Equal("伤害+10\n法力-1\n冷却-0.2\n", skill.GetUpLvlDesc(1));
        Assert.True(skill.IsMaxLvl(2));
    }

    // J24: a packet push and a use answer reach PacketPanel.FlushPacket through FLUSH_PACKET (UPDATE, uuid, ','):
    // the row shows the count, and the use takes one off the item of that uuid until it is gone
    [Fact]
    public void PacketPushAndUseReachThePacketPanel()
    {
        World.Boot();
        PacketPanel panel = Placeholder.Create<PacketPanel>(null, p =>
        {
            p.sellBtn.AddComponent<BoxCollider>();
            p.useBtn.AddComponent<BoxCollider>();
        });
        const long uuid = 880001;
        string item = uuid + "," + new string(new[] { (char)(5001 + 128), (char)(2 + 128), (char)128 }) + ",3,2";
        try
        {
            LoadAllCustomRPC.Dispatch("RpcPushPacketItemBack", new object[] { item, false, false, false, 0, 0, string.Empty });
            // The row is found by the uuid as its name, the field the item string starts with.
            Assert.True(World.Until(() => panel.grid.transform.Find(uuid.ToString()) != null));
            Transform row = panel.grid.transform.Find(uuid.ToString());
            Assert.Equal("2", row.GetComponent<Packet>().cnt.text);

            // Each use answer takes one: from 2 to 1 here, and the next one removes the item and
            // its row.
            LoadAllCustomRPC.Dispatch("RpcUseBack", new object[] { string.Empty, uuid, 0 });
            World.Step(0.3f);
            Assert.Equal(1, PacketItemHelper.GetPacketItemByUUID(uuid).number);
            Assert.Equal("1", row.GetComponent<Packet>().cnt.text);

            LoadAllCustomRPC.Dispatch("RpcUseBack", new object[] { string.Empty, uuid, 0 });
            World.Step(0.3f);
            Assert.Null(PacketItemHelper.GetPacketItemByUUID(uuid));
            Assert.Null(panel.grid.transform.Find(uuid.ToString()));
        }
        finally
        {
            // Removed only if a failed assert left it behind.
            if (PacketItemHelper.GetPacketItemByUUID(uuid) != null) PacketItemHelper.RemoveItem(uuid);
            Object.Destroy(panel.gameObject);
            World.Step(0.1f);
        }
    }

    // J7: the generic notify form (an enum and a value): ToMask's click opens the wait tip (WaitTip.OpenWait(true)),
    // which closes itself after ten seconds
    [Fact]
    public void WaitTipButtonOpensTheWaitTip()
    {
        World.Boot();
        WaitTip tip = Placeholder.Create<WaitTip>(null, w =>
        {
            GameObject panel = new GameObject("Panel");
            panel.transform.parent = w.transform;
            // First child so tip.transform.GetChild(0) finds it. It starts hidden, so a shown
            // panel proves the click.
            panel.transform.SetAsFirstSibling();
            panel.SetActive(false);
        });
        ToMask button = Placeholder.Create<ToMask>();
        GameObject shown = tip.transform.GetChild(0).gameObject;
        try
        {
            button.gameObject.SendMessage("OnClick");
            Assert.True(shown.activeSelf);
            // Shown at 9.5 s and hidden at 10.5 s: it closes between the two.
            World.Step(9.5f);
            Assert.True(shown.activeSelf);
            World.Step(1f);
            Assert.False(shown.activeSelf);
        }
        finally
        {
            Object.Destroy(button.gameObject);
            Object.Destroy(tip.gameObject);
            World.Step(0.1f);
        }
    }

    // J42: the hall login gives the user's own traps (SetUserTrapData, isSelf) with the strengthen levels the account holds
    [Fact]
    public void HallLoginFillsTheUsersTraps()
    {
        World.Server();
        // Cleared first so only the traps from this login are counted.
        TrapItemHelper.ClearUserTraps();
        World.Login("infratrap");
        string error;
        GameServer.Account account = GameServer.Account.Login("infratrap", "pw", out error);
        Assert.NotEmpty(account.traps);
        List<TrapItem> traps = TrapItemHelper.GetAllUserTraps(true);
        // Both sides are sorted, so only the sets of IDs are compared.
        Assert.Equal(account.traps.Keys.OrderBy(id => id), traps.Select(t => t.trapId).OrderBy(id => id));
        foreach (KeyValuePair<int, int> trap in account.traps)
        {
            Assert.Equal(trap.Value, TrapItemHelper.GetUserTrapItem(trap.Key).strongLvl);
            Assert.Equal(TrapItemHelper.GetTrapInfoByXml(trap.Key).name, TrapItemHelper.GetUserTrapItem(trap.Key).name);
        }
    }

    // J43: a monster brain's tree (as its agent builds it) ticks the agent's own handlers: Behave_SW_FollowAttackNormal
    // looks around, finds no target (its SelectATarget decorator fails) and has no destination, so the tick fails
    [Fact]
    public void MonsterBrainTreeTicksTheAgentsHandlers()
    {
        World.Boot();
        List<string> unhandled = new List<string>();
        // A handler-less action logs this text; the list must stay empty. The finally unsubscribes
        // so later tests don't feed it.
        Application.LogCallback onLog = (text, stack, type) => { if (text.StartsWith("Get ticked by unhandled")) unhandled.Add(text); };
        Application.logMessageReceived += onLog;
        GameObject monster = new GameObject("InfraMonster");
        try
        {
            Behave_SW_FollowAttackNormal brain = monster.AddComponent<Behave_SW_FollowAttackNormal>();
            World.Step(0.5f); // its Start builds the tree and ticks it every 1/Frequency s
            // A second tree for the same brain, ticked directly so its result can be read at once.
            Behave.Runtime.Tree tree = BLBehaveMonsterBrain.InstantiateTree(BLBehaveMonsterBrain.TreeType.Behave_SW_FollowAttackNormal, brain);
            Assert.Equal(Behave.Runtime.BehaveResult.Failure, tree.Tick());
            Assert.Equal((int)BLBehaveMonsterBrain.ActionType.MoveToDestination, tree.ActiveID);
            Assert.Empty(unhandled);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Object.Destroy(monster);
            World.Step(0.1f);
        }
    }

    // J48: Spawner_c hands out its cached copies, makes new ones past the cache, and takes a destroyed one back
    [Fact]
    public void SpawnerReusesItsCache()
    {
        World.Boot();
        GameObject prefab = new GameObject("InfraSpark");
        Spawner_c spawner = Placeholder.Create<Spawner_c>(null, s => s.caches = new[] { new Spawner_c.ObjectCaches { m_Prefab = prefab, cacheSize = 2 } });
        try
        {
            // One step lets the spawner fill its cache: two inactive children.
            World.Step(0.1f);
            Assert.Equal(2, spawner.transform.childCount);
            GameObject a = Spawner_c.Spawn(prefab, new Vector3(1, 2, 3), Quaternion.identity);
            GameObject b = Spawner_c.Spawn(prefab, Vector3.zero, Quaternion.identity);
            GameObject c = Spawner_c.Spawn(prefab, Vector3.zero, Quaternion.identity);
            Assert.True(a.activeSelf);
            Assert.Null(a.transform.parent);
            Assert.Equal(new Vector3(1, 2, 3), a.transform.position);
            // The cache hands out its last copy first (2, then 1). The third spawn is made new,
            // numbered after them.
            Assert.EndsWith("_Spawner_2", a.name);
            Assert.EndsWith("_Spawner_1", b.name);
            Assert.EndsWith("_Spawner_3", c.name);
            // Spawned copies are taken off the spawner, so its children count only what is left in
            // the cache.
            Assert.Equal(0, spawner.transform.childCount);

            Spawner_c.Destroy(a);
            Assert.False(a.activeSelf);
            Assert.Same(spawner.transform, a.transform.parent);
            Assert.Same(a, Spawner_c.Spawn(prefab, Vector3.zero, Quaternion.identity));
        }
        finally
        {
            Object.Destroy(spawner.gameObject);
            Object.Destroy(prefab);
            World.Step(0.1f);
        }
        // The static is cleared once the spawner object is destroyed.
        Assert.Null(Spawner_c.m_Spawner);
    }

    // J48: a bundle is read from the assetbundles folder beside the program (file://, no "?ver="): the map crystal table
    [Fact]
    public void MapCrystalInfoLoadsFromTheBundleFolder()
    {
        World.Boot();
        string folder = Path.Combine(Application.dataPath, "..", "assetbundles");
        Directory.CreateDirectory(Path.Combine(folder, "mapinfo"));
        File.WriteAllText(Path.Combine(folder, "mapinfo", "mapinfo.xml"),
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><maps><map><Id>8101</Id><Crystal>10,20,30</Crystal></map><map><Id>8102</Id><Crystal></Crystal></map></maps>");
        try
        {
            WWW www = BundleLoad.GetAssetBundle("mapinfo/mapinfo.xml", ServerConfig.Instance.version, false);
            // The path keeps "/../" and gets no version query.
            Assert.Equal("file://" + Application.dataPath + "/../assetbundles/mapinfo/mapinfo.xml", www.url);

            bool done = false;
            Object.FindObjectOfType<CoroutineDelegate>().StartCoroutine(Run(LoadMapCrystalInfo.InitMapCrystalInfos(), () => done = true));
            Assert.True(World.Until(() => done));
            // The three Crystal values map to EASY, NORMAL and HARD in that order.
            Assert.Equal(10f, LoadMapCrystalInfo.GetMapCrystalInfos(8101, GameValueDefine.PVE_DIFFICULTY_MODE.EASY));
            Assert.Equal(20f, LoadMapCrystalInfo.GetMapCrystalInfos(8101, GameValueDefine.PVE_DIFFICULTY_MODE.NORMAL));
            Assert.Equal(30f, LoadMapCrystalInfo.GetMapCrystalInfos(8101, GameValueDefine.PVE_DIFFICULTY_MODE.HARD));
            Assert.Equal(0f, LoadMapCrystalInfo.GetMapCrystalInfos(8102, GameValueDefine.PVE_DIFFICULTY_MODE.HARD));
        }
        finally
        {
            // Deletes the whole folder and everything in it, not just the file written here.
            Directory.Delete(folder, true);
        }
    }

    // J48: the resource path constants lead to the data files the game loads
    [Theory]
    [InlineData(ResourcePath.ShiedldingWordPath)]
    [InlineData(ResourcePath.GM_SPAWN_MONSTER + "spawnmonster_101_0")]
    [InlineData(ResourcePath.CONFIG_GUI + "/GameTip")]
    public void ResourcePathLeadsToItsFile(string path)
    {
        Assert.IsType<TextAsset>(Resources.Load(path));
    }

    // J49: the hall login's analytics reach TalkingData: the account with its server and level, and the login event
    [Fact]
    public void HallLoginLogsTheAccount()
    {
        // Records from earlier logins are skipped by starting at the current count.
        int from = TalkingDataGA.Records.Count;
        World.Login("infralog");
        List<string> logged;
        // Copied under a lock on the list, so the snapshot is taken whole.
        lock (TalkingDataGA.Records)
        {
            logged = TalkingDataGA.Records.Skip(from).ToList();
        }
        Assert.Contains("SetAccount infralog", logged);
        Assert.Contains("SetGameServer infralog " + ServerConfig.Instance.serverName, logged);
        Assert.Contains("SetLevel infralog 1", logged);
        Assert.Contains("OnEvent " + GameTip.GetTip("TD_LOGIN_GAME") + " channelId=1", logged);
    }
}
