/*
 * Holds the player's progress and the designer-set level data as a ScriptableObject, and persists
 * them to GameData.dat under Application.persistentDataPath. initializeContainer publishes the
 * asset through the static instance. saveContainer and createContainerData copy the fields into a
 * GameDataObject and write it, and loadContainer reads one back. On load, per-level progress
 * (states and best time) comes from the file, while level design values come from the asset; any
 * failure while loading rewrites the file from the in-memory values. resetAllToInitialValues
 * restores a new-game state in memory only.
 */
using System;
using UnityEngine;
using Assets.Source.DataControl.Base;
using Assets.Source.Utilities;

namespace Assets.Source.DataControl.GameData
{
    public class DataContainer : BaseDataContainer
    {
        /// <summary>
        /// Stays null until initializeContainer runs, which DataMaster does from its Awake;
        /// SetObjActiveOnLevel reads the level indices through it.
        /// </summary>
        public static DataContainer instance;

        /// <summary>
        /// user has launched the game for the first time?
        /// </summary>
        public bool firstRun;

        /// <summary>
        /// current levels number of free ride regime
        /// </summary>
        public int currentLevelFreeRegime;

        /// <summary>
        /// current levels number of time regime
        /// </summary>
        public int currentLevelTimeRegime;

        /// <summary>
        /// current levels number of rivals regime
        /// </summary>
        public int currentLevelRivalsRegime;

        /// <summary>
        /// Winter counterparts of the three level indices above; they are saved, loaded and reset
        /// with them, and SetObjActiveOnLevel uses the time and rivals ones to pick the object to
        /// show in winter regimes.
        /// </summary>
        public int currentLevelFreeRegime_winter;
        public int currentLevelTimeRegime_winter;
        public int currentLevelRivalsRegime_winter;

        /// <summary>
        /// current user car
        /// </summary>
        public int currentCar;

        /// <summary>
        /// These two flags are not part of GameDataObject, so they are neither saved nor loaded.
        /// </summary>
        [HideInInspector] public bool showControlsSetup; // should we show controls setup panel?
        [HideInInspector] public bool showMainTutorial; // should we show the rules of the game?

        /// <summary>
        /// Only adds an Inspector heading; it does not change how the fields below are stored.
        /// </summary>
        [Header("Player Data")]

        /// <summary>
        /// user cash (bonuses)
        /// </summary>
        [SerializeField] public int userCash;

        /// <summary>
        /// Current regime (level type)
        /// </summary>
        [SerializeField] public GameRegime currentRegime;

        /// <summary>
        /// Designated game mode: career or free ride
        /// </summary>
        [SerializeField] public GameModes gameMode;

        /// <summary>
        /// Car control type
        /// </summary>
        [SerializeField] public ControlTypes controlType;

        /// <summary>
        /// Upgrades settings data
        /// </summary>
        public UpgradesData[] upgradesData;

        [Header("Levels Settings")]

        /// <summary>
        /// Game and free ride regimes tutorial messages database
        /// </summary>
        public string[] gameTutorialMessages;
        /// <summary>
        /// Free riding tutorial messages database
        /// </summary>
        public string[] freerideTutorialMessages;

        /// <summary>
        /// Levels settings data
        /// </summary>
        public LevelSettings[] levelSettings;

        /// <summary>
        /// game mode: Career or Free ride
        /// </summary>
        [SerializeField]
        public enum GameModes
        {
            CAREER,     // Career mode
            FREERIDE    // free ride mode
        }

        /// <summary>
        /// Car control type
        /// </summary>
        [SerializeField]
        public enum ControlTypes
        {
            WHEEL,  // WHEEL MODE
            ARROW,  // ARROW MODE
            GYRO    // GYRO MODE
        }

        /// <summary>
        /// One entry of upgrade levels; loadContainer replaces the whole array from the file, and
        /// resetAllToInitialValues sets all three values of every entry to 0.
        /// </summary>
        [Serializable]
        public class UpgradesData
        {
            [SerializeField] public int engine;
            [SerializeField] public int brakes;
            [SerializeField] public int tires;
        }

        /// <summary>
        /// Mixes two kinds of data: the six state fields and bestTime are player progress taken
        /// from the save file, while every other field is level design that loadContainer takes
        /// from the asset.
        /// </summary>
        [Serializable]
        public class LevelSettings
        {
            [SerializeField] public LevelState stateInFreeRegime;
            [SerializeField] public LevelState stateInTimeRegime;
            [SerializeField] public LevelState stateInRivalsRegime;

