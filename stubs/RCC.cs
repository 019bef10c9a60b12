// Stand-ins for the car-physics asset: the controller is only a behaviour to enable, and the camera
// holds the car it follows.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
}

public class RCCCarCamera : MonoBehaviour {
	public Transform playerCar;
}
