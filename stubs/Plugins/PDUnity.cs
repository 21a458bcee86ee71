// Stand-in for the Particle Designer player (SeventyOneSquared): a particle component; nothing is drawn, so reset()
// restarts nothing visible.
using UnityEngine;

namespace SeventyOneSquared
{
    public class PDUnity : MonoBehaviour
    {
        public float scale = 1f;

        public void reset() { }
    }
}
