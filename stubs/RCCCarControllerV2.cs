// Stand-in for the Realistic Car Controller asset's car physics (RCCCarControllerV2): it holds
// the speed that a driver, or the example, sets; there is no physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public float speed;
}
