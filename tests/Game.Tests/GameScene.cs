using System;
using System.Collections.Generic;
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

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(SaveFolder, true);
    }
}

/// <summary>
/// Drives the game through the host as a user would: typed commands in, the printed screen out.
/// </summary>
public abstract class HostScene : GameScene
{
    readonly StringWriter screen = new StringWriter();
    HostSession session;
    protected string FirstScene = "NewOverworld";

    /// <summary>
    /// Starts the first scene and lays its board out as rows of tile letters, top row first;
    /// refills come from the given letters first.
    /// </summary>
    protected void Lay(string refills, params string[] rows)
    {
        Play();
        TheGrid grid = Find<TheGrid>();
        List<InactiveBreakyTile> templates = Find<Database>().AllBreakyTiles;
        for (int y = 0; y < rows.Length; y++) {
            for (int x = 0; x < rows[y].Length; x++) {
                grid.GetGridItemAt(x, rows.Length - 1 - y).breaky.InitialiseForTrack(templates["PMKIBSWX0".IndexOf(rows[y][x])]);
            }
        }
        Find<TileGenerator>().tileList = refills;
    }

    protected string Play(params string[] commands)
    {
        if (session == null) {
            session = new HostSession(screen, FirstScene);
        }
        screen.GetStringBuilder().Clear();
        foreach (string command in commands) {
            session.Run(command);
        }
        return screen.ToString();
    }
}
