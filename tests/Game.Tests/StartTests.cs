/*
 * Checks that a PreStart object, stepped for a few frames, asks the level loader for the
 * SDKLoadControl level.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// J1: the game's start
public class StartTests
{
    [Fact]
    public void PreStartLoadsSdkLoadControl()
    {
        string loaded = null;
        PlayerLoop.LevelLoader = name => loaded = name;
        new GameObject("PreStart").AddComponent<PreStart>();
        // Runs at most three frames, stopping as soon as the hook set above records a level name.
        for (int i = 0; i < 3 && loaded == null; i++) PlayerLoop.Step();
        Assert.Equal("SDKLoadControl", loaded);
        Assert.Equal("SDKLoadControl", Application.loadedLevelName);
    }
}
