// Stand-in for the Unity engine's player loop: the host's part that Unity plays. It loads scenes through
// the builder the example hands it, calls the scripts' messages by name, steps frames and runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// Builds scene n: the example's scenes, made in code.
		public static Action<int> SceneBuilder;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static int pendingLevel = -1;
		private static readonly List<Routine> routines = new List<Routine> ();
		private static int frame;
		private static double clock;

		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		// One frame: a pending scene load, Awake (of all, before any Start), Start, triggers, Update,
		// coroutines, and the scene view's OnDrawGizmos.
		public static void Step (float seconds)
		{
			if (pendingLevel >= 0) {
				objects.Clear ();
				routines.Clear ();
				Physics.contacts.Clear ();
				Application.loadedLevel = pendingLevel;
				pendingLevel = -1;
				SceneBuilder (Application.loadedLevel);
			}
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			List<Component> live = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).ToList ();
			foreach (Component c in live.Where (c => !c.awoken)) { c.awoken = true; Send (c, "Awake"); }
			foreach (Component c in live.Where (c => !c.started)) { c.started = true; Send (c, "Start"); }
			Physics.Step ();
			foreach (Component c in live.Where (c => c.gameObject.activeInHierarchy)) Send (c, "Update");
			foreach (Routine r in routines.ToList ()) r.Resume ();
			foreach (Component c in live.Where (c => c.gameObject.activeInHierarchy)) Send (c, "OnDrawGizmos");
		}

		// The script's method of that name, public or not, as Unity finds its messages.
		internal static MethodInfo Method (Component c, string name)
		{
			return c.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		// Calls a message on a component when its script has it; an exception is logged, as Unity does.
		internal static void Send (Component c, string message, params object[] args)
		{
			MethodInfo method = Method (c, message);
			if (method == null) return;
			try {
				method.Invoke (c, method.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
		}

		internal static void StartCoroutine (IEnumerator body)
		{
			Routine r = new Routine { body = body };
			routines.Add (r);
			r.Next ();
		}

		private class Routine
		{
			public IEnumerator body;
			private int startFrame;
			private double until;

			// Runs to the next yield; `yield return null` waits a frame, WaitForSeconds waits scaled
			// time, a WWW waits until it is done.
			public void Next ()
			{
				bool more;
				try {
					more = body.MoveNext ();
				} catch (Exception e) {
					Console.WriteLine (e);
					more = false;
				}
				if (!more) {
					routines.Remove (this);
					return;
				}
				startFrame = frame;
				WaitForSeconds wait = body.Current as WaitForSeconds;
				until = clock + (wait == null ? 0 : wait.seconds);
			}

			public void Resume ()
			{
				WWW www = body.Current as WWW;
				if (frame > startFrame && clock >= until && (www == null || www.isDone)) Next ();
			}
		}
	}
}
