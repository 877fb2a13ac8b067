/*
 * Holds one race's settings and state, with ChangeGameState as the single path between play, win
 * and lose. Entering Play zeroes the timer and clears rivalFinished before raising GameStarted,
 * and Update then adds each frame's time for as long as the state stays Play. Entering Win records
 * the best time, pays the level bonus into DataContainer and opens the next level in the current
 * regime only. NextCheckPoint relies on each checkpoint's ind equalling its index in checkPoints.
 */
using System;
using Assets.Source.DataControl.GameData;
using UnityEngine;

namespace Assets.Source.Masters
{
    /// <summary>
    /// Runs a race: its regime and level, the time, the checkpoints and the outcome.
    /// </summary>
    public class GameMaster : MonoBehaviour
    {
        public static GameMaster instance;

        public enum GameState
        {
            Play,
            Win,
            Lose
        }

        public GameRegime gameRegime;
        public int gameLevel;
        public GameState gameState;

        public GameObject summer;
        public GameObject winter;
        public GameObject summerPrefab;
        public GameObject winterPrefab;
        public GameObject summerTerrain;
        public GameObject winterTerrain;

        public GameObject playerCarGO;
        public GameObject turnArrowLeft;
        public GameObject turnArrowRight;

        public bool inDirt;
        public bool loadLogs;

        /// <summary>
        /// Checkpoints in route order; CheckPoint.ind is the index.
        /// </summary>
        public CheckPoint[] checkPoints;
        public Transform lastCheckpoint;

        public bool rivalFinished;
        public float levelTime;
        public float rivalTime;

        /// <summary>
        /// Raised when a race starts.
        /// </summary>
        public event Action GameStarted;

        void Awake()
        {
            instance = this;
        }

        void Update()
        {
            // Win and Lose freeze levelTime, so the finish time stays readable after the race.
            if (gameState == GameState.Play)
            {
                levelTime += Time.deltaTime;
            }
        }

        public void ChangeGameState(GameState state)
        {
            gameState = state;
            // Lose has no case here: only the state changes, so no time is recorded and no cash is
            // paid.
            switch (state)
            {
                case GameState.Play:
                    levelTime = 0;
                    rivalFinished = false;
                    // The check skips raising the event when nothing has subscribed.
                    if (GameStarted != null)
                    {
                        GameStarted();
                    }
                    break;
                case GameState.Win:
                    DataContainer.LevelSettings[] levels = DataContainer.instance.levelSettings;
                    // bestTime starts at float.MaxValue, so the first win always sets it; for
                    // example, a 12.5 s win then a 14 s win keeps 12.5.
                    levels[gameLevel].bestTime = Math.Min(levels[gameLevel].bestTime, levelTime);
                    // The bonus is paid on every win of the level, repeat wins included.
                    DataContainer.instance.userCash += levels[gameLevel].bonus;
                    // Winning the last level, index 23 of 24, opens nothing.
                    if (gameLevel + 1 < levels.Length)
                    {
                        OpenInCurrentRegime(levels[gameLevel + 1]);
                    }
                    break;
            }
        }

        void OpenInCurrentRegime(DataContainer.LevelSettings level)
        {
            DataContainer.LevelSettings.LevelState open = DataContainer.LevelSettings.LevelState.Open;
            // Only the state for the regime being played is opened; for example, a win in Rivals
            // leaves the next level's Time state unchanged.
            switch (gameRegime)
            {
                case GameRegime.Free:
                    level.stateInFreeRegime = open;
                    break;
                case GameRegime.Time:
                    level.stateInTimeRegime = open;
                    break;
                case GameRegime.Rivals:
                    level.stateInRivalsRegime = open;
                    break;
                case GameRegime.TimeWinter:
                    level.stateInTimeRegime_winter = open;
                    break;
                case GameRegime.RivalsWinter:
                    level.stateInRivalsRegime_winter = open;
                    break;
            }
        }

        public void Lose()
        {
            ChangeGameState(GameState.Lose);
        }

        public void CargoLost()
        {
            Lose();
        }

        /// <summary>
        /// Hides the passed checkpoint and shows the next one, where there is one.
        /// </summary>
        public void NextCheckPoint(CheckPoint checkPoint)
        {
            checkPoint.gameObject.SetActive(false);
            // With two checkpoints, passing ind 0 shows checkpoint 1, while passing ind 1 only
            // hides it.
            if (checkPoint.ind + 1 < checkPoints.Length)
            {
                checkPoints[checkPoint.ind + 1].gameObject.SetActive(true);
            }
        }
    }
}
