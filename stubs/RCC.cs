// Stand-in for the car-controller package's camera and touch controller (RCCCarCamera, RCCUIController),
// which no registry serves: only the members the scripts use. The host sets them.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour {
	public Transform playerCar;
}

public class RCCUIController : MonoBehaviour {
	public bool pressing;
}
