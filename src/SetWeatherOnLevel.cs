/*
 * On each GameStarted, sets the weather for GameMaster.gameLevel. Summer time and rivals races
 * take their rain intensity from rainIntensityOnLevel and turn snow off; any other regime turns
 * rain off and enables snow only when snowActivity holds exactly 1 for that level. When rain is
 * on, a coroutine waits 4 seconds and then lets Update set GameMaster.inDirt whenever the player's
 * car has nonzero speed.
 */
using Assets.Source.Masters;
using DigitalRuby.RainMaker;
using System.Collections;
using UnityEngine;

/// <summary>
/// Устанавливает интенсивность дождя на всех уровнях
/// </summary>
public class SetWeatherOnLevel : MonoBehaviour
{
    [SerializeField] RainScript rain;

    public float[] rainIntensityOnLevel;

    public float[] snowActivity;
    public GameObject snow;


    private RCCCarControllerV2 player;
    private bool useDirt;

    private void Start()
    {
        GameMaster.instance.GameStarted += ChangeWeather;
        player = GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>();
    }

    private void ChangeWeather()
    {
        // Both dirt flags are cleared on every start, so a dry level never keeps a previous race's
        // dirt.
        GameMaster.instance.inDirt = false;
        useDirt = false;

        if (GameMaster.instance.gameRegime == GameRegime.Time || GameMaster.instance.gameRegime == GameRegime.Rivals)
        {
            rain.RainIntensity = rainIntensityOnLevel[GameMaster.instance.gameLevel];
            snow.SetActive(false);
        }
        else
        {
            rain.RainIntensity = 0;

            if (snowActivity[GameMaster.instance.gameLevel] == 1)
            {
                snow.SetActive(true);
            }
            else
            {
                snow.SetActive(false);
            }
        }
        

        player = GameMaster.instance.playerCarGO.GetComponent<RCCCarControllerV2>();
        if (rain.RainIntensity > float.Epsilon)
        {
            StartCoroutine(StartUseDirt());
        }
    }

    private IEnumerator StartUseDirt()
    {
        // Once set, useDirt stays true until the next ChangeWeather.
        yield return new WaitForSeconds(4f);
        useDirt = true;
    }

    private void Update()
    {
        if (useDirt)
        {
            if (rain.RainIntensity > float.Epsilon && player.speed != 0f)
            {
                GameMaster.instance.inDirt = true;
            }
        }
    }
}
