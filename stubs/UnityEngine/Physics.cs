// Stand-in for the Unity engine's physics (UnityEngine): colliders are axis-aligned boxes around their
// object's position, a ray finds the nearest box it enters, and trigger boxes send OnTriggerEnter and
// OnTriggerExit. Rigidbody velocity and wheel rpm are what the host sets; nothing is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 min { get { return transform.position - size / 2; } }
		public Vector3 max { get { return transform.position + size / 2; } }

		internal bool Overlaps (BoxCollider other)
		{
			for (int i = 0; i < 3; i++) {
				if (min [i] >= other.max [i] || other.min [i] >= max [i]) return false;
			}
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class WheelCollider : Collider
	{
		public float rpm;
		public float steerAngle;
		public float motorTorque;
		public float brakeTorque;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)> ();

		private static List<BoxCollider> Boxes ()
		{
			return Host.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<BoxCollider> ()).ToList ();
		}

		// The nearest solid box that the ray enters within maxDistance; a box around the origin is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default (RaycastHit);
			Vector3 d = direction.normalized;
			float nearest = maxDistance;
			bool found = false;
			foreach (BoxCollider box in Boxes ().Where (b => !b.isTrigger)) {
				Vector3 min = box.min, max = box.max;
				float enter = 0, leave = float.MaxValue;
				bool inside = true;
				for (int i = 0; i < 3; i++) {
					inside &= origin [i] >= min [i] && origin [i] <= max [i];
					if (d [i] == 0) {
						if (origin [i] < min [i] || origin [i] > max [i]) leave = -1;
						continue;
					}
					float t1 = (min [i] - origin [i]) / d [i], t2 = (max [i] - origin [i]) / d [i];
					enter = System.Math.Max (enter, System.Math.Min (t1, t2));
					leave = System.Math.Min (leave, System.Math.Max (t1, t2));
				}
				if (inside || enter > leave || enter > nearest) continue;
				nearest = enter;
				hitInfo = new RaycastHit { point = origin + d * enter, distance = enter, collider = box };
				found = true;
			}
			return found;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast (ray.origin, ray.direction, out hitInfo, maxDistance);
		}

		// A trigger box that starts or stops overlapping another box tells both objects.
		internal static void Step ()
		{
			List<BoxCollider> boxes = Boxes ();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)> ();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if ((boxes [i].isTrigger || boxes [j].isTrigger) && boxes [i].Overlaps (boxes [j])) now.Add ((boxes [i], boxes [j]));
				}
			}
			foreach ((BoxCollider a, BoxCollider b) in now.Except (contacts)) Tell ("OnTriggerEnter", a, b);
			foreach ((BoxCollider a, BoxCollider b) in contacts.Except (now)) Tell ("OnTriggerExit", a, b);
			contacts = now;
		}

		private static void Tell (string message, BoxCollider a, BoxCollider b)
		{
			foreach (Component c in a.gameObject.components.ToList ()) Host.Send (c, message, b);
			foreach (Component c in b.gameObject.components.ToList ()) Host.Send (c, message, a);
		}
	}

	public static class LayerMask
	{
		// Unity's built-in layers and the project's own layer IgnoreCollision.
		private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "IgnoreCollision" };
		public static int NameToLayer (string layerName) { return System.Array.IndexOf (layers, layerName); }
	}
}
