// Stands in for the Pixelation image effect (Assets.Pixelation.Scripts.Pixelation): it keeps BlockCount
// and enabled, and draws nothing.
using UnityEngine;

namespace Assets.Pixelation.Scripts
{
    public class Pixelation : MonoBehaviour
    {
        public float BlockCount;
    }
}
