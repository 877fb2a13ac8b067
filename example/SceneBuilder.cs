using System;
using System.Linq;
using System.Reflection;
using Assets.Source.Audio;
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Master;
using Assets.Source.Masters;
using Assets.Source.Misc;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of loading a scene: builds the objects the scene and the game's data asset
/// would hold, with their inspector values, and wakes them.
/// </summary>
public static class SceneBuilder
{
    /// <summary>A component on a new object, set up before it wakes, as the scene sets it.</summary>
    public static T Add<T>(string name, Action<T> setup = null, string tag = "Untagged") where T : Component, new()
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        var component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    public static GameObject Root(string name)
    {
        return new GameObject(name);
    }

    /// <summary>The game's data asset: 24 levels, the first open in summer, level 21 in winter.</summary>
    public static DataContainer NewContainer()
    {
        var data = ScriptableObject.CreateInstance<DataContainer>();
        data.userCash = 1500;
        data.upgradesData = new DataContainer.UpgradesData[0];
        data.levelSettings = Enumerable.Range(0, 24)
            .Select(i => new DataContainer.LevelSettings { bonus = 100 * (i + 1), bestTime = float.MaxValue }).ToArray();
        data.levelSettings[0].stateInFreeRegime = data.levelSettings[0].stateInTimeRegime = data.levelSettings[0].stateInRivalsRegime = DataContainer.LevelSettings.LevelState.Open;
        data.levelSettings[20].stateInTimeRegime_winter = data.levelSettings[20].stateInRivalsRegime_winter = DataContainer.LevelSettings.LevelState.Open;
        return data;
    }

    public static DataMaster StartDataMaster(DataContainer data)
    {
        return Add<DataMaster>("DataMaster", m => m.dataContainers = new BaseDataContainer[] { data });
    }

    /// <summary>A GameMaster and the player's truck; the race is not started.</summary>
    public static GameMaster NewGame(GameRegime regime, int level)
    {
        var truck = Add<RCCCarControllerV2>("Truck", tag: "Player").gameObject;
        truck.AddComponent<Collider>();
        return Add<GameMaster>("GameMaster", g =>
        {
            g.gameRegime = regime;
            g.gameLevel = level;
            g.playerCarGO = truck;
        });
    }

    public static Collider Racer(string tag)
    {
        return Add<Collider>(tag, tag: tag);
    }

    public static FinishContainer Finish()
    {
        var arrow = new GameObject("ArrowGO");
        arrow.transform.position = new Vector3(0f, 1f, 0f);
        return Add<FinishContainer>("Finish", f => arrow.transform.parent = f.transform);
    }

    /// <summary>Season roots and terrain prefabs, and 24 levels' objects.</summary>
    public static SetObjActiveOnLevel Levels(GameMaster game)
    {
        game.summer = Root("Summer");
        Add<Terrain>("SummerTerrain").transform.parent = game.summer.transform;
        game.winter = Root("Winter");
        game.summerPrefab = Add<Terrain>("SummerPrefab").gameObject;
        game.summerPrefab.transform.position = new Vector3(1f, 2f, 3f);
        game.winterPrefab = Add<Terrain>("WinterPrefab").gameObject;
        return Add<SetObjActiveOnLevel>("Levels", s => s.setActiveObj = Enumerable.Range(0, 24).Select(i => Root("Level" + (i + 1))).ToArray());
    }

    /// <summary>Rain on every second level, snow on every second winter level.</summary>
    public static SetWeatherOnLevel Weather(out RainScript rain)
    {
        var rainScript = rain = Add<RainScript>("Rain");
        return Add<SetWeatherOnLevel>("Weather", w =>
        {
            typeof(SetWeatherOnLevel).GetField("rain", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(w, rainScript);
            w.rainIntensityOnLevel = Enumerable.Range(0, 24).Select(i => i % 2 == 0 ? 0.5f : 0f).ToArray();
            w.snowActivity = Enumerable.Range(0, 24).Select(i => i >= 20 && i % 2 == 0 ? 1f : 0f).ToArray();
            w.snow = Root("Snow");
        });
    }

    /// <summary>A hidden HUD arrow.</summary>
    public static GameObject HudArrow(string name)
    {
        var arrow = Add<RectTransform>(name).gameObject;
        arrow.AddComponent<Image>().color.a = 0f;
        arrow.SetActive(false);
        return arrow;
    }

    /// <summary>Three waypoints in route order and the place label.</summary>
    public static RaceProgressManager Progress(out Collider[] waypoints)
    {
        var points = waypoints = Enumerable.Range(0, 3)
            .Select(i => Add<WaypointTrigger>("Waypoint" + i).gameObject.AddComponent<Collider>()).ToArray();
        return Add<RaceProgressManager>("Progress", p =>
        {
            p.waypoints = points;
            p.placeText = Add<Text>("Place");
        });
    }

    /// <summary>The level select's master, with a hidden race button and 24 rivals.</summary>
    public static UIMaster UI()
    {
        var raceButton = Add<Button>("RaceButton");
        raceButton.gameObject.SetActive(false);
        return Add<UIMaster>("UIMaster", u =>
        {
            u.raceButton = raceButton;
            u.rivalBigAvatars = Enumerable.Range(0, 24).Select(i => new Sprite { name = "Avatar" + (i + 1) }).ToArray();
            u.rivalNames = Enumerable.Range(0, 24).Select(i => "Rival " + (i + 1)).ToArray();
        });
    }

    public static AudioMaster Audio()
    {
        return Add<AudioMaster>("AudioMaster", a =>
        {
            a.audioSource = a.gameObject.AddComponent<AudioSource>();
            a.buttonClickClip = new AudioClip { name = "Click" };
        });
    }

    /// <summary>A level button, enabled as the level select opens.</summary>
    public static LevelButton LevelButton(int levelNum, bool rivals)
    {
        return Add<LevelButton>("Level" + levelNum, b =>
        {
            b.gameObject.AddComponent<Button>();
            b.gameObject.AddComponent<ButtonMovement>();
            b.levelNum = levelNum;
            b.rivals = rivals;
            b.lockGO = Root("Lock");
            b.avatarGO = Root("Avatar");
            b.avatar = b.avatarGO.AddComponent<Image>();
            b.lvlText = Add<Text>("Label");
            b.rivalName = Add<Text>("RivalName");
            b.reward = Add<Text>("Reward");
        });
    }
}
