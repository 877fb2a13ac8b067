// Stand-in for the RainMaker asset's rain renderer (DigitalRuby.RainMaker.RainScript): it holds
// the intensity and draws nothing.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript : MonoBehaviour
    {
        public float RainIntensity;
    }
}
