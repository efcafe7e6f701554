// Stand-in for Standard Assets' SmoothFollow camera: holds its target; no camera motion is simulated.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
    }
}
