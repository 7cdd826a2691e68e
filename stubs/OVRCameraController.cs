// Stand-in for the Oculus Rift camera rig, not the rig itself: its transform is the head, which
// the host turns in place of the Rift's head tracking.
using UnityEngine;

public class OVRCameraController : MonoBehaviour {
}
