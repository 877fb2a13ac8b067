/*
 * Checks that progress survives going through DataMaster and the save file at SavePath in each
 * test's temporary folder. It also checks what resetAllToInitialValues restores and how the quit
 * and clear calls handle the fromGame preference. One test writes progress with a first master and
 * loads it with a second. Another replaces the file with unreadable text and reads the rewritten
 * file back directly with DataSerializer.
 */
using System.IO;
using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;
using UnityEngine;
using Xunit;
using static SceneBuilder;

public class ProgressTests : Scene
{
    [Fact]
    public void ProgressIsThereAfterANewDataMasterLoads()
    {
        var master = StartDataMaster(NewContainer());
        var data = DataContainer.instance;
        data.userCash = 4200;
        data.currentCar = 2;
        data.levelSettings[1].stateInTimeRegime = Open;
        // The test relies on deactivating the first master to write the save before the second
        // master loads it.
        master.gameObject.SetActive(false);

        var loaded = NewContainer();
        StartDataMaster(loaded);

        // Loading makes the newly passed container the shared instance, with the saved values
        // copied into it.
        Assert.Same(loaded, DataContainer.instance);
        Assert.Equal(4200, loaded.userCash);
        Assert.Equal(2, loaded.currentCar);
        Assert.Equal(Open, loaded.levelSettings[1].stateInTimeRegime);
    }

    [Fact]
    public void AnUnreadableSaveIsReplacedByANewOne()
    {
        // Text that the save reader cannot parse. Starting the master must replace it with the
        // container's own data, so userCash 77 can be read back.
        File.WriteAllText(SavePath, "not a save");
        var data = NewContainer();
        data.userCash = 77;

        StartDataMaster(data);

        Assert.Equal(77, DataSerializer.ReadFromBinaryFile<DataContainer.GameDataObject>(SavePath).userCash);
    }

    [Fact]
    public void ResetClosesEveryLevelButTheFirstOnesAndResetsCashAndUpgrades()
    {
        var data = NewContainer();
        data.userCash = 9;
        data.levelSettings[5].stateInRivalsRegime = Open;
        data.levelSettings[0].bestTime = 3;
        data.upgradesData = new[] { new DataContainer.UpgradesData { engine = 2, brakes = 1 } };

        data.resetAllToInitialValues();

        Assert.True(data.firstRun);
        // A reset gives 1500 cash, which is the starting cash that the race tests add their
        // bonuses to.
        Assert.Equal(1500, data.userCash);
        Assert.Equal(Close, data.levelSettings[5].stateInRivalsRegime);
        Assert.Equal(Close, data.levelSettings[20].stateInTimeRegime_winter);
        Assert.Equal(Open, data.levelSettings[0].stateInTimeRegime);
        Assert.Equal(Close, data.levelSettings[0].stateInTimeRegime_winter);
        Assert.Equal(Open, data.levelSettings[9].stateInRivalsRegime_winter);
        Assert.Equal(Open, data.levelSettings[11].stateInTimeRegime_winter);
        // float.MaxValue marks a level with no time yet, so any finished time counts as the new
        // best.
        Assert.Equal(float.MaxValue, data.levelSettings[0].bestTime);
        Assert.Equal(0, data.upgradesData[0].engine + data.upgradesData[0].brakes);
    }

    [Fact]
    public void QuitMarksTheGameLeftAndClearPrefsDeletesThem()
    {
        var master = StartDataMaster(NewContainer());
        PlayerPrefs.SetString("fromGame", "true");

        master.gameObject.SendMessage("OnApplicationQuit", null);
        Assert.Equal("false", PlayerPrefs.GetString("fromGame"));

        master.ClearPrefs();
        // Once the key is deleted, GetString returns its default, the empty string.
        Assert.Equal("", PlayerPrefs.GetString("fromGame"));
    }
}
