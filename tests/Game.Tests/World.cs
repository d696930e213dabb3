using System;
using System.Threading;
using UnityEngine;

// What the tests share: the game's boot objects, its tables, the stand-in server, and stepping the frame loop.
public static class World
{
    /// <summary>
    /// These flags last for the whole process, so every test shares one table load and one server.
    /// </summary>
    static bool tablesLoaded, serverStarted;

    /// <summary>The boot scene's objects that the game's code relies on (main-thread queue, RPC handlers, tables).</summary>
    public static void Boot()
    {
        if (!UnityEngine.Object.FindObjectOfType<CoroutineDelegate>()) new GameObject("CoroutineDelegate").AddComponent<CoroutineDelegate>();
        if (!tablesLoaded)
        {
            // This is set before loading, so a boot that fails is not tried again.
            tablesLoaded = true;
            // Only errors logged while UILoading is added land in BootErrors; the handler is
            // removed right after.
            Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error || type == LogType.Exception) BootErrors.Add(text); };
            Application.logMessageReceived += onLog;
            new GameObject("UILoading").AddComponent<UILoading>(); // tables, bad words, [RPCClient] handlers
            Application.logMessageReceived -= onLog;
        }
    }
    /// <summary>The errors the game logged while UILoading booted.</summary>
    public static readonly System.Collections.Generic.List<string> BootErrors = new System.Collections.Generic.List<string>();

    /// <summary>Starts the stand-in game server in this process (once) and points the client at it through
    /// the game's own IP setting.</summary>
    public static void Server()
    {
        Boot();
        if (!serverStarted)
        {
            serverStarted = true;
            // A port that is not a number makes int.Parse throw here.
            string port = System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT"); // default 11009
            GameServer.Program.Start("127.0.0.1", string.IsNullOrEmpty(port) ? 11009 : int.Parse(port));
        }
        // This is set on every call, outside the once-only block, so each login points at the
        // in-process server.
        ServerConfig.Instance.loginIP = "127.0.0.1";
        ServerConfig.Instance.loginPort = GameServer.Program.LOGIN_PORT;
    }

    /// <summary>Logs in with the game's own account login (LoginGame's path) and waits for RpcInitOK: the lobby, then
    /// the gift panel with the events it asks for, or the set-nick panel for an account whose name starts with "new"
    /// (the server's first-login rule).</summary>
    public static LobbyUserInfo Login(string account)
    {
        Server();
        Lobby();
        if (!ServerInfoWnd.Instance) Placeholder.Create<ServerInfoWnd>().gameObject.SetActive(false);
        // Client state from a previous login is cleared, so the wait below can only see this
        // login's panel.
        UserDataHelper.ReNewUserData();
        LoadLinkModel.Clear();
        GameEvent_new.Clear();
        // Login runs off the main thread while Until keeps stepping frames, so replies queued for
        // the main thread get handled.
        ThreadHelper.RunThread(() => JALMENO.RPC.LoginAction.Login(account, "pw"));
        bool firstLogin = account.StartsWith("new");
        // The result of Until is ignored; after 10 s the user data is returned as it stands.
        Until(() => LoadLinkModel.isCurrentPanel(firstLogin ? LoadLinkModel.LOAD_MODEL.SET_NICK_PANEL : LoadLinkModel.LOAD_MODEL.GIFT_PANEL));
        return UserDataHelper.GetPrivateUserData();
    }
    /// <summary>The battle stand-in's report of the end of a battle of that kind (Room.PVE, PVP, PVE_FB), map and
    /// difficulty for the account's hero: its prize, record and what it counts toward, told to its lobby session.</summary>
    public static void BattleOver(string account, int pvpPveFb, int mapId, int mode, bool won, int kills, int exp, int money)
    {
        string error;
        GameServer.Battle battle = new GameServer.Battle { pvpPveFb = pvpPveFb, mapId = mapId, gameMode = mode };
        GameServer.Fighter f = battle.Add(GameServer.Account.Login(account, "pw", out error), 1, 2, true, string.Empty);
        f.kills = kills;
        GameServer.LobbyService.BattleOver(f, won, won ? 3 : 0, exp, money);
    }

    /// <summary>The lobby scene's tip window and panel container (once).</summary>
    public static void Lobby()
    {
        if (!TipWindow) TipWindow = Placeholder.Create<TipPopupWindow>();
        // Unity's null check means these objects are created again if a test destroyed them.
        if (!LinkModel) LinkModel = Placeholder.Create<LoadLinkModel>("ModelNode", m => m.type = LoadLinkModel.Load_Type.MODEL);
    }
    public static TipPopupWindow TipWindow;
    public static LoadLinkModel LinkModel;

    /// <summary>Runs frames of game time, sleeping a little each frame so that network replies can arrive.</summary>
    public static void Step(float seconds)
    {
        // Frames run at a fixed 1/30 s, so 0.5 s is about 15 frames.
        for (float t = 0; t < seconds; t += 1f / 30f)
        {
            PlayerLoop.Step(1f / 30f);
            // The sleep gives the server thread time to answer between frames.
            Thread.Sleep(1);
        }
    }

    /// <summary>Runs frames until the condition holds or the time runs out; returns the condition.</summary>
    public static bool Until(Func<bool> done, float seconds = 10f)
    {
        // The condition is checked before every frame, so no frame runs if it already holds; the
        // 10 s default is about 300 frames.
        for (float t = 0; t < seconds && !done(); t += 1f / 30f)
        {
            PlayerLoop.Step(1f / 30f);
            Thread.Sleep(2);
        }
        return done();
    }

    /// <summary>The lobby's effect player (EffectPools, a scene object) holding the new-card effect that the code plays
    /// when a hero is gained; the effect ends at once (no animation or particles to wait for).</summary>
    public static void Effects()
    {
        if (UnityEngine.Object.FindObjectOfType<EffectPools>()) return;
        GameObject pools = new GameObject("EffectPools");
        // The object is inactive so EffectPools wakes only on activation, after the NewCard effect
        // is already under it.
        pools.SetActive(false);
        Transform list = new GameObject("Effects").transform;
        list.parent = pools.transform;
        Placeholder.Create<PlayParticleSystemEffect>("NewCard", e =>
        {
            e.transform.parent = list;
            e.checkFinishAnimation = null;
            e.checkFinishedParticle = null;
        });
        pools.AddComponent<EffectPools>();
        pools.SetActive(true);
    }

    /// <summary>The battle HUD's minimap (warGUIMap) under `hud`, as the HUD prefab holds it: its camera, the mark
    /// prefab with its "point" sprite, a colour a mark kind and a parent a layer (0 players, 1 monsters, ..., 5 traps).</summary>
    public static warGUIMap MiniMap(Transform hud)
    {
        return Placeholder.Create<warGUIMap>(null, m =>
        {
            m.MinCamera.AddComponent<Camera>();
            Placeholder.Create<UIFilledSprite>("point", null, m.pointPrefab.transform);
            // This gives 9 mark colours and 6 layers, one per mark layer 0 to 5.
            m.m_Color = new Color32[9];
            m.m_ParentsTeam = new GameObject[6];
            for (int i = 0; i < 6; i++) (m.m_ParentsTeam[i] = new GameObject("Layer" + i)).transform.parent = m.transform;
        }, hud);
    }

    /// <summary>Puts the script T (its references filled as Placeholder does) on the panel prefab that LoadLinkModel
    /// loads for `model`, through the game's own preload list (ModelPools.firstInitObject), as the real prefabs came.</summary>
    public static void Prefab<T>(LoadLinkModel.LOAD_MODEL model, Action<T> setup = null) where T : Component
    {
        GameObject shelf = new GameObject("Prefabs");
        // The inactive shelf keeps prefab templates from waking or showing in the live scene.
        shelf.SetActive(false);
        T prefab = Placeholder.Create<T>(LoadLinkModel.linkModel[model], c =>
        {
            c.transform.parent = shelf.transform;
            if (setup != null) setup(c);
        });
        // The prefab goes in front of any entries that earlier calls added.
        ModelPools.firstInitObject.Insert(0, prefab.gameObject);
        // Each call adds a new ModelPools, and about 3 frames (0.1 s) let it set up.
        new GameObject("ModelPools").AddComponent<ModelPools>();
        Step(0.1f);
    }

    /// <summary>Puts the script T (references filled as Placeholder does) on a prefab of the game's list-item prefab set
    /// (PrefabSet, which loads GUI/Prefabs/1Child: ActivityEvent, Vip, ...), once; gives that prefab.</summary>
    public static T ChildPrefab<T>(Action<T> setup = null) where T : Component
    {
        T prefab = PrefabSet.GetPrefab<T>();
        if (prefab) return prefab;
        GameObject shelf = new GameObject("ChildPrefabs");
        shelf.SetActive(false);
        prefab = Placeholder.Create<T>(typeof(T).Name, c => { c.transform.parent = shelf.transform; if (setup != null) setup(c); });
        // This reads the private static field "prefabs" by name; if it is renamed, GetField
        // returns null and this line throws.
        var set = (System.Collections.Generic.List<GameObject>)typeof(PrefabSet).GetField("prefabs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        set.Add(prefab.gameObject);
        return prefab;
    }

    /// <summary>A window whose first child is the node it shows and hides (hidden at first), as the prefabs have it
    /// (AlertWindow, MsgBoxWindow, WaitTip).</summary>
    public static T Window<T>() where T : Component
    {
        return Placeholder.Create<T>(null, c =>
        {
            GameObject panel = new GameObject("Panel");
            panel.SetActive(false);
            panel.transform.parent = c.transform;
            // First sibling keeps the panel at child 0 even when Placeholder added other children.
            panel.transform.SetAsFirstSibling();
        });
    }
}
