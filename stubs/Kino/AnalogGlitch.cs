// Stand-in for Kino AnalogGlitch (a camera image effect): its settings are kept as state, nothing is drawn.
using UnityEngine;

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
        public float scanLineJitter;
        public float colorDrift;
    }
}
