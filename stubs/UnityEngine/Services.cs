// Stand-in for the Unity engine's services (UnityEngine): time, saved prefs, the application, resources,
// logging, gizmos, web requests, audio and the editor's attributes, with only the members the scripts,
// the example and the tests call. No renderer, sound device or browser is here: gizmos and rays draw
// nothing, audio plays by flag and an opened address is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	// Kept in a file in the working folder, so that a later start sees what an earlier one saved.
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";
		private static Dictionary<string, string> prefs;

		private static Dictionary<string, string> Prefs {
			get {
				return prefs ??= File.Exists (FileName)
					? File.ReadAllLines (FileName).Select (l => l.Split ('\t', 2)).ToDictionary (p => p [0], p => p [1])
					: new Dictionary<string, string> ();
			}
		}

		public static int GetInt (string key) { int value; return int.TryParse (GetString (key), out value) ? value : 0; }
		public static string GetString (string key) { string value; return Prefs.TryGetValue (key, out value) ? value : ""; }
		public static void SetInt (string key, int value) { SetString (key, value.ToString ()); }
		public static void SetString (string key, string value) { Prefs [key] = value; Save (); }
		public static void DeleteAll () { Prefs.Clear (); Save (); }
		private static void Save () { File.WriteAllLines (FileName, Prefs.Select (p => p.Key + "\t" + p.Value.Replace ("\n", " "))); }
	}

	public enum SystemLanguage { English, French, Russian, Turkish, Unknown }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		// The machine's language, from its culture (LANG=tr_TR.UTF-8 gives Turkish).
		public static SystemLanguage systemLanguage {
			get {
				SystemLanguage language;
				return Enum.TryParse (CultureInfo.CurrentUICulture.EnglishName.Split (' ') [0], out language) ? language : SystemLanguage.Unknown;
			}
		}

		// Scene n replaces this one at the next frame.
		public static void LoadLevel (int index) { Host.pendingLevel = index; }
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL: " + url); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Reads X.txt from the Resources folder beside the program.
		public static Object Load (string path)
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists (file) ? new TextAsset { text = File.ReadAllText (file) } : null;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube (Vector3 center, Vector3 size) { }
		public static void DrawSphere (Vector3 center, float radius) { }
		public static void DrawLine (Vector3 from, Vector3 to) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value)); }
	}

	// Posts the form with HttpClient, whose proxy setting (http_proxy) can point the address elsewhere.
	public class WWW
	{
		private readonly Task<string> answer;
		public WWW (string url, WWWForm form) { answer = Post (url, form); }
		public bool isDone { get { return answer.IsCompleted; } }
		public string text { get { return isDone ? answer.Result : ""; } }
		// null unless the post failed or the server answered with an error status
		public string error { get; private set; }

		private async Task<string> Post (string url, WWWForm form)
		{
			try {
				using (HttpClient client = new HttpClient ()) {
					HttpResponseMessage response = await client.PostAsync (url, new FormUrlEncodedContent (form.fields));
					if (!response.IsSuccessStatusCode) error = (int) response.StatusCode + " " + response.ReasonPhrase;
					return await response.Content.ReadAsStringAsync ();
				}
			} catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException) {
				error = e.Message;
				return "";
			}
		}
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Sprite : Object
	{
	}

	public class CanvasGroup : Component
	{
		private float value = 1;
		public float alpha { get { return value; } set { this.value = Mathf.Clamp (value, 0, 1); } }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max) { }
	}

	public class HideInInspector : Attribute
	{
	}
}
