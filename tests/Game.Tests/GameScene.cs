using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test on a fresh engine and an empty save folder, with the scene the test builds.
/// </summary>
public abstract class GameScene : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameScene()
    {
        Directory.CreateDirectory(SaveFolder);
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", SaveFolder);
        PlayerPrefs.Reload();
        Engine.Reset();
    }

    protected void Load(Action build)
    {
        Engine.SceneLoader = _ => build();
        Engine.LoadLevelNow("test");
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(SaveFolder, true);
    }
}
