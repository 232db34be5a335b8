/*
 * Checks the traffic car's driving and the editor helpers Path and MultiScript, all in level 1.
 * Tests set up a situation directly by placing the car, setting its rigidbody velocity or adding
 * box-collider obstacles. They then step frames and read the wheel colliders' motor, brake and
 * steer values or the tools' fields. Positions are picked around x 50 and rely on the level
 * scene's fixed layout, with waypoints named Way-0 onward.
 */
using UnityEngine;
using Xunit;

public class TrafficAndToolTests : Play
{
	private static VehicleAI Car { get { return Get<VehicleAI> ("TrafficCar"); } }
	private static MultiScript Tool { get { return Get<MultiScript> ("Triggers"); } }
	/// <summary>
	/// Front-left, front-right, rear-left, rear-right, for checks that must hold on all four
	/// wheels.
	/// </summary>
	private static WheelCollider[] Wheels { get { return new[] { Car.FL_WheelCollider, Car.FR_WheelCollider, Car.RL_WheelCollider, Car.RR_WheelCollider }; } }

	/// <summary>
	/// Sets the velocity along +z; dividing miles per hour by 2.237 gives metres per second, so 40
	/// mph is about 17.9 m/s.
	/// </summary>
	private static void Speed (float mph) { Get<Rigidbody> ("TrafficCar").velocity = new Vector3 (0, 0, mph / 2.237f); }

	/// <summary>
	/// A bare object with a BoxCollider, on the default layer unless another is given, for the
	/// car's rays to hit.
	/// </summary>
	private static void Obstacle (Vector3 at, int layer = 0)
	{
		GameObject obstacle = new GameObject ("Obstacle") { layer = layer };
		obstacle.transform.position = at;
		obstacle.AddComponent<BoxCollider> ();
	}

	[Fact]
	public void TrafficCarDrivesTowardsItsPathAndTurnsItsWheels ()
	{
		Level (1);
		Frames (0.1f);
		Assert.Same (Find ("Way-0").transform, Car.TargetPath);
		// With nothing ahead, the rear wheels are expected to drive at 2500 with no braking on any
		// wheel.
		Assert.Equal (2500, Car.RL_WheelCollider.motorTorque);
		Assert.Equal (2500, Car.RR_WheelCollider.motorTorque);
		Assert.All (Wheels, w => Assert.Equal (0, w.brakeTorque));
		// 60 rpm is one turn, or 360°, per second, so one 0.02 s step rotates the rear-left wheel
		// mesh by 7.2°.
		Car.RL_WheelCollider.rpm = 60;
		Host.Step (0.02f);
		Assert.Equal (7.2f, Car.RL_Transform.localEulerAngles.x, 3);
	}

	[Fact]
	public void NearestWaypointComesFirstAndTheLastWrapsToTheFirst ()
	{
		// Moves the car after the scene is built but before its first frame. From (50, 0.5, -18),
		// Way-3 is expected to be the first target, and two frames later the target wraps to
		// Way-0.
		Host.SceneBuilder = level => {
			Scenes.Build (level);
			Find ("TrafficCar").transform.position = new Vector3 (50, 0.5f, -18);
		};
		Level (1);
		Assert.Same (Find ("Way-3").transform, Car.TargetPath);
		Frames (0.04f);
		Assert.Same (Find ("Way-0").transform, Car.TargetPath);
	}

	[Fact]
	public void ObstacleAheadThrottlesBack ()
	{
		Level (1);
		// A box ahead of the car, 1.5 up; within 5 frames the rear torque is expected to reverse
		// to -2500.
		Obstacle (new Vector3 (50, 1.5f, 10));
		Frames (0.1f);
		Assert.Equal (-2500, Car.RL_WheelCollider.motorTorque);
	}

	[Fact]
	public void BrakeZoneGivesABrakePulseAndCapsTheSpeedUntilLeft ()
	{
		Level (1);
		// At 8 mph, entering the zone near z 12 gives a 1550 brake pulse that ends within 25
		// frames. At 20 mph inside the zone all wheels brake at 5000, and moving out to z 5
		// releases them.
		Speed (8);
		Frames (0.1f);
		Find ("TrafficCar").transform.position = new Vector3 (50, 0.5f, 12);
		Frames (0.06f);
		Assert.All (Wheels, w => Assert.Equal (1550, w.brakeTorque));
		Frames (0.5f);
		Assert.All (Wheels, w => Assert.Equal (0, w.brakeTorque));
		Speed (20);
		Frames (0.06f);
		Assert.All (Wheels, w => Assert.Equal (5000, w.brakeTorque));
		Find ("TrafficCar").transform.position = new Vector3 (50, 0.5f, 5);
		Frames (0.06f);
		Assert.All (Wheels, w => Assert.Equal (0, w.brakeTorque));
	}

