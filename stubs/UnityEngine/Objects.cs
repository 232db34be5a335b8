// Stand-in for the Unity engine (UnityEngine): game objects, components, scripts and transforms,
// with only the members that the scripts, the example and the tests call. Unity is not rebuilt here.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		// Unity's `if (obj)`: false for a missing object.
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null); }
	}

	public sealed class GameObject : Object
	{
		public string name;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when a tag is set that the
		/// project does not define.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		public IEnumerable<Component> Components { get { return components; } }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			T own = GetComponent<T> ();
			if (own != null) return own;
			foreach (Transform child in transform) {
				T found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null) return found;
			}
			return null;
		}

		public static GameObject Find (string name) { return Host.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name); }
		public override string ToString () { return name; }
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine (IEnumerator routine) { Host.StartCoroutine (routine); }

		// Finds the coroutine method by its name, as Unity does.
		public void StartCoroutine (string methodName, object value)
		{
			StartCoroutine ((IEnumerator)Host.Method (this, methodName).Invoke (this, new[] { value }));
		}
	}

	public class Transform : Component, IEnumerable
	{
		private Vector3 worldPosition;
		private readonly List<Transform> children = new List<Transform> ();
		public Transform parent { get; private set; }
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		// Children move with their parent.
		public Vector3 position {
			get { return worldPosition; }
			set {
				Vector3 delta = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children) child.position += delta;
			}
		}

		/// <summary>
		/// This is built from the local angles alone, ignoring the parents, while Unity's rotation
		/// is the world rotation.
		/// </summary>
		public Quaternion rotation { get { return Quaternion.Euler (localEulerAngles); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>
		/// A null parent throws here and the old parent keeps this child, while Unity's SetParent
		/// (null) detaches the object.
		/// </summary>
		public void SetParent (Transform newParent)
		{
			parent = newParent;
			newParent.children.Add (this);
		}

		public void Rotate (float x, float y, float z) { localEulerAngles += new Vector3 (x, y, z); }
		public Vector3 InverseTransformPoint (Vector3 point) { return Quaternion.Inverse (rotation) * (point - worldPosition); }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
	}
}
