using System;
using System.IO;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;
using Xunit;

// The singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new scene and save folder for each test; SceneBuilder builds its objects.
/// </summary>
public abstract class Scene : IDisposable
{
    protected const DataContainer.LevelSettings.LevelState Open = DataContainer.LevelSettings.LevelState.Open;
    protected const DataContainer.LevelSettings.LevelState Close = DataContainer.LevelSettings.LevelState.Close;

    readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    protected Scene()
    {
        Engine.Reset();
        Debug.isDebugBuild = false;
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
    }

    public void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        Directory.Delete(folder, true);
    }

    protected string SavePath { get { return Path.Combine(folder, "GameData.dat"); } }

    /// <summary>Saved progress, a GameMaster and the player's truck; the race is not started.</summary>
    protected static GameMaster NewGame(GameRegime regime, int level)
    {
        SceneBuilder.StartDataMaster(SceneBuilder.NewContainer());
        return SceneBuilder.NewGame(regime, level);
    }

    /// <summary>The first frame starts every behaviour; then the race starts.</summary>
    protected static void StartRace(GameMaster game)
    {
        Engine.RunFrame(0f);
        game.ChangeGameState(GameMaster.GameState.Play);
    }

    protected static Collider Player()
    {
        return GameMaster.instance.playerCarGO.GetComponent<Collider>();
    }
}
