// Replaces the ProCamera2D camera asset's ProCamera2DNumericBoundaries: while enabled, ProCamera2D keeps
// the camera's position within these bounds.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary = -10f;
        public float RightBoundary = 10f;
        public float BottomBoundary = -10f;
    }
}
