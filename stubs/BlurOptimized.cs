// Stand-in for Unity's Standard Assets image effects: BlurOptimized (a camera blur whose strength the game ramps).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize;
    }
}
