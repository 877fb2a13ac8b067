/*
 * When the player enters, reports this checkpoint to GameMaster and records it as the last
 * checkpoint.
 */
using UnityEngine;
using Assets.Source.Masters;

public class CheckPoint : MonoBehaviour
{
    public int ind;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameMaster.instance.NextCheckPoint(this);
            GameMaster.instance.lastCheckpoint = gameObject.transform;
        }
    }
}