            public LevelState stateInFreeRegime_winter;
            [SerializeField] public LevelState stateInTimeRegime_winter;
            [SerializeField] public LevelState stateInRivalsRegime_winter;

            [SerializeField]
            public bool night;
            [SerializeField]
            public bool enableCrashes;

            [SerializeField]
            public int crashCount;
            [SerializeField]
            public bool loadLogs;

            [SerializeField]
            public int logsCount;
            [SerializeField]
            public bool enableCargo;

            [SerializeField]
            public CargoType cargoType;

            [SerializeField]
            public int startPointNum;

            [SerializeField]
            public int finishPointNum;

            [SerializeField]
            public int bonus;

            [SerializeField]
            public int timeLimit;

            [SerializeField]
            public int[] checkPoints;

            [SerializeField]
            public string tutorial;

            [SerializeField] public enum CargoType
            {
                LOGS,
                BARRELS,
                LOGSNOFULL
            }

            /// <summary>
            /// resetAllToInitialValues uses only Close and Open.
            /// </summary>
            [SerializeField] public enum LevelState
            {
                Close,
                Open,
                Clear
            }
            /// <summary>
            /// resetAllToInitialValues fills this with float.MaxValue, widened to double, as the
            /// starting value for every level.
            /// </summary>
            [SerializeField] public double bestTime;
        }

        /// <summary>
        /// Plain serializable snapshot that saveContainer and createContainerData write to
        /// GameData.dat and loadContainer reads back.
        /// </summary>
        [Serializable]
        public class GameDataObject
        {
            public bool firstRun; // user has launched the game for the first time?

            public int currentLevelFreeRegime; // current levels number of free regime
            public int currentLevelTimeRegime; // current levels number of time regime
            public int currentLevelRivalsRegime; // current levels number of rivals regime

            public int currentLevelFreeRegime_winter;
            public int currentLevelTimeRegime_winter;
            public int currentLevelRivalsRegime_winter;

            public int currentCar; // current user car

            public int userCash; // user cash (bonuses)

            public ControlTypes controlType; // car control type

            public UpgradesData[] upgradesData; // upgrades settings

            public LevelSettings[] levelSettings; // levels settings

            /// <summary>
            /// Creating a new game data object that contains the transmitted elements
            /// </summary>
            /// <param name="firstRun">user starts the game for the first time?</param>
            /// <param name="currentLevelFreeRegime">current levels number of free ride regime</param>
            /// <param name="currentLevelTimeRegime">current levels number of time regime</param>
            /// <param name="currentLevelRivalsRegime">current levels number of rivals regime</param>
            /// <param name="currentCar">current user car</param>
            /// <param name="userCash">user cash (bonuses)</param>
            /// <param name="gameMode">game mode: Career or Free ride</param>
            /// <param name="controlType">account control type</param>
            /// <param name="upgData">car upgrade data</param>
            /// <param name="gameTutorialMessages">game and free ride regimes tutorial messages database</param>
            /// <param name="freerideTutorialMessages">free ride level tutorial messages database</param>
            /// <param name="levelSettings">levels settings data</param>
            public GameDataObject(bool firstRun, int currentLevelFreeRegime, int currentLevelTimeRegime,
                int currentLevelRivalsRegime, int currentLevelFreeRegime_winter, int currentLevelTimeRegime_winter,
                int currentLevelRivalsRegime_winter,
                int currentCar, int userCash, GameModes gameMode, ControlTypes controlType, UpgradesData[] upgData,
                string[] gameTutorialMessages, string[] freerideTutorialMessages, LevelSettings[] levelSettings)
            {
                // Arrays are assigned by reference, so the snapshot shares the container's
                // UpgradesData and LevelSettings objects rather than copying them.
                this.firstRun = firstRun;
                this.currentLevelFreeRegime = currentLevelFreeRegime;
                this.currentLevelTimeRegime = currentLevelTimeRegime;
                this.currentLevelRivalsRegime = currentLevelRivalsRegime;
                this.currentLevelFreeRegime_winter = currentLevelFreeRegime_winter;
                this.currentLevelTimeRegime_winter = currentLevelTimeRegime_winter;
                this.currentLevelRivalsRegime_winter = currentLevelRivalsRegime_winter;
                this.currentCar = currentCar;
                this.userCash = userCash;
                this.levelSettings = levelSettings;
                this.controlType = controlType;
                upgradesData = upgData;
            }
        }

