// The start: does what the Unity player does for the game's scripts and no more. It puts PreStart on a
// GameObject (the boot scene), runs the frame loop in real time and, when the game loads a level, puts that
// level's entry scripts in it, as shared/maps/startup.md reads them from the code.
// usage: dotnet run --project host [seconds to run, default 10]
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

static class Program
{
    // the scripts each level holds, as the code reaches them
    static readonly Dictionary<string, Type[]> levels = new Dictionary<string, Type[]>
    {
        { "SDKLoadControl", new[] { typeof(SDKLoading) } },
    };

    static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0]) : 10f;
        PlayerLoop.LevelLoader = LoadLevel;
        new GameObject("PreStart").AddComponent<PreStart>();
        const float frame = 1f / 30f;
        while (Time.realtimeSinceStartup < seconds && !Application.quitRequested)
        {
            PlayerLoop.Step(frame);
            Thread.Sleep((int)(frame * 1000));
        }
        PlayerLoop.SendToAll("OnApplicationQuit", null);
    }

    static void LoadLevel(string name)
    {
        System.Console.WriteLine("[level] " + name);
        Type[] scripts;
        if (!levels.TryGetValue(name, out scripts)) return;
        foreach (Type t in scripts) new GameObject(t.Name).AddComponent(t);
    }
}
