/*
 * Checks the level-select screen: how each level button shows its lock, number, rival and reward,
 * and how clicking it leads to the race button and the race start. Each test builds a fresh scene
 * with the SceneBuilder helpers, sets level states and the regime, then runs frames with
 * Engine.RunFrame so the behaviours react. The first argument of LevelButton is the level number,
 * which maps to levelSettings index number minus one: button 2 reads index 1, and button 22 reads
 * index 21.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static SceneBuilder;

public class LevelSelectTests : Scene
{
    [Fact]
    public void AnOpenLevelShowsItsNumberAndAClosedOneTheLock()
    {
        // The fresh save is expected to leave index 0 open and index 1 closed in the time regime,
        // so button 1 is open and button 2 is locked.
        NewGame(GameRegime.Time, 0);
        var open = LevelButton(1, false);
        var closed = LevelButton(2, false);

        Assert.False(open.lockGO.activeSelf);
        Assert.Equal("1", open.lvlText.text);
        Assert.True(open.GetComponent<Button>().interactable);
        // Only an open button sinks when pressed. A locked one gets a zero offset so it stays
        // still.
        Assert.Equal(new Vector2(0, -3), open.GetComponent<ButtonMovement>().pressedOffset);

        Assert.True(closed.lockGO.activeSelf);
        Assert.Equal("", closed.lvlText.text);
        Assert.False(closed.GetComponent<Button>().interactable);
        Assert.Equal(new Vector2(0, 0), closed.GetComponent<ButtonMovement>().pressedOffset);
    }

    [Fact]
    public void ClickingALevelShowsTheRaceButtonPlaysTheClickAndRecordsTheLevel()
    {
        var game = NewGame(GameRegime.Time, 0);
        var ui = UI();
        var audio = Audio();
        var data = DataContainer.instance;
        // Opening index 1 makes button 2 clickable. FREERIDE is set first so the test can show
        // that the click switches the mode to CAREER.
        data.levelSettings[1].stateInTimeRegime = Open;
        data.gameMode = DataContainer.GameModes.FREERIDE;
        var button = LevelButton(2, false);
        // The first frame starts the behaviours so they are in place before the click.
        Engine.RunFrame(0f);

        button.GetComponent<Button>().OnPointerClick(new PointerEventData());
        Engine.RunFrame(0f);

        Assert.True(ui.raceButton.gameObject.activeSelf);
        Assert.Equal(new[] { audio.buttonClickClip }, audio.audioSource.played);
        Assert.Equal(DataContainer.GameModes.CAREER, data.gameMode);
        // Button 2 is recorded as index 1, both as the time-regime level and as the game's current
        // level.
        Assert.Equal(1, data.currentLevelTimeRegime);
        Assert.Equal(1, game.gameLevel);
    }

    [Fact]
    public void TheRaceButtonStartsTheRace()
    {
        var game = NewGame(GameRegime.Time, 0);
        var ui = UI();
        int started = 0;
        game.GameStarted += () => started++;
        // The game is put into Lose first, so the switch to Play after the click can be seen.
        game.ChangeGameState(GameMaster.GameState.Lose);
        ui.showRaceButton = true;
        Engine.RunFrame(0f);

        ui.raceButton.OnPointerClick(new PointerEventData());
        Engine.RunFrame(0f);

        // The started count must be exactly 1, so the click may raise GameStarted only once.
        Assert.Equal(1, started);
        Assert.Equal(GameMaster.GameState.Play, game.gameState);
        Assert.False(ui.raceButton.gameObject.activeSelf);
    }

    [Fact]
    public void APressedButtonMovesByItsOffsetAndBack()
    {
        var movement = Add<ButtonMovement>("Button");
        movement.transform.position = new Vector3(10, 10, 0);

        movement.OnPointerDown(new PointerEventData());
        // The default pressed offset (0, -3) moves y from 10 to 7 and leaves x and z alone.
        // Releasing the button adds it back.
        Assert.Equal(new Vector3(10, 7, 0), movement.transform.position);
        movement.OnPointerUp(new PointerEventData());
        Assert.Equal(new Vector3(10, 10, 0), movement.transform.position);
    }

    [Fact]
    public void EachRegimeReadsItsOwnLevelState()
    {
        var game = NewGame(GameRegime.Free, 0);
        UI();
        // Index 21 is level 22. Only its free state and its winter time state are opened.
        var level = DataContainer.instance.levelSettings[21];
        level.stateInFreeRegime = level.stateInTimeRegime_winter = Open;
        var button = LevelButton(22, false);
        var locked = new System.Collections.Generic.List<bool>();
        foreach (var regime in new[] { GameRegime.Free, GameRegime.Time, GameRegime.Rivals, GameRegime.TimeWinter, GameRegime.RivalsWinter })
        {
            game.gameRegime = regime;
            // Turning the button off and on again makes it read the newly set regime; the loop
            // relies on this.
            button.gameObject.SetActive(false);
            button.gameObject.SetActive(true);
            locked.Add(button.lockGO.activeSelf);
            Assert.Equal(!locked[locked.Count - 1], button.GetComponent<Button>().interactable);
            // In a winter regime, level 22 is labelled "2", i.e. 22 minus 20.
            if (regime == GameRegime.TimeWinter) Assert.Equal("2", button.lvlText.text);
        }
        // Expected locks in loop order: Free open, Time locked, Rivals locked, TimeWinter open,
        // RivalsWinter locked.
        Assert.Equal(new[] { false, true, true, false, true }, locked);
    }

    [Fact]
    public void ADebugBuildOpensClosedLevelsButNotInARivalRegime()
    {
        // The Scene constructor sets this flag back to false for every test, so it has to be set
        // here, before NewGame.
        Debug.isDebugBuild = true;
        var game = NewGame(GameRegime.Free, 0);
        UI();
        var button = LevelButton(2, true);
        Assert.False(button.lockGO.activeSelf);
        Assert.Equal("2", button.lvlText.text);

        game.gameRegime = GameRegime.Rivals;
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Assert.True(button.lockGO.activeSelf);
        Assert.False(button.GetComponent<Button>().interactable);
    }

    [Fact]
    public void AWinterRivalComesFromTheShiftedIndex()
    {
        NewGame(GameRegime.RivalsWinter, 20);
        var ui = UI();
        // Level 21 is the first winter level (index 20). With the shift it uses rival slot 0, so
        // the first big avatar and the first name appear.
        var button = LevelButton(21, true);
        Engine.RunFrame(0f);

        Assert.Same(ui.rivalBigAvatars[0], button.avatar.overrideSprite);
        Assert.Equal(ui.rivalNames[0], button.rivalName.text);
        Assert.True(button.avatarGO.activeSelf);
        Assert.False(button.lockGO.activeSelf);
        Assert.Equal("2100", button.reward.text);
    }
}