        /// <summary>
        /// Container init
        /// </summary>
        public override void initializeContainer()
        {
            // Must run before anything reads DataContainer.instance; DataMaster calls it for every
            // container it holds.
            instance = this;
            Debug.Log("<b>Data Container initialized</b>");
        }

        /// <summary>
        /// Data save
        /// </summary>
        public override void saveContainer()
        {
            // The snapshot takes the current field values at call time; the same file name is
            // built in loadContainer and createContainerData, so renaming it in one place alone
            // would split saving from loading.
            GameDataObject saveDataObject = new GameDataObject(firstRun, currentLevelFreeRegime, currentLevelTimeRegime,
                currentLevelRivalsRegime,
                currentLevelFreeRegime_winter, currentLevelTimeRegime_winter, currentLevelRivalsRegime_winter, currentCar,
                userCash, gameMode, controlType, upgradesData, gameTutorialMessages, freerideTutorialMessages,
                levelSettings);
            string filename = "GameData.dat";
            string folder = Application.persistentDataPath;
            string path = string.Format("{0}/{1}", folder, filename);

            DataSerializer.WriteToBinaryFile(path, saveDataObject);
            Debug.Log("<color=green>[Save report] saved <b>levels</b> resources</color>\npath: " + path);
        }

        /// <summary>
        /// Load data
        /// </summary>
        public override void loadContainer()
        {
            try {
                GameDataObject loadedObject;
                string filename = "GameData.dat";
                string folder = Application.persistentDataPath;
                string path = string.Format("{0}/{1}", folder, filename);

                // Any exception from here on jumps to the catch, whether the file is missing or
                // unreadable or its levelSettings is null; fields already assigned before the
                // throw keep their loaded values.
                loadedObject = DataSerializer.ReadFromBinaryFile<GameDataObject>(path);
                firstRun = loadedObject.firstRun;
                currentLevelFreeRegime = loadedObject.currentLevelFreeRegime;
                currentLevelTimeRegime = loadedObject.currentLevelTimeRegime;
                currentLevelRivalsRegime = loadedObject.currentLevelRivalsRegime;

                currentLevelFreeRegime_winter = loadedObject.currentLevelFreeRegime_winter;
                currentLevelTimeRegime_winter = loadedObject.currentLevelTimeRegime_winter;
                currentLevelRivalsRegime_winter = loadedObject.currentLevelRivalsRegime_winter;

                currentCar = loadedObject.currentCar;
                userCash = loadedObject.userCash;
                // The asset's upgrade entries and their count are replaced by the file's array.
                upgradesData = loadedObject.upgradesData;
                controlType = loadedObject.controlType;
                // Copies the asset's design values over each loaded entry, so design edits in the
                // asset reach old saves while the loaded states and bestTime are kept. The index
                // runs over the file's array, so a file holding more levels than the asset throws
                // on levelSettings[i] and ends in the catch.
                for (int i = 0; i < loadedObject.levelSettings.Length; i++)
                {
                    loadedObject.levelSettings[i].night = levelSettings[i].night;
                    loadedObject.levelSettings[i].enableCrashes = levelSettings[i].enableCrashes;
                    loadedObject.levelSettings[i].crashCount = levelSettings[i].crashCount;
                    loadedObject.levelSettings[i].loadLogs = levelSettings[i].loadLogs;
                    loadedObject.levelSettings[i].logsCount = levelSettings[i].logsCount;
                    loadedObject.levelSettings[i].enableCargo = levelSettings[i].enableCargo;
                    loadedObject.levelSettings[i].cargoType = levelSettings[i].cargoType;
                    loadedObject.levelSettings[i].startPointNum = levelSettings[i].startPointNum;
                    loadedObject.levelSettings[i].finishPointNum = levelSettings[i].finishPointNum;
                    loadedObject.levelSettings[i].bonus = levelSettings[i].bonus;
                    loadedObject.levelSettings[i].timeLimit = levelSettings[i].timeLimit;
                    loadedObject.levelSettings[i].checkPoints = levelSettings[i].checkPoints;
                    loadedObject.levelSettings[i].tutorial = levelSettings[i].tutorial;
                }

                // With equal lengths, the merged array replaces the asset's array. Only a shorter
                // file reaches the else branch, where loaded entries overwrite the first slots.
                // For example, a 12-level asset with a 10-level file takes entries 0 to 9 from the
                // file and keeps levels 10 and 11 as authored.
                if (levelSettings.Length == loadedObject.levelSettings.Length)
                {
                    this.levelSettings = loadedObject.levelSettings;
                }
                else
                {
                    for (int i = 0; i < loadedObject.levelSettings.Length; i++)
                    {
                        levelSettings[i] = loadedObject.levelSettings[i];
                    }
                }

                Debug.Log("<color=orange>[Load report] loaded <b>levels</b> resources</color>\npath: " + path);
            }
            catch (Exception)
            {
                // On any load failure, the current in-memory values are written out as a new
                // GameData.dat; these may be partly loaded.
                createContainerData();
            }
            
        }

