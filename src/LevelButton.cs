/*
 * Drives one level-select button. On enable it sets the lock icon, label or rival avatar,
 * clickability and press offset from the saved level state for the current game regime. On click
 * it stores the chosen level in DataContainer and GameMaster. Debug builds start unlocked, but the
 * regime blocks at the end of OnEnable re-check the saved state for the Time, Rivals and both
 * winter regimes, so only other regimes stay open there. Start adds three click listeners that run
 * in order: show the race button, play the click sound, then LoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;

public class LevelButton : MonoBehaviour {
    /// <summary>
    /// lockGO is shown over closed levels; lvlText holds the number label on non-rival buttons.
    /// </summary>
    [Header("Spites & Text")]
    public GameObject lockGO;
    public Text lvlText;
    public bool openLevel;

    /// <summary>
    /// Selects the rival layout, which toggles avatarGO instead of clearing the number label when
    /// locked.
    /// </summary>
    public bool rivals;
    public Image avatar;
    public Text rivalName;
    public GameObject avatarGO;
    public Text reward;


    DataContainer.LevelSettings ls;

    /// <summary>
    /// One-based: level 1 reads levelSettings[0], and winter buttons use 21 and up so that levelNum
    /// - 20 gives the shown number.
    /// </summary>
    public int levelNum = 1;

    void OnEnable()
    {
        
        // Debug builds skip the saved-state lookup and show the button open, though the regime
        // checks at the end of this method can still lock it.
        if (Debug.isDebugBuild)
        {
            openLevel = true;
        }
        else
        {
            openLevel = false;
        }

        if (!openLevel)
        {
            if (GameMaster.instance.gameRegime == GameRegime.Time || GameMaster.instance.gameRegime == GameRegime.Rivals)
            {
                // Either branch reads index levelNum - 1, so levelNum 3 reads entry 2.
                ls = DataContainer.instance.levelSettings[levelNum - 1];
            }
            else
            {
                ls = DataContainer.instance.levelSettings[levelNum - 1];
            }
            Debug.LogError(levelNum - 1);
            Debug.LogError(ls);
            DataContainer.LevelSettings.LevelState levelState;
            // Each regime has its own state field; any other regime is treated as closed.
            switch (GameMaster.instance.gameRegime)
            {
                case GameRegime.Free:
                    {
                        levelState = ls.stateInFreeRegime;
                        break;
                    }
                case GameRegime.Time:
                    {
                        levelState = ls.stateInTimeRegime;
                        break;
                    }
                case GameRegime.Rivals:
                    {
                        levelState = ls.stateInRivalsRegime;
                        break;
                    }
                case GameRegime.TimeWinter:
                    {
                        levelState = ls.stateInTimeRegime_winter;
                        break;
                    }
                case GameRegime.RivalsWinter:
                    {
                        levelState = ls.stateInRivalsRegime_winter;
                        break;
                    }
                default:
                    {
                        levelState = DataContainer.LevelSettings.LevelState.Close;
                        break;
                    }
            }
            // A closed button is locked and disabled, and its press offset is zeroed so
            // ButtonMovement no longer shifts it when touched.
            if (levelState == DataContainer.LevelSettings.LevelState.Close)
            {
                if (!rivals)
                {
                    lockGO.SetActive(true);
                    lvlText.text = string.Empty;
                    GetComponent<Button>().interactable = false;
                    transform.GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, 0);
                }
                else
                {
                    lockGO.SetActive(true);
                    avatarGO.SetActive(false);
                    GetComponent<Button>().interactable = false;
                    transform.GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, 0);
                }
            }
            else
            {
                if (!rivals)
                {
                    lockGO.SetActive(false);
                    Debug.Log(GameRegime.TimeWinter);
                    // Winter time levels are numbered from 21, so levelNum 21 is labelled 1.
                    if (GameMaster.instance.gameRegime == GameRegime.TimeWinter)
                        lvlText.text = (levelNum - 20).ToString();
                    else
                        lvlText.text = levelNum.ToString();
                    GetComponent<Button>().interactable = true;
                    transform.GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, -3);
                }
                else
                {
                    lockGO.SetActive(false);
                    avatarGO.SetActive(true);
                    GetComponent<Button>().interactable = true;
                    transform.GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, -3);
                }
            }
            // Rivals regimes open the button here regardless of levelState. The rival blocks below
            // then set the lock and clickability again from the saved state, keeping the avatar
            // and press offset set here.
            if (GameMaster.instance.gameRegime == GameRegime.Rivals
                || GameMaster.instance.gameRegime == GameRegime.RivalsWinter)
            {
                lockGO.SetActive(false);
                avatarGO.SetActive(true);
                GetComponent<Button>().interactable = true;
                transform.GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, -3);
            }
        }
        else
        {
            lockGO.SetActive(false);
            if (avatarGO != null)
            avatarGO.SetActive(true);
            if (GameMaster.instance.gameRegime == GameRegime.TimeWinter)
                lvlText.text = (levelNum - 20).ToString();
            else
            lvlText.text = levelNum.ToString();
            GetComponent<Button>().interactable = true;
            transform.GetComponent<ButtonMovement>().pressedOffset = new Vector3(0, -3);
        }
        if (GameMaster.instance.gameRegime == GameRegime.Rivals)
        {
            // Rival avatar and name arrays are indexed like levelSettings, with levelNum 1 using
            // entry 0.
            avatar.overrideSprite = UIMaster.instance.rivalBigAvatars[levelNum - 1];
            rivalName.text = UIMaster.instance.rivalNames[levelNum - 1];
            if (DataContainer.instance.levelSettings[levelNum - 1].stateInRivalsRegime == DataContainer.LevelSettings.LevelState.Open)
            {
                lockGO.SetActive(false);
                GetComponent<Button>().interactable = true;
            }
            else
            {
                lockGO.SetActive(true);
                GetComponent<Button>().interactable = false;
            }
        }
        if (GameMaster.instance.gameRegime == GameRegime.RivalsWinter)
        {
            if (DataContainer.instance.levelSettings[levelNum - 1].stateInRivalsRegime_winter == DataContainer.LevelSettings.LevelState.Open)
            {
                lockGO.SetActive(false);
                GetComponent<Button>().interactable = true;
            }
            else
            {
                lockGO.SetActive(true);
                GetComponent<Button>().interactable = false;
            }
            // Winter rivals reuse the same arrays from their start, so levelNum 21 takes entry 0.
            avatar.overrideSprite = UIMaster.instance.rivalBigAvatars[levelNum - 1 - 20];
            rivalName.text = UIMaster.instance.rivalNames[levelNum - 1 - 20];
        }
        if (GameMaster.instance.gameRegime == GameRegime.Time)
        {
            if (DataContainer.instance.levelSettings[levelNum - 1].stateInTimeRegime == DataContainer.LevelSettings.LevelState.Open)
            {
                lockGO.SetActive(false);
                GetComponent<Button>().interactable = true;
            }
            else
            {
                lockGO.SetActive(true);
                GetComponent<Button>().interactable = false;
            }
        }
        if (GameMaster.instance.gameRegime == GameRegime.TimeWinter)
        {
            if (DataContainer.instance.levelSettings[levelNum - 1].stateInTimeRegime_winter == DataContainer.LevelSettings.LevelState.Open)
            {
                lockGO.SetActive(false);
                GetComponent<Button>().interactable = true;
            }
            else
            {
                lockGO.SetActive(true);
                GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Switches to career mode and stores the zero-based level index in the active regime's
    /// current-level field and in GameMaster.gameLevel. Other regimes only set gameLevel.
    /// </summary>
    public void LoadLevel ()
    {
        DataContainer.instance.gameMode = DataContainer.GameModes.CAREER;

        switch(GameMaster.instance.gameRegime)
        {
            case GameRegime.Free:
                {
                        DataContainer.instance.currentLevelFreeRegime = levelNum - 1;
                    Debug.Log("111111111");
                    break;
                }
            case GameRegime.Time:
                {
                        DataContainer.instance.currentLevelTimeRegime = levelNum - 1;
                    Debug.Log(DataContainer.instance.currentLevelTimeRegime);
                    Debug.Log("222222222");
                    break;
                }
            case GameRegime.Rivals:
                {
                        DataContainer.instance.currentLevelRivalsRegime = levelNum - 1;
                    Debug.Log(DataContainer.instance.currentLevelRivalsRegime);
                    Debug.Log("3333333");
                    break;
                }
            case GameRegime.TimeWinter:
                {
                    DataContainer.instance.currentLevelTimeRegime_winter = levelNum - 1;
                    Debug.Log(DataContainer.instance.currentLevelTimeRegime_winter);
                    Debug.Log("4444444444");
                    break;
                }
            case GameRegime.RivalsWinter:
                {
                    DataContainer.instance.currentLevelRivalsRegime_winter = levelNum - 1;
                    Debug.Log(DataContainer.instance.currentLevelRivalsRegime_winter);
                    Debug.Log("555555555");
                    break;
                }
            default:
                break;
        }
        GameMaster.instance.gameLevel = levelNum - 1;
    }

    void Start () {
        // Listeners run in the order added, so the race-button flag and click sound come before
        // LoadLevel stores the level.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            UIMaster.instance.showRaceButton = true;

        });

        GetComponent<Button>().onClick.AddListener(() =>
        {
            Assets.Source.Audio.AudioMaster.instance.ButtonClick();
        });

        GetComponent<Button>().onClick.AddListener(() =>
        {
            LoadLevel();
        });
        // Rival buttons show the level's bonus as their reward; reward may be unassigned on other
        // buttons, hence the null check.
        if ((GameMaster.instance.gameRegime == GameRegime.Rivals || GameMaster.instance.gameRegime == GameRegime.RivalsWinter) && reward != null)
        {
            reward.text= DataContainer.instance.levelSettings[levelNum-1].bonus.ToString();
        }
    }
}
