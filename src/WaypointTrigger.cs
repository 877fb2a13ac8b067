using UnityEngine;

/// <summary>
/// Forwards player and rival passes through this waypoint's collider to RaceProgressManager.
/// </summary>
public class WaypointTrigger : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider coll)
    {
        // Only objects tagged Player or Rival count; the tag is passed on so the manager can tell
        // them apart.
        if (coll.CompareTag("Player") || coll.CompareTag("Rival"))
        {
            RaceProgressManager.instance.TriggerEnter(coll.tag, GetComponent<Collider>());
        }
    }
}
