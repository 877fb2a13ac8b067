/*
 * Checks the race flow driven by trigger messages and state changes on GameMaster. The finish line
 * decides win or lose, pays 100 per win, keeps the best time and opens the next level in the
 * current regime only. Checkpoints, cargo delivered in free ride, cargo falling off the truck and
 * a rival finishing first are covered too. Race time comes from the seconds passed to
 * Engine.RunFrame after StartRace switches the game to Play.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;
using Xunit;
using static SceneBuilder;

public class RaceTests : Scene
{
    [Fact]
    public void AWonRaceOpensTheNextLevelPaysTheBonusAndKeepsTheBestTime()
    {
        var game = NewGame(GameRegime.Time, 0);
        var finish = Finish();
        var data = DataContainer.instance;
        StartRace(game);

        // Three seconds pass between the start and the player reaching the finish, so 3 becomes
        // the level's best time.
        Engine.RunFrame(3f);
        finish.gameObject.SendMessage("OnTriggerEnter", Player());

        Assert.Equal(GameMaster.GameState.Win, game.gameState);
        Assert.False(finish.arrow.activeSelf);
        Assert.Equal(3, data.levelSettings[0].bestTime);
        // The starting cash of 1500 plus a win bonus of 100.
        Assert.Equal(1500 + 100, data.userCash);
        Assert.Equal(Open, data.levelSettings[1].stateInTimeRegime);

        game.ChangeGameState(GameMaster.GameState.Play);
        Engine.RunFrame(5f);
        // Calling Win directly after 5 seconds still pays another 100, giving 1700. The best time
        // stays 3 because 5 is slower.
        finish.Win();

        Assert.Equal(GameMaster.GameState.Win, game.gameState);
        Assert.Equal(3, data.levelSettings[0].bestTime);
        Assert.Equal(1500 + 200, data.userCash);
    }

    [Fact]
    public void TheFinishArrowBobsInCareerButNotInFreeRide()
    {
        var game = NewGame(GameRegime.Time, 0);
        var finish = Finish();
        StartRace(game);
        float highest = 0f, lowestAfterIt = 1f;
        for (int frame = 0; frame < 40; frame++)
        {
            Engine.RunFrame(0.1f);
            // The arrow is taken to rest at y = 1, so this is its height above that rest point.
            float height = finish.arrow.transform.position.y - 1f;
            highest = System.Math.Max(highest, height);
            // The lowest point is only tracked after the peak passes 0.27. This leaves out the
            // first rise from rest, and the check below then proves the arrow swings back below
            // its rest point.
            if (highest > 0.27f) lowestAfterIt = System.Math.Min(lowestAfterIt, height);
        }
        // Over 40 frames of 0.1 s, i.e. 4 seconds, the peak has to fall between 0.27 and 0.3.
        Assert.InRange(highest, 0.27f, 0.3f);
        Assert.True(lowestAfterIt < 0f);

        DataContainer.instance.gameMode = DataContainer.GameModes.FREERIDE;
        var resting = finish.arrow.transform.position;
        Engine.RunFrame(0.1f);
        // In free ride the arrow must not move, even for one frame.
        Assert.Equal(resting, finish.arrow.transform.position);
    }

    [Fact]
    public void APassedCheckpointShowsTheNext()
    {
        var game = NewGame(GameRegime.Time, 0);
        var first = Add<CheckPoint>("CheckPoint0");
        // The second checkpoint gets index 1 and starts hidden, so it is only shown once the first
        // one is passed.
        var second = Add<CheckPoint>("CheckPoint1", c => c.ind = 1);
        second.gameObject.SetActive(false);
        game.checkPoints = new[] { first, second };
        StartRace(game);

        // A rival crossing a checkpoint does not count, so it stays visible.
        first.gameObject.SendMessage("OnTriggerEnter", Racer("Rival"));
        Assert.True(first.gameObject.activeSelf);

        first.gameObject.SendMessage("OnTriggerEnter", Player());
        Assert.False(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);
        // The checkpoint the player passed last becomes the game's lastCheckpoint.
        Assert.Same(first.transform, game.lastCheckpoint);

        second.gameObject.SendMessage("OnTriggerEnter", Player());
        Assert.False(second.gameObject.activeSelf);
        Assert.Same(second.transform, game.lastCheckpoint);
    }

    [Fact]
    public void CargoDeliveredInFreeRidePaysAndIsGone()
    {
        var game = NewGame(GameRegime.Free, 0);
        DataContainer.instance.gameMode = DataContainer.GameModes.FREERIDE;
        var finish = Finish();
        var cargo = Racer("Cargo");
        StartRace(game);

        finish.gameObject.SendMessage("OnTriggerEnter", cargo);

        Assert.Equal(1500 + 100, DataContainer.instance.userCash);
        // The comparison relies on Unity's == treating a destroyed object as null, since the
        // delivered cargo is removed.
        Assert.True(cargo.gameObject == null);
    }

    [Fact]
    public void CargoLeavingTheTruckLosesTheRaceOnce()
    {
        var game = NewGame(GameRegime.Free, 0);
        DataContainer.instance.gameMode = DataContainer.GameModes.FREERIDE;
        var truck = game.playerCarGO;
        truck.AddComponent<CargoCollider>();
        StartRace(game);

        truck.SendMessage("OnTriggerExit", Racer("Cargo"));
        Assert.Equal(GameMaster.GameState.Lose, game.gameState);

        // Back in Play, a second piece of cargo leaving the truck must not cause another loss, so
        // cargo can lose the race only once.
        game.ChangeGameState(GameMaster.GameState.Play);
        truck.SendMessage("OnTriggerExit", Racer("Cargo"));
        Assert.Equal(GameMaster.GameState.Play, game.gameState);
    }

    [Fact]
    public void TheRivalFinishingFirstMakesThePlayerLoseAndAfterAWinRecordsNothing()
    {
        var game = NewGame(GameRegime.Rivals, 0);
        var finish = Finish();
        StartRace(game);
        Engine.RunFrame(1f);
        finish.gameObject.SendMessage("OnTriggerEnter", Player());
        // A rival finishing after the player has won changes nothing, and rivalFinished stays
        // false.
        finish.gameObject.SendMessage("OnTriggerEnter", Racer("Rival"));
        Assert.Equal(GameMaster.GameState.Win, game.gameState);
        Assert.False(game.rivalFinished);

        game.ChangeGameState(GameMaster.GameState.Play);
        Engine.RunFrame(2f);
        finish.gameObject.SendMessage("OnTriggerEnter", Racer("Rival"));
        Assert.True(game.rivalFinished);
        // The rival time counts from the new switch to Play, not from the first start: two
        // seconds, not three.
        Assert.Equal(2f, game.rivalTime);

        finish.gameObject.SendMessage("OnTriggerEnter", Player());
        Assert.Equal(GameMaster.GameState.Lose, game.gameState);
        // Losing pays nothing. The cash still holds only the first win's 100.
        Assert.Equal(1500 + 100, DataContainer.instance.userCash);
    }

    [Fact]
    public void AWinOpensTheNextLevelOnlyInTheCurrentRegime()
    {
        // Level 20 in the rivals winter regime; winning it should open index 21 for that regime
        // alone.
        var game = NewGame(GameRegime.RivalsWinter, 20);
        var next = DataContainer.instance.levelSettings[21];
        StartRace(game);

        game.ChangeGameState(GameMaster.GameState.Win);

        Assert.Equal(Open, next.stateInRivalsRegime_winter);
        Assert.Equal(new[] { Close, Close, Close, Close, Close },
            new[] { next.stateInFreeRegime, next.stateInTimeRegime, next.stateInRivalsRegime, next.stateInFreeRegime_winter, next.stateInTimeRegime_winter });

        // Winning at level 23, the highest level used in these tests, must still end in Win.
        game.gameLevel = 23;
        game.ChangeGameState(GameMaster.GameState.Win);
        Assert.Equal(GameMaster.GameState.Win, game.gameState);
    }

    [Fact]
    public void CargoOutsideFreeRideOrWhileLogsLoadChangesNothing()
    {
        var game = NewGame(GameRegime.Time, 0);
        var finish = Finish();
        var truck = game.playerCarGO;
        truck.AddComponent<CargoCollider>();
        var cargo = Racer("Cargo");
        StartRace(game);

        // In the time regime neither the finish line nor the truck reacts to cargo: no pay, no
        // removal, no loss.
        finish.gameObject.SendMessage("OnTriggerEnter", cargo);
        truck.SendMessage("OnTriggerExit", cargo);
        Assert.Equal(1500, DataContainer.instance.userCash);
        Assert.True(cargo.gameObject != null);
        Assert.Equal(GameMaster.GameState.Play, game.gameState);

        DataContainer.instance.gameMode = DataContainer.GameModes.FREERIDE;
        // Even in free ride, cargo leaving the truck while loadLogs is set must not lose the race.
        game.loadLogs = true;
        truck.SendMessage("OnTriggerExit", cargo);
        Assert.Equal(GameMaster.GameState.Play, game.gameState);
    }
}
