using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the waypoints the player and the rival have passed in route order and shows the
/// player's place.
/// </summary>
public class RaceProgressManager : MonoBehaviour
{
    public static RaceProgressManager instance;

    public Collider[] waypoints;
    public Text placeText;

    int playerPassed;
    int rivalPassed;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A racer moves on only through its next waypoint.
    /// </summary>
    public void TriggerEnter(string tag, Collider waypoint)
    {
        if (tag == "Player")
        {
            if (IsNext(playerPassed, waypoint)) playerPassed++;
        }
        else if (IsNext(rivalPassed, waypoint))
        {
            rivalPassed++;
        }
        placeText.text = (playerPassed >= rivalPassed ? 1 : 2).ToString();
    }

    bool IsNext(int passed, Collider waypoint)
    {
        return passed < waypoints.Length && waypoints[passed] == waypoint;
    }
}
