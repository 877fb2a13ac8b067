/*
 * Checks what a race start builds in the world and how the world then behaves. It checks which
 * level objects are shown, that the summer or winter root is active with its terrain, which is
 * made from a prefab once and kept, and the rain or snow per level. It also covers dirt building
 * up with rain, turn arrows fading and the race place worked out from the waypoints passed. Each
 * test builds the needed pieces with SceneBuilder, starts the race and then moves time with
 * Engine.RunFrame.
 */
using System.Linq;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneBuilder;

public class RaceWorldTests : Scene
{
    [Fact]
    public void ARaceStartShowsTheLevelsObjectsAndTheSeasonsTerrainMadeOnce()
    {
        var game = NewGame(GameRegime.Time, 1);
        DataContainer.instance.currentLevelTimeRegime = 1;
        var levels = Levels(game);
        StartRace(game);

        // Of the 24 level objects, only the one for the current level (index 1) is active.
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, 24).Where(i => levels.setActiveObj[i].activeSelf));
        var terrain = game.summerTerrain;
        Assert.NotNull(terrain.GetComponent<Terrain>());
        Assert.Same(game.summer.transform, terrain.transform.parent);
        // The terrain copy becomes a child of the summer root, with the prefab's position used as
        // its local position.
        Assert.Equal(game.summerPrefab.transform.position, terrain.transform.localPosition);
        Assert.True(game.summer.activeSelf && terrain.activeSelf);
        Assert.False(game.winter.activeSelf);

        game.ChangeGameState(GameMaster.GameState.Play);
        // Switching to Play again keeps the same terrain object instead of making a second one.
        Assert.Same(terrain, game.summerTerrain);
    }

    [Fact]
    public void FreeRideFallsBackToTheSummerRootsTerrain()
    {
        var game = NewGame(GameRegime.Free, 0);
        Levels(game);
        var terrain = game.summer.transform.GetComponentInChildren<Terrain>().gameObject;
        // Hidden as an earlier winter race leaves it.
        terrain.SetActive(false);
        game.summer.SetActive(false);
        StartRace(game);

        Assert.True(game.summer.activeSelf && terrain.activeSelf);
        Assert.False(game.winter.activeSelf);
        // In free ride no terrain copy is made. The terrain already under the summer root is
        // turned back on instead.
        Assert.Null(game.summerTerrain);
    }

    [Fact]
    public void RainFallsPerLevelAndMakesDirtOnceItRainedFourSecondsOnAMovingTruck()
    {
        var game = NewGame(GameRegime.Rivals, 2);
        var weather = Weather(out var rain);
        StartRace(game);

        // Level 2 in the rivals regime gets a rain intensity of 0.5.
        Assert.Equal(0.5f, rain.RainIntensity);
        Assert.False(weather.snow.activeSelf);
        var truck = game.playerCarGO.GetComponent<RCCCarControllerV2>();
        truck.speed = 10f;
        for (int second = 0; second < 3; second++) Engine.RunFrame(1f);
        Assert.False(game.inDirt);

        truck.speed = 0f;
        for (int second = 0; second < 3; second++) Engine.RunFrame(1f);
        // Time spent standing still does not count, but it does not clear the time already counted
        // either.
        Assert.False(game.inDirt);

        truck.speed = 10f;
        Engine.RunFrame(1f);
        // Dirt appears after 3 seconds moving, then 0 while stopped, then 1 more moving: 4 seconds
        // of rain on a moving truck.
        Assert.True(game.inDirt);
    }

    [Fact]
    public void AWinterRaceHasWinterTerrainAndSnowButNoRain()
    {
        var game = NewGame(GameRegime.TimeWinter, 20);
        DataContainer.instance.currentLevelTimeRegime_winter = 20;
        var levels = Levels(game);
        var weather = Weather(out var rain);
        StartRace(game);

        Assert.True(levels.setActiveObj[20].activeSelf);
        Assert.Same(game.winter.transform, game.winterTerrain.transform.parent);
        Assert.True(game.winter.activeSelf && game.winterTerrain.activeSelf);
        Assert.False(game.summer.activeSelf);
        Assert.True(weather.snow.activeSelf);
        Assert.Equal(0f, rain.RainIntensity);
        // With no rain, 11 seconds do not make dirt.
        Engine.RunFrame(10f);
        Engine.RunFrame(1f);
        Assert.False(game.inDirt);
    }

    [Fact]
    public void ATurnTriggerShowsItsArrowAndFadesIt()
    {
        var game = NewGame(GameRegime.Time, 0);
        game.turnArrowLeft = HudArrow("Left");
        game.turnArrowRight = HudArrow("Right");
        var left = Add<TurnArrowController>("TurnLeft");
        var right = Add<TurnArrowController>("TurnRight", t => t.turnDirection = TurnArrowController.TurnDirection.Right);
        StartRace(game);

        left.gameObject.SendMessage("OnTriggerEnter", Player());
        var image = game.turnArrowLeft.GetComponent<Image>();
        Assert.True(game.turnArrowLeft.activeSelf);
        Assert.False(game.turnArrowRight.activeSelf);
        Assert.Equal(1f, image.color.a);
        Engine.RunFrame(1f);
        // The alpha goes from 1 to 0.5 after one second and to 0 after two, so the arrow fades by
        // half each second.
        Assert.Equal(0.5f, image.color.a, 3);
        Engine.RunFrame(1f);
        Assert.Equal(0f, image.color.a);

        right.gameObject.SendMessage("OnTriggerEnter", Player());
        Assert.True(game.turnArrowRight.activeSelf);
        Assert.Equal(1f, game.turnArrowRight.GetComponent<Image>().color.a);
    }

    [Fact]
    public void ThePlaceFollowsTheWaypointsPassed()
    {
        var progress = Progress(out var waypoints);
        var game = NewGame(GameRegime.Rivals, 0);
        StartRace(game);

        waypoints[0].gameObject.SendMessage("OnTriggerEnter", Racer("Rival"));
        // The rival has passed waypoint 0 and the player none, so the player is second.
        Assert.Equal("2", progress.placeText.text);
        waypoints[0].gameObject.SendMessage("OnTriggerEnter", Player());
        waypoints[1].gameObject.SendMessage("OnTriggerEnter", Player());
        // Passing waypoints 0 and 1 puts the player ahead of the rival, who has passed only
        // waypoint 0.
        Assert.Equal("1", progress.placeText.text);
    }

    [Fact]
    public void AWaypointOutOfOrderMovesNoOne()
    {
        var progress = Progress(out var waypoints);
        var game = NewGame(GameRegime.Rivals, 0);
        StartRace(game);
        waypoints[0].gameObject.SendMessage("OnTriggerEnter", Racer("Rival"));
        waypoints[0].gameObject.SendMessage("OnTriggerEnter", Player());

        // The rival skips waypoint 1. Waypoint 2 is not counted, so the two stay level and the
        // player keeps first place.
        waypoints[2].gameObject.SendMessage("OnTriggerEnter", Racer("Rival"));
        Assert.Equal("1", progress.placeText.text);
        waypoints[2].gameObject.SendMessage("OnTriggerEnter", Player());
        waypoints[1].gameObject.SendMessage("OnTriggerEnter", Racer("Rival"));
        // The player's waypoint 2 is not counted either, so the rival's waypoint 1 puts the rival
        // ahead and the player second.
        Assert.Equal("2", progress.placeText.text);
    }
}
