/*
 * Defines an empty Unity component that can attach to GameObjects but adds no behaviour.
 */
using UnityEngine;



public class AdMobOn : MonoBehaviour {
}
