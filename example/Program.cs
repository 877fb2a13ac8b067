// The start: the engine's part, which cannot run here. It builds the objects a scene would hold,
// opens the level select, clicks a level and the race button, and drives the race by running
// frames and sending the triggers a drive along the track causes. Game rules stay in src/.
using System;
using System.Linq;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneBuilder;

GameRegime regime = GameRegime.Rivals;
// Because && binds tighter than ||, this rejects a first argument that names no regime (case is
// ignored) or a second argument that is not an integer; either way the run exits with code 2.
if (args.Length > 0 && !Enum.TryParse(args[0], true, out regime) || args.Length > 1 && !int.TryParse(args[1], out _))
{
    Console.WriteLine("usage: dotnet run --project example -- [Free|Time|Rivals|TimeWinter|RivalsWinter] [LEVEL]");
    return 2;
}
bool winter = regime == GameRegime.TimeWinter || regime == GameRegime.RivalsWinter;
bool rivals = regime == GameRegime.Rivals || regime == GameRegime.RivalsWinter;
// With no LEVEL argument, winter regimes start at level 21 and the others at level 1, matching the
// levels NewContainer opens.
int level = args.Length > 1 ? int.Parse(args[1]) : winter ? 21 : 1;
if (level < 1 || level > 24)
{
    Console.WriteLine("LEVEL is one of 1 to 24 (21 to 24 are the winter levels)");
    return 2;
}

var dataMaster = StartDataMaster(NewContainer());
var game = NewGame(regime, 0);
var data = DataContainer.instance;
Console.WriteLine($"Progress loaded: cash {data.userCash}");
var ui = UI();
Audio();
var progress = Progress(out var waypoints);
var rival = Racer("Rival");
var player = game.playerCarGO.GetComponent<Collider>();
game.turnArrowLeft = HudArrow("TurnArrowLeft");
game.turnArrowRight = HudArrow("TurnArrowRight");
game.checkPoints = Enumerable.Range(0, 2).Select(i => Add<CheckPoint>("CheckPoint" + i, c => c.ind = i)).ToArray();
game.checkPoints[1].gameObject.SetActive(false);
var turn = Add<TurnArrowController>("Turn");
var finish = Finish();
var levels = Levels(game);
var weather = Weather(out var rain);
// This zero-length frame runs every Start once, which includes UIMaster.Start adding the race
// button's click listener before any click happens.
Engine.RunFrame(0f);

// This makes up to three buttons from the chosen level upward without passing level 24; for
// example, level 23 gives Math.Min(3, 2) = 2 buttons, for levels 23 and 24.
var buttons = Enumerable.Range(level, Math.Min(3, 25 - level)).Select(n => LevelButton(n, rivals)).ToArray();
Engine.RunFrame(0f);
PrintLevelSelect();
buttons[0].GetComponent<Button>().OnPointerClick(new PointerEventData());
// UIMaster.Update copies showRaceButton onto the race button's active flag, so a frame has to run
// before the check below can see the click's effect.
Engine.RunFrame(0f);
if (!ui.raceButton.gameObject.activeSelf)
{
    Console.WriteLine($"Level {level} is closed: no race.");
    return 1;
}
// gameLevel is zero-based, so it is shifted by one for display.
Console.WriteLine($"Level {game.gameLevel + 1} chosen; the race button is shown");

// The listener clears showRaceButton and calls ChangeGameState(Play), which zeroes levelTime and
// raises GameStarted.
ui.raceButton.OnPointerClick(new PointerEventData());
Console.WriteLine($"Race started: {(game.winter.activeSelf ? "winter" : "summer")} terrain, level objects shown: " +
    string.Join(" ", levels.setActiveObj.Where(o => o.activeSelf).Select(o => o.name).DefaultIfEmpty("none")) +
    $", rain {rain.RainIntensity}, snow {(weather.snow.activeSelf ? "on" : "off")}");

game.playerCarGO.GetComponent<RCCCarControllerV2>().speed = 15f;
Drive(2f);
// The place compares how many waypoints each racer has passed in order, and a tie goes to the
// player. Here the rival leads 1 to 0, giving place 2, and the player's pass then ties it at 1 to
// 1, giving place 1.
waypoints[0].gameObject.SendMessage("OnTriggerEnter", rival);
Console.Write($"Waypoint 1 passed by the rival: place {progress.placeText.text}");
waypoints[0].gameObject.SendMessage("OnTriggerEnter", player);
Console.WriteLine($"; by the player: place {progress.placeText.text}");
game.checkPoints[0].gameObject.SendMessage("OnTriggerEnter", player);
Console.WriteLine($"Checkpoint 1 passed: checkpoint 2 shown {game.checkPoints[1].gameObject.activeSelf}, last checkpoint {game.lastCheckpoint.gameObject.name}");
turn.gameObject.SendMessage("OnTriggerEnter", player);
var arrow = game.turnArrowLeft.GetComponent<Image>();
Console.Write($"Turn: left arrow shown {game.turnArrowLeft.activeSelf}, alpha {arrow.color.a:F2}");
// These frames advance the arrow's alpha tween, since a tween only moves during frames.
Drive(2f);
Console.WriteLine($", after 2 s {arrow.color.a:F2}");
waypoints[1].gameObject.SendMessage("OnTriggerEnter", player);
waypoints[1].gameObject.SendMessage("OnTriggerEnter", rival);
// After these passes the player has 3 waypoints to the rival's 2, so the place shows 1.
waypoints[2].gameObject.SendMessage("OnTriggerEnter", player);
Console.WriteLine($"Waypoints 2 and 3 passed: place {progress.placeText.text}");
game.checkPoints[1].gameObject.SendMessage("OnTriggerEnter", player);
Drive(2f);
Console.WriteLine($"Truck in dirt: {game.inDirt}");
finish.gameObject.SendMessage("OnTriggerEnter", player);
finish.gameObject.SendMessage("OnTriggerEnter", rival);
var played = data.levelSettings[game.gameLevel];
Console.WriteLine($"Finish: {game.gameState} in {game.levelTime:F1} s (best {played.bestTime:F1} s), cash {data.userCash}");

foreach (var button in buttons)
{
    // Switching each button off and on calls OnDisable and then OnEnable, so the buttons redraw
    // their lock state after the win.
    button.gameObject.SetActive(false);
    button.gameObject.SetActive(true);
}
PrintLevelSelect();
// Deactivating the object calls OnDisable on DataMaster, and the next line reports the save file
// written there.
dataMaster.gameObject.SetActive(false);
Console.WriteLine($"Progress saved to {Application.persistentDataPath}/GameData.dat");
return 0;

// Each frame lasts one second, so the time is rounded up to whole frames; Drive(2.5f) runs frames
// at t = 0, 1 and 2, which is 3 seconds.
void Drive(float seconds)
{
    for (float t = 0f; t < seconds; t += 1f) Engine.RunFrame(1f);
}

void PrintLevelSelect()
{
    // Rival regimes show each level's rival name and reward, and the other regimes show the level
    // label.
    Console.WriteLine($"Level select ({regime}): " + string.Join(", ", buttons.Select(b =>
        $"level {b.levelNum} {(b.lockGO.activeSelf ? "locked" : "open")} " + (rivals ? $"({b.rivalName.text}, reward {b.reward.text})" : $"\"{b.lvlText.text}\""))));
}
