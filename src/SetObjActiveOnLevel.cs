/*
 * Switches which level object and which seasonal terrain are visible each time GameMaster raises
 * GameStarted. SetActiveAndInactiveObjects hides every entry of setActiveObj, shows the one
 * indexed by the active regime's current level from DataContainer.instance, then calls SetTerrain
 * for summer or winter. SetTerrain creates a season's terrain from its prefab the first time it is
 * needed and stores it on GameMaster for reuse. It then toggles the summer and winter roots and
 * terrains so that only one season is active.
 */
using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;
using UnityEngine;

public class SetObjActiveOnLevel : MonoBehaviour
{
    public GameObject[] setActiveObj;
    public InactiveObjects[] setInactiveObj;

    [System.Serializable]
    public class InactiveObjects
    {
        public GameObject[] objects;
    }

    private void Start()
    {
        // Subscribing here makes the swap run on every GameStarted event, not just once at Start.
        GameMaster.instance.GameStarted += SetActiveAndInactiveObjects;
    }

    public void SetTerrain(bool isWinter){
        if(isWinter == false){
            if(GameMaster.instance.summerTerrain == null){
                // The prefab's world position is reused as the local position under the summer
                // root; for example, a prefab at (100, 0, 50) ends up offset by 100, 0, 50 from
                // that root.
                Vector3 newPos = GameMaster.instance.summerPrefab.transform.position;
                GameMaster.instance.summerTerrain = Instantiate(GameMaster.instance.summerPrefab, GameMaster.instance.summer.transform);
                GameMaster.instance.summerTerrain.transform.localPosition = newPos;
            }

            GameMaster.instance.summer.SetActive(true);
            GameMaster.instance.summerTerrain.SetActive(true);
            GameMaster.instance.winter.SetActive(false);

            // The winter terrain may not have been created yet, so it is hidden only if it already
            // exists.
            if(GameMaster.instance.winterTerrain != null){
                GameMaster.instance.winterTerrain.SetActive(false);
            }
        }
        else{
            if(GameMaster.instance.winterTerrain == null){
                Vector3 newPos = GameMaster.instance.winterPrefab.transform.position;
                GameMaster.instance.winterTerrain = Instantiate(GameMaster.instance.winterPrefab, GameMaster.instance.winter.transform);
                GameMaster.instance.winterTerrain.transform.localPosition = newPos;
            }

            GameMaster.instance.winterTerrain.SetActive(true);
            GameMaster.instance.winter.SetActive(true);
            GameMaster.instance.summer.SetActive(false);

            if(GameMaster.instance.summerTerrain != null){
                GameMaster.instance.summerTerrain.SetActive(false);
            }
        }
    }


    public void SetActiveAndInactiveObjects()
    {
        foreach (GameObject p in setActiveObj)
        {
            if (p != null)
            {
                p.SetActive(false);
            }
        }

        switch (GameMaster.instance.gameRegime)
        {
            case GameRegime.Time:
                // The level number indexes the array directly, so setActiveObj needs an entry for
                // every level number. A null entry at that index throws here, even though the loop
                // above skipped it.
                setActiveObj[DataContainer.instance.currentLevelTimeRegime].SetActive(true);
                SetTerrain(false);
                break;
            case GameRegime.Rivals:
                setActiveObj[DataContainer.instance.currentLevelRivalsRegime].SetActive(true);
                SetTerrain(false);
                break;
            case GameRegime.TimeWinter:
                setActiveObj[DataContainer.instance.currentLevelTimeRegime_winter].SetActive(true);
                SetTerrain(true);
                break;
            case GameRegime.RivalsWinter:
                setActiveObj[DataContainer.instance.currentLevelRivalsRegime_winter].SetActive(true);
                SetTerrain(true);
                break;
            default:
                // Any other regime falls back to the summer root and the first Terrain found under
                // it, even one an earlier race hid; it neither creates nor reads summerTerrain.
                GameMaster.instance.summer.SetActive(true);
                GameMaster.instance.summer.transform.GetComponentInChildren<Terrain>(true).gameObject.SetActive(true);
                GameMaster.instance.winter.SetActive(false);
                break;
        }
    }
}