        /// <summary>
        /// Create new data file
        /// </summary>
        public override void createContainerData()
        {
            // Uses the same snapshot and path as saveContainer and differs only in its log line;
            // loadContainer calls it as the fallback writer.
            GameDataObject createContainerDataObject = new GameDataObject(firstRun, currentLevelFreeRegime,
                currentLevelTimeRegime, currentLevelRivalsRegime,
                currentLevelFreeRegime_winter, currentLevelTimeRegime_winter, currentLevelRivalsRegime_winter,
                currentCar, userCash, gameMode, controlType, upgradesData, gameTutorialMessages,
                freerideTutorialMessages, levelSettings);
            string filename = "GameData.dat";
            string folder = Application.persistentDataPath;
            string path = string.Format("{0}/{1}", folder, filename);

            DataSerializer.WriteToBinaryFile(path, createContainerDataObject);
            Debug.Log("<color=red>[Create report] created <b>levels</b> resources</color>\npath: " + path);
        }

        /// <summary>
        /// Sets up the game at the start of the game
        /// </summary>
        public void resetAllToInitialValues()
        {
            // Changes only memory; the new state reaches GameData.dat on the next saveContainer or
            // createContainerData call.
            firstRun = true;

            currentLevelFreeRegime = 0;
            currentLevelRivalsRegime = 0;
            currentLevelTimeRegime = 0;

            currentLevelFreeRegime_winter = 0;
            currentLevelRivalsRegime_winter = 0;
            currentLevelTimeRegime_winter = 0;

            currentCar = 0;

            // Every level is closed in all six regimes before selected ones are reopened below.
            foreach (var levelSetting in levelSettings)
            {
                levelSetting.stateInFreeRegime_winter = DataContainer.LevelSettings.LevelState.Close;
                levelSetting.stateInRivalsRegime_winter = DataContainer.LevelSettings.LevelState.Close;
                levelSetting.stateInTimeRegime_winter = DataContainer.LevelSettings.LevelState.Close;

                levelSetting.stateInFreeRegime = DataContainer.LevelSettings.LevelState.Close;
                levelSetting.stateInRivalsRegime = DataContainer.LevelSettings.LevelState.Close;
                levelSetting.stateInTimeRegime = DataContainer.LevelSettings.LevelState.Close;
                levelSetting.bestTime = float.MaxValue;
            }

            // Level 0 opens only in the three summer regimes. The indices below need at least 12
            // entries; a shorter levelSettings throws IndexOutOfRangeException.
            levelSettings[0].stateInFreeRegime = DataContainer.LevelSettings.LevelState.Open;
            levelSettings[0].stateInRivalsRegime = DataContainer.LevelSettings.LevelState.Open;
            levelSettings[0].stateInTimeRegime = DataContainer.LevelSettings.LevelState.Open;

            // Levels 9, 10 and 11 open in the rivals and time winter regimes; their free winter
            // state stays Close.
            levelSettings[11].stateInRivalsRegime_winter = DataContainer.LevelSettings.LevelState.Open;
            levelSettings[11].stateInTimeRegime_winter = DataContainer.LevelSettings.LevelState.Open;

            levelSettings[10].stateInRivalsRegime_winter = DataContainer.LevelSettings.LevelState.Open;
            levelSettings[10].stateInTimeRegime_winter = DataContainer.LevelSettings.LevelState.Open;

            levelSettings[9].stateInRivalsRegime_winter = DataContainer.LevelSettings.LevelState.Open;
            levelSettings[9].stateInTimeRegime_winter = DataContainer.LevelSettings.LevelState.Open;

            userCash = 1500;

            // Development builds, and play in the editor where Debug.isDebugBuild is also true,
            // start with 10000000 instead of 1500.
            if (Debug.isDebugBuild)
            {
                userCash = 10000000;
            }

            // Each upgrades entry is zeroed in place, and the array and its length are kept.
            foreach (var upgData in upgradesData)
            {
                upgData.engine = 0;
                upgData.brakes = 0;
                upgData.tires = 0;
            }
        }
    }
}