	[Fact]
	public void AboveTheSpeedCapAllWheelsBrake ()
	{
		Level (1);
		// At 40 mph all wheels brake at 5000 and motor torque drops to 0.
		Speed (40);
		Frames (0.06f);
		Assert.All (Wheels, w => Assert.Equal (5000, w.brakeTorque));
		Assert.Equal (0, Car.RL_WheelCollider.motorTorque);
	}

	[Fact]
	public void SideRaysSteerAwayExceptFromIgnoreCollision ()
	{
		Level (1);
		// A box 2.5 to the side of the car's line makes the front-left wheel steer -4.5°; once the
		// box is on the IgnoreCollision layer, steering returns to 0.
		Obstacle (new Vector3 (52.5f, 1.5f, 5));
		Frames (0.1f);
		Assert.Equal (-4.5f, Car.FL_WheelCollider.steerAngle, 3);
		Find ("Obstacle").layer = LayerMask.NameToLayer ("IgnoreCollision");
		Frames (0.1f);
		Assert.Equal (0, Car.FL_WheelCollider.steerAngle);
	}

	[Fact]
	public void PathToolListsRenamesAndReverses ()
	{
		Level (1);
		Path path = Get<Path> ("Path");
		// A child added under the path after the scene was built. Refreshing lists it as the fifth
		// waypoint and renaming gives it the name Way-4. Reversing puts it first and clears the
		// reverse flag.
		GameObject extra = new GameObject ("Extra");
		extra.transform.SetParent (path.transform);
		path.DrawAndRefreshList = true;
		Frames (0.04f);
		Assert.Equal (5, path.Waypoints.Count);
		Assert.Same (extra.transform, path.Waypoints [4]);
		path.CorrectWayNames = true;
		Frames (0.04f);
		Assert.Equal ("Way-4", extra.name);
		path.reverse = true;
		Frames (0.04f);
		Assert.Same (extra.transform, path.Waypoints [0]);
		Assert.False (path.reverse);
	}

	[Fact]
	public void MultiScriptDeletesPrefsOnceAndDrawsThePreview ()
	{
		Level (1);
		// Deleting prefs prints a line, wipes the selectedLang that Level saved, and resets its
		// own flag within a single step.
		Tool.playerPrefs.DeletePrefs = true;
		Tool.reclineFloor.DrawGizmo = true;
		Tool.reclineFloor.direction = MultiScript.reclinefloor.Direction.Z;
		Assert.Contains ("Deleted All Prefs.", Printed (() => Host.Step (0.02f)));
		Assert.Equal ("", PlayerPrefs.GetString ("selectedLang"));
		Assert.False (Tool.playerPrefs.DeletePrefs);
		Assert.Equal (new Vector3 (50, 0, 200), Tool.reclineFloor.fwd);
	}

	[Fact]
	public void FloorSnapRetriesUntilItHitsAndLandsAboveTheHit ()
	{
		Level (1);
		// Placed at height 5 over z 12. Direction Y finds no hit and leaves isStart set for
		// another try; rY hits and clears it, leaving the object 0.1 up.
		Find ("Triggers").transform.position = new Vector3 (50, 5, 12);
		Tool.reclineFloor.direction = MultiScript.reclinefloor.Direction.Y;
		Tool.reclineFloor.isStart = true;
		Host.Step (0.02f);
		Assert.True (Tool.reclineFloor.isStart);
		Tool.reclineFloor.direction = MultiScript.reclinefloor.Direction.rY;
		Host.Step (0.02f);
		Assert.False (Tool.reclineFloor.isStart);
		Assert.Equal (new Vector3 (50, 0.1f, 12), Find ("Triggers").transform.position);
	}

	[Fact]
	public void BrakeZoneGizmosOnlyOnAnObjectTaggedTriggers ()
	{
		Level (1);
		// A second MultiScript on Ground, which is not tagged Triggers, given fresh settings.
		// After two frames its Show flag is expected to be off, while the one on Triggers keeps it
		// on.
		MultiScript other = Find ("Ground").AddComponent<MultiScript> ();
		other.reclineFloor = new MultiScript.reclinefloor ();
		other.playerPrefs = new MultiScript.Prefs ();
		other.brakeZones = new MultiScript.BrakeZones { Show = true };
		Tool.brakeZones.Show = true;
		Frames (0.04f);
		Assert.False (other.brakeZones.Show);
		Assert.True (Tool.brakeZones.Show);
	}
}
