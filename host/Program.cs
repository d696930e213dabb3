// The start: does what the Unity player does for the game's scripts and no more. It puts the boot scene's
// scripts (PreStart and the objects that live through every level) on GameObjects, runs the frame loop in real
// time and, when the game loads a level, puts that level's scripts in it, as shared/maps/startup.md reads them
// from the code. The scenes are not part of the project: each script gets blank objects for its references
// (Placeholder), and the few texts and nodes the code cannot go on without.
// The player's part is one click: once the server list shows, the host presses its login button.
// The game finds the stand-in server through its server list, at GAME_SERVER_HOST:GAME_SERVER_PORT
// (default 127.0.0.1:11009; the login port is the next one).
// usage: dotnet run --project host [seconds to run, default 10]
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

static class Program
{
    // the scripts each level holds, as the code reaches them
    static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>
    {
        { "SDKLoadControl", () =>
            {
                Placeholder.Create<UILoading>();
                Placeholder.Create<CheckConnect>();
                Placeholder.Create<SDKLoading>(null, s =>
                {
                    // the tips the scene's labels hold, '|'-separated, and the slider inside its panel
                    s.loadModelTip.text = "Loading models";
                    s.loadSceneTip.text = "Loading the scene|Reading the server list";
                    s.downloadFileTip.text = "Downloading|Preparing|Updating";
                    Transform panel = new GameObject("ProgressPanel").transform;
                    panel.parent = s.transform;
                    s.progress.transform.parent = panel;
                });
            } },
        { "PreLoadModel", () => Placeholder.Create<ModelPools>() },
        { "PreLoadAvator", () => Placeholder.Create<PreLoad3D>(null, p => p.nodeRole.isUI = true) }, // the UI's avatar
        { "StartGame", () =>
            {
                // the main node (shown after the logo) holds the panel container, the tips and the server list
                GameObject main = new GameObject("MainNode");
                main.SetActive(false);
                Placeholder.Create<LoadLinkModel>(null, m => { m.type = LoadLinkModel.Load_Type.MODEL; m.isLobbyLoad = true; }, main.transform);
                Placeholder.Create<TipPopupWindow>(null, null, main.transform);
                Placeholder.Create<LoginMain>(null, null, main.transform);
                Placeholder.Create<ServerInfoWnd>(null, null, main.transform);
                Placeholder.Create<StartGameEffect>(null, e => e.mainNode = main);
                Placeholder.Create<TimerThread>(); // the shop rows' sale-window timer
            } },
    };

    static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 10f;
        string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST"), port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        string server = "http://" + (string.IsNullOrEmpty(host) ? "127.0.0.1" : host) + ":" + (string.IsNullOrEmpty(port) ? "11009" : port);
        StaticData.SERVERLIST_URL = server + "/GetServer";
        StaticData.EVENT_BULLETIN_URL = server + "/GetEventBulletin";
        if (!string.IsNullOrEmpty(port)) ServerConfig.Instance.loginPort = int.Parse(port) + 1; // the login port follows

        PlayerLoop.LevelLoader = LoadLevel;
        Placeholder.Create<CoroutineDelegate>();
        Placeholder.Create<Netbase>().gameObject.AddComponent("UnLoadGameObject");
        Placeholder.Create<PreStart>();
        const float frame = 1f / 30f;
        float shown = -1f;
        while (Time.realtimeSinceStartup < seconds && !Application.quitRequested)
        {
            if (shown < 0f && ServerInfoWnd.Instance && ServerInfoWnd.Instance.gameObject.activeInHierarchy) shown = Time.time;
            if (shown >= 0f && Time.time > shown + 1f && !float.IsInfinity(shown))
            {
                shown = float.PositiveInfinity;
                System.Console.WriteLine("[player] clicks the login button of the server list");
                ServerInfoWnd.Instance.loginServer.SendMessage("OnClick");
            }
            PlayerLoop.Step(frame);
            ShowPanel();
            Thread.Sleep((int)(frame * 1000));
        }
        PlayerLoop.SendToAll("OnApplicationQuit", null);
    }

    // prints each panel the game's panel container opens (the panels' prefabs are blank: nothing else shows them)
    static string panel;
    static void ShowPanel()
    {
        foreach (LoadLinkModel.LOAD_MODEL m in Enum.GetValues(typeof(LoadLinkModel.LOAD_MODEL)))
            if (LoadLinkModel.isCurrentPanel(m) && panel != LoadLinkModel.linkModel[m])
            {
                panel = LoadLinkModel.linkModel[m];
                System.Console.WriteLine("[panel] " + panel);
            }
    }

    static void LoadLevel(string name)
    {
        System.Console.WriteLine("[level] " + name);
        Action build;
        if (levels.TryGetValue(name, out build)) build();
    }
}
