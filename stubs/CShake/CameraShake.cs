// Stand-in for Camera Shake (Thinksquirrel.CShake): shaking the camera shows nothing here.
using UnityEngine;

namespace Thinksquirrel.CShake
{
    public class CameraShake : MonoBehaviour
    {
        /// <summary>
        /// Empty in this stub, unlike Camera Shake, whose Shake shakes the camera.
        /// </summary>
        public void Shake()
        {
        }
    }
}
