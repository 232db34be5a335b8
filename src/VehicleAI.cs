/*
 * Drives a wheel-collider car around a Path's waypoints, steering toward the current waypoint and
 * swerving away from raycast hits. Each frame Update applies the stored torque, steer and brake to
 * the colliders first, then measures speed, reads the sensors and runs AI, which writes the values
 * used next frame. Trigger volumes tagged Brakezone lower the speed cap to 9 and may start a short
 * brake pulse, and Motor enforces the cap with heavy brake torque. Start must call setupAI before
 * AI indexes the waypoint list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleAI : MonoBehaviour {
    public WheelCollider FL_WheelCollider;
    public WheelCollider FR_WheelCollider;
    public WheelCollider RL_WheelCollider;
    public WheelCollider RR_WheelCollider;
    public WheelCollider[] Extra_WheelColliders;

    public Transform[] Extra_WheelTransforms;
    public Transform FL_Transform;
    public Transform FR_Transform;
    public Transform RL_Transform;
    public Transform RR_Transform;
    public Transform COM;
    public Path path;
    /// <summary>
    /// Configured cap in the units of currentSpeed; it is copied into m_MaxSpeed at Start and on
    /// leaving a brake zone.
    /// </summary>
    public int MaxSpeed;

	[Range(0, 1)]
    public float avoidSensitivity = 0.5f;
	[Range(0, 0.1f)]
    public float steerSensitivity = 0.01f;

    /// <summary>
    /// Scales the clamped motorTorque of -1 to 1 into rear-wheel torque, from -2500 to 2500.
    /// </summary>
    private int MotorFactor = 2500;
    private int SteerFactor = 45;
    /// <summary>
    /// Brake torque per unit of brake on every wheel; the 0.25 pulse gives 1550.
    /// </summary>
    private int BrakeFactor = 6200;

    private bool reversing;
    private float steer;
    private float brake;
    public float rayHeight = 1;
    public float forward_rayDistance = 8;
    public float wideAngle_rayDistance = 8;
    public float shortAngle_rayDistance = 10;
    public float sideways_rayDistance = 4;
    private float avoidanceSteer;
    private Vector3 steerVector;
    private float newSteer;
    private int WayOrder;
    private int CountOfWays;
    private bool brakePulseRunning = false;
    private bool shouldBrake;

    public float currentSpeed;
    private float motorTorque;

    


    // Use this for initialization
    void Start () {

		m_MaxSpeed = MaxSpeed;
        setupAI ();
		CountOfWays = path.Waypoints.Count;
    }

    /// <summary>
    /// Picks the waypoint nearest to COM as the first target. Distances are kept in waypoint order,
    /// and a sorted copy supplies the minimum, which IndexOf maps back to the first waypoint with
    /// that distance. For distances 12, 4 and 9, WayOrder becomes 1. The path needs at least one
    /// waypoint, because allDistances[0] is read unconditionally.
    /// </summary>
    void setupAI () {
		List<float> bufferDistances = new List<float> ();
		List<float> allDistances = new List<float> ();
        for (int i = 0; i < path.Waypoints.Count; i++) {
			bufferDistances.Add(Vector3.Distance (COM.position, path.Waypoints [i].position));
        }
		for (int b=0;b<bufferDistances.Count;b++){
			allDistances.Add (bufferDistances[b]);
		}
		allDistances.Sort ();
		float minDistance = allDistances [0];
		int minIndex = bufferDistances.IndexOf (minDistance);

		WayOrder = minIndex;
		TargetPath = path.Waypoints [minIndex];
        CountOfWays = path.Waypoints.Count;
    }


    // Update is called once per frame
    void Update () {
		// Motor, Steer and Brake use values set by the previous frame's AI and Sensors, and
		// Sensors runs before AI so that avoidanceSteer is current when steer is computed.
		Motor ();
		Steer ();
		Brake ();
		CalculateSpeed ();
		Sensors ();
		AI ();
		RotateWheelTransforms ();
    }

    // Rotate the wheel's transform in order to make them animated.
    void RotateWheelTransforms () {
		// rpm / 60 * 360 is degrees per second, so 120 rpm in a 0.02 s frame turns the wheel 14.4
		// degrees.
		FL_Transform.Rotate(FL_WheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		FL_Transform.localEulerAngles = new Vector3 (FL_Transform.localEulerAngles.x, FL_WheelCollider.steerAngle - FL_Transform.localEulerAngles.z, FL_Transform.localEulerAngles.z);
		FR_Transform.Rotate(FR_WheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		FR_Transform.localEulerAngles = new Vector3 (FR_Transform.localEulerAngles.x, FR_WheelCollider.steerAngle - FR_Transform.localEulerAngles.z, FR_Transform.localEulerAngles.z);
		RL_Transform.Rotate(RL_WheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		RL_Transform.localEulerAngles = new Vector3 (RL_Transform.localEulerAngles.x, RL_WheelCollider.steerAngle - RL_Transform.localEulerAngles.z, RL_Transform.localEulerAngles.z);
		RR_Transform.Rotate(RR_WheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
		RR_Transform.localEulerAngles = new Vector3 (RR_Transform.localEulerAngles.x, RR_WheelCollider.steerAngle - RR_Transform.localEulerAngles.z, RR_Transform.localEulerAngles.z);

		if (Extra_WheelTransforms != null) {
			// Extra_WheelColliders is indexed in step with Extra_WheelTransforms and needs at
			// least as many entries.
			for (int i = 0; i < Extra_WheelTransforms.Length; i++) {
				Extra_WheelTransforms [i].Rotate (Extra_WheelColliders [i].rpm / 60 * 360 * Time.deltaTime, 0, 0);
				Extra_WheelTransforms [i].localEulerAngles = new Vector3 (Extra_WheelTransforms [i].localEulerAngles.x, Extra_WheelColliders [i].steerAngle - Extra_WheelTransforms [i].localEulerAngles.z, Extra_WheelTransforms [i].localEulerAngles.z);
			}
		}
    }




    //AI Target Detection and Calculations

    public Transform TargetPath;

    void AI () {

		TargetPath = path.Waypoints [WayOrder];

		float distToTarget = Vector3.Distance(COM.position, TargetPath.position);

		// Within 3 units the waypoint counts as reached, and after the last index WayOrder wraps
		// to 0, so the path is driven as a loop.
		if (distToTarget < 3) {
			if (WayOrder == CountOfWays-1) {
                WayOrder = 0;
            } else {
                WayOrder += 1;
			}
		}

        // The waypoint is moved into the car's local space, where Atan2(x, z) gives its bearing,
        // positive to the right. A target at local (5, 0, 5) is 45 degrees, which gives 0.45 with
        // steerSensitivity 0.01. currentSpeed is never negative, so the Sign factor is 1.
        steerVector = transform.InverseTransformPoint (path.Waypoints[WayOrder].position);
        float targetAngle = (Mathf.Atan2 (steerVector.x, steerVector.z) * Mathf.Rad2Deg);

        newSteer = Mathf.Clamp (targetAngle*steerSensitivity, -1, 1) * Mathf.Sign (currentSpeed);





        // Avoidance is divided by 2.5, so an avoidance of 0.5 adds 0.2. Motor sets reversing from
        // a negative motorTorque, and while it is set the whole steer is negated.
        if (!reversing) {
			steer = newSteer + avoidanceSteer/2.5f;
		} else {
			steer = -(newSteer + avoidanceSteer/2.5f);
		}
	


				// Inside a brake zone, motorTorque keeps its last value. When
				// brakePulseRunning and shouldBrake are both true, no branch changes it either.
				if (inBrakezone == false) {
					// With no pulse and no forward hit this requests full forward torque. A
					// running pulse or a forward hit requests -1, which Motor turns into -2500 on
					// the rear wheels and which also sets reversing.
					if (brakePulseRunning == false && shouldBrake == false) {
						motorTorque = 1;
					} else {
						if (brakePulseRunning == true && shouldBrake == false) {
							motorTorque = -1;
						} else {
							if (brakePulseRunning == false && shouldBrake == true) {
								motorTorque = -1;
							}
						}
					}
				}
	}

    void Motor () {
		// Above the cap, drive is cut and all wheels get 5000 brake. overSpeedCap stops Brake()
		// from overwriting that in the same frame.
		if (currentSpeed > m_MaxSpeed) {
			overSpeedCap = true;
			RL_WheelCollider.motorTorque = 0;
			RR_WheelCollider.motorTorque = 0;
			FL_WheelCollider.brakeTorque = 5000;
			FR_WheelCollider.brakeTorque = 5000;
			RL_WheelCollider.brakeTorque = 5000;
			RR_WheelCollider.brakeTorque = 5000;
		} else {
			overSpeedCap = false;
			// Only the rear wheels are driven.
			motorTorque = Mathf.Clamp (motorTorque, -1, 1);
			RL_WheelCollider.motorTorque = MotorFactor*motorTorque;
			RR_WheelCollider.motorTorque = MotorFactor*motorTorque;
		}
		// reversing follows the sign of motorTorque even in the over-cap branch, where no drive is
		// applied.
		if (motorTorque < 0) {
			reversing = true;
		} else {
			reversing = false;
		}

    }

    void Steer () {
        // Clamping keeps the front wheels within 45 degrees either way, and steer 0.45 gives 20.25
        // degrees.
        steer = Mathf.Clamp (steer, -1, 1);
		FL_WheelCollider.steerAngle = SteerFactor*steer;
		FR_WheelCollider.steerAngle = SteerFactor*steer;

    }

    void Brake () {
		if (overSpeedCap == false) {
            // brake becomes 0.25 only during BeginBrake2, and returns to 0 when the pulse ends or
            // the car leaves a brake zone.
            brake = Mathf.Clamp (brake, 0, 1);
			FL_WheelCollider.brakeTorque = BrakeFactor*brake;
			FR_WheelCollider.brakeTorque = BrakeFactor*brake;
			RL_WheelCollider.brakeTorque = BrakeFactor*brake;
			RR_WheelCollider.brakeTorque = BrakeFactor*brake;
        }
    }

    void CalculateSpeed () {
		// Metres per second times 2.237 gives miles per hour, rounded, so 10 m/s is stored as 22;
		// the caps and the pulse bounds compare against this value.
		currentSpeed = (GetComponent<Rigidbody> ().velocity.magnitude) * 2.237f;
        currentSpeed = Mathf.Round (currentSpeed);
        currentSpeed = Mathf.Abs (currentSpeed);
    }

    void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Brakezone") {
			inBrakezone = true;
			m_MaxSpeed = 9;
			// A pulse starts only when none is running and the speed is above 5 but below
			// MaxSpeed; the coroutine is started by name with 0.4 seconds.
			if (brakePulseRunning == false && currentSpeed > 5 && currentSpeed < MaxSpeed) {
                StartCoroutine ("BeginBrake2", 0.4f);
            }
        }
    }
    void OnTriggerExit (Collider other) {
		if (other.gameObject.tag == "Brakezone") {
			// Leaving the zone clears brake and inBrakezone and restores the cap.
			brake = 0;
			m_MaxSpeed = MaxSpeed;
			inBrakezone = false;
		}
    }
    IEnumerator BeginBrake (float t) {
        brakePulseRunning = true;
        yield return new WaitForSeconds (t);
        brakePulseRunning = false;
    }
    /// <summary>
    /// For t seconds this holds brake at 0.25 and brakePulseRunning true. Outside a brake zone, AI
    /// then requests -1 torque while the forward ray is clear, and OnTriggerEnter starts no second
    /// pulse.
    /// </summary>
    IEnumerator BeginBrake2 (float t) {
        brake = 0.25f;
        brakePulseRunning = true;
        yield return new WaitForSeconds (t);
        brakePulseRunning = false;
        brake = 0;
    }
    void Sensors () {


		// Every ray is this forward axis rotated about transform.up, positive angles to the right,
		// and starts at COM's x and z at rayHeight above the pivot.
		Vector3 sensorDirection = transform.TransformDirection (new Vector3(0,0,1));
        // Resetting to 0 each frame means only the current hits steer.
        avoidanceSteer = 0f;



        RaycastHit hit;
		// Forward Raycast
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (0, transform.up) * sensorDirection, out hit, forward_rayDistance)) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (0, transform.up) * sensorDirection * forward_rayDistance, Color.red);
            shouldBrake = true;
        } else {
            shouldBrake = false;
        }

		// wide right
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (30, transform.up) * sensorDirection, out hit, wideAngle_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (30, transform.up) * sensorDirection * wideAngle_rayDistance, Color.red);
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, -avoidSensitivity, hit.distance / wideAngle_rayDistance);
		}

		// wide left
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-30, transform.up) * sensorDirection, out hit, wideAngle_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-30, transform.up) * sensorDirection * wideAngle_rayDistance, Color.red);
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, avoidSensitivity, hit.distance / wideAngle_rayDistance);
		}

		// short right
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (15, transform.up) * sensorDirection, out hit, shortAngle_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (15, transform.up) * sensorDirection * shortAngle_rayDistance, Color.red);
			// The 15 and 7 degree rays aim for half of avoidSensitivity.
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, -(avoidSensitivity / 2), hit.distance / shortAngle_rayDistance);
		}

		// short left
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-15, transform.up) * sensorDirection, out hit, shortAngle_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-15, transform.up) * sensorDirection * shortAngle_rayDistance, Color.red);
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, avoidSensitivity / 2, hit.distance / shortAngle_rayDistance);
		}

		// short right
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (7, transform.up) * sensorDirection, out hit, shortAngle_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (7, transform.up) * sensorDirection * shortAngle_rayDistance, Color.red);
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, -(avoidSensitivity / 2), hit.distance / shortAngle_rayDistance);
		}

		// short left
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-7, transform.up) * sensorDirection, out hit, shortAngle_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-7, transform.up) * sensorDirection * shortAngle_rayDistance, Color.red);
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, avoidSensitivity / 2, hit.distance / shortAngle_rayDistance);
		}

		// right Sway
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (90, transform.up) * sensorDirection, out hit, sideways_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (90, transform.up) * sensorDirection * sideways_rayDistance, Color.red);
			// The ±90 degree rays look beside the car within sideways_rayDistance and aim for the
			// full avoidSensitivity.
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, -avoidSensitivity, hit.distance/sideways_rayDistance);
		}

		// left Sway
		if (Physics.Raycast (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-90, transform.up) * sensorDirection, out hit, sideways_rayDistance) && hit.collider.gameObject.layer != LayerMask.NameToLayer ("IgnoreCollision")) {
			Debug.DrawRay (new Vector3 (COM.position.x, transform.position.y+rayHeight, COM.position.z), Quaternion.AngleAxis (-90, transform.up) * sensorDirection * sideways_rayDistance, Color.red);
			avoidanceSteer = Mathf.Lerp (avoidanceSteer, avoidSensitivity, hit.distance / sideways_rayDistance);
		}
	}



	/// <summary>
	/// Motor sets overSpeedCap, and brake zone triggers set inBrakezone.
	/// brakePulseRunning is true only while a brake pulse runs.
	/// </summary>
	private int m_MaxSpeed;
	bool overSpeedCap;

	bool inBrakezone;
}
