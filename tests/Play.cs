using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine stand-in's static state: one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Plays the example's scenes on the stand-in's frame step, from empty PlayerPrefs and timeScale 1.
public abstract class Play
{
	protected Play ()
	{
		Host.SceneBuilder = Scenes.Build;
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
	}

	protected static void Load (int level)
	{
		Application.LoadLevel (level);
		Host.Step (0.02f);
	}

	// A later start of the main menu, already registered, in the given language.
	protected static void Menu (string language = "EN")
	{
		PlayerPrefs.SetInt ("FirstEnter", 1);
		PlayerPrefs.SetInt ("kullaniciKaydedildi", 1);
		PlayerPrefs.SetString ("selectedLang", language);
		PlayerPrefs.SetInt ("Bus1isSelected", 1);
		PlayerPrefs.SetInt ("Bus1Purc", 1);
		Load (0);
	}

	protected static void Level (int level, int bus = 1)
	{
		PlayerPrefs.SetString ("selectedLang", "EN");
		PlayerPrefs.SetInt ("Bus" + bus + "isSelected", 1);
		Load (level);
	}

	protected static void Frames (float seconds, bool realTime = false)
	{
		for (int i = 0; i < Math.Round (seconds * 50); i++) {
			Host.Step (0.02f);
			if (realTime) Thread.Sleep (20);
		}
	}

	protected static GameObject Find (string name) { return Host.Objects.First (o => o.name == name); }
	protected static T Get<T> (string name) { return Find (name).GetComponent<T> (); }
	protected static string Text (string name) { return Get<Text> (name).text; }
	protected static MainMenuManager Manager { get { return Get<MainMenuManager> ("Manager"); } }

	protected static string Printed (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return printed.ToString ();
	}

	// The game's server stand-in on a free loopback port, with HttpClient's proxy pointed at it.
	protected static WebApplication Server ()
	{
		WebApplication app = GameServer.Create (new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
		app.StartAsync ().Wait ();
		HttpClient.DefaultProxy = new WebProxy (app.Urls.First ());
		return app;
	}
}
