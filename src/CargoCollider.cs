/*
 * When cargo leaves this trigger in free ride with loadLogs off, reports it lost, then removes
 * only this component so it reports once.
 */
using UnityEngine;
using Assets.Source.Masters;
using Assets.Source.DataControl.GameData;

public class CargoCollider : MonoBehaviour
{

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cargo")
        {
            if(!GameMaster.instance.loadLogs)
            if (DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
            {
                GameMaster.instance.CargoLost();
                Destroy(this);
            }         
        }
    }
}
