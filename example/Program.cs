// The start: a console program that does the host's part (Unity is not here). It loads the main menu,
// runs frames and reads commands, one a line, printing what comes back:
//   Object Component.Method [argument]   call a method, as a UI button's On Click does
//   set Object Component.field value      set a public field (nested: Component.field.field)
//   print [Object]                        an object and its components' public fields; alone: the scene
//   move Object x y z                     move an object, as the player's driving does
//   wait seconds                          run frames, 50 a second, in real time
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Host.SceneBuilder = Scenes.Build;
		Application.LoadLevel (0);
		Frames (0.5f);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				Run (line.Split (' ', StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) {
				Console.WriteLine ("? " + e.Message);
			}
		}
	}

	private static void Run (string[] w)
	{
		if (w.Length == 0) return;
		switch (w [0]) {
		case "wait": Frames (Number (w [1])); break;
		case "print": Print (w.Length > 1 ? Find (w [1]) : null); break;
		case "move": Find (w [1]).transform.position = new Vector3 (Number (w [2]), Number (w [3]), Number (w [4])); break;
		case "set": Set (Find (w [1]), w [2], string.Join (" ", w.Skip (3))); break;
		default: Call (Find (w [0]), w [1], string.Join (" ", w.Skip (2))); break;
		}
	}

	private static void Frames (float seconds)
	{
		for (int i = 0; i < Math.Round (seconds * 50); i++) {
			Host.Step (0.02f);
			Thread.Sleep (20);
		}
	}

	private static float Number (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }
	// An active object before an inactive one of the same name.
	private static GameObject Find (string name) { return Host.Objects.OrderBy (o => !o.activeInHierarchy).First (o => o.name == name); }

	private static object Part (GameObject go, string path, out string member)
	{
		string[] names = path.Split ('.');
		object target = go.Components.First (c => c.GetType ().Name == names [0]);
		foreach (string name in names.Skip (1).Take (names.Length - 2)) target = target.GetType ().GetField (name).GetValue (target);
		member = names.Last ();
		return target;
	}

	private static object Parse (string s, Type type) { return type.IsEnum ? Enum.Parse (type, s) : Convert.ChangeType (s, type, CultureInfo.InvariantCulture); }

	private static void Call (GameObject go, string path, string argument)
	{
		string name;
		object target = Part (go, path, out name);
		MethodInfo method = target.GetType ().GetMethod (name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
		ParameterInfo[] parameters = method.GetParameters ();
		method.Invoke (target, parameters.Length == 0 ? null : new[] { Parse (argument, parameters [0].ParameterType) });
	}

	private static void Set (GameObject go, string path, string value)
	{
		string name;
		object target = Part (go, path, out name);
		FieldInfo field = target.GetType ().GetField (name);
		field.SetValue (target, Parse (value, field.FieldType));
	}

	private static void Print (GameObject go)
	{
		if (go == null) {
			Console.WriteLine ("level " + Application.loadedLevel + ", timeScale " + Time.timeScale);
			return;
		}
		Console.WriteLine (go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " at " + go.transform.position + ", angles " + go.transform.localEulerAngles);
		foreach (Component c in go.Components.Where (c => !(c is Transform))) {
			Type type = c.GetType ();
			foreach (FieldInfo f in type.GetFields (BindingFlags.Public | BindingFlags.Instance)) Console.WriteLine ("  " + type.Name + "." + f.Name + " = " + Show (f.GetValue (c)));
			foreach (PropertyInfo p in type.GetProperties (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) Console.WriteLine ("  " + type.Name + "." + p.Name + " = " + Show (p.GetValue (c)));
		}
	}

	private static string Show (object value)
	{
		if (value == null) return "null";
		if (value is string) return "\"" + value + "\"";
		if (value is UnityEngine.Object) return value.ToString ();
		if (value is IEnumerable) return "[" + string.Join (", ", ((IEnumerable)value).Cast<object> ().Select (Show)) + "]";
		if (value.GetType ().DeclaringType != null && value.GetType ().IsClass) return "{ " + string.Join (", ", value.GetType ().GetFields ().Select (f => f.Name + " = " + Show (f.GetValue (value)))) + " }";
		return value.ToString ();
	}
}
