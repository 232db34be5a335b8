/*
 * Drives the level scenes through Play's frame-stepping helpers and checks what the level scripts
 * leave behind: which bus is active, the horn's audio flags, pausing and scene changes, the finish
 * panel and saved prefs after parking, the bobbing arrow, and which scene Next picks. Each test
 * starts from cleared PlayerPrefs and timeScale 1 through Play's constructor. It loads a level
 * with Level, steps frames or calls GameManager's button methods, then reads results back from
 * scene objects found by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	/// <summary>
	/// Looked up again on every access, so after a reload it returns the new scene's GameManager;
	/// PauseRestartReloadsTheLevel relies on this for its NotSame check.
	/// </summary>
	private static GameManager Game { get { return Get<GameManager> ("GameManager"); } }
	private static AudioSource Horn { get { return Game.HornAudioSorce; } }

	/// <summary>
	/// Waits 55 frames (1.1 s at 0.02 s each), moves Bus1 to (0, 1, 60), then steps 5 more frames.
	/// Because it moves Bus1, it only suits levels loaded with the default bus 1.
	/// </summary>
	private static void Park ()
	{
		Frames (1.1f);
		Find ("Bus1").transform.position = new Vector3 (0, 1, 60);
		Frames (0.1f);
	}

	[Fact]
	public void LevelStartsWithTheSelectedBus ()
	{
		// Bus 2 is chosen through its Bus2isSelected pref, and the camera, the horn and the active
		// bus are all expected to follow it.
		Level (3, 2);
		Assert.True (Find ("Bus2").activeSelf);
		Assert.False (Find ("Bus1").activeSelf);
		Assert.Same (Find ("Bus2").transform, Get<RCCCarCamera> ("Camera").playerCar);
		// Enumerating a Transform yields its children, so First() is the bus's first child, whose
		// AudioSource must be the horn.
		Assert.Same (Find ("Bus2").transform.Cast<Transform> ().First ().GetComponent<AudioSource> (), Horn);
		Assert.Equal ("Mission Completed", Get<UnityEngine.UI.Text> ("MissionCompletedText").text);
	}

	[Fact]
	public void HornPlaysLoopedWhileHeld ()
	{
		Level (1);
		// Setting pressing stands in for holding the on-screen button; five frames later the horn
		// is expected to be looping at full volume.
		Get<RCCUIController> ("HornButton").pressing = true;
		Frames (0.1f);
		Assert.True (Horn.isPlaying);
		Assert.True (Horn.loop);
		Assert.Equal (1, Horn.volume);
	}

	[Fact]
	public void HornFadesOutAndStopsOnRelease ()
	{
		Level (1);
		Get<RCCUIController> ("HornButton").pressing = true;
		Frames (0.1f);
		Get<RCCUIController> ("HornButton").pressing = false;
		// Three frames after release the horn still plays but more quietly; after 25 more frames
		// it has stopped and looping is off.
		Frames (0.06f);
		Assert.True (Horn.isPlaying);
		Assert.True (Horn.volume < 1);
		Frames (0.5f);
		Assert.False (Horn.isPlaying);
		Assert.False (Horn.loop);
	}

	[Fact]
	public void PauseOpensResumesAndLeaves ()
	{
		Level (2);
		Game.PauseB ("open");
		Assert.False (Find ("PlayerUI").activeSelf);
		Assert.True (Find ("Pause").activeSelf);
		// Opening the pause menu freezes play through timeScale 0, and resume sets it back to 1.
		Assert.Equal (0, Time.timeScale);
		Game.PauseB ("resume");
		Assert.True (Find ("PlayerUI").activeSelf);
		Assert.False (Find ("Pause").activeSelf);
		Assert.Equal (1, Time.timeScale);
		Game.MainMenuButton ();
		Assert.True (Find ("Loading").activeSelf);
		// LoadLevel only queues the scene, so one step is needed before loadedLevel reads 0, the
		// main menu scene.
		Host.Step (0.02f);
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void PauseRestartReloadsTheLevel ()
	{
		Level (5);
		// Kept so that after the reload the test can show that Game finds a different GameManager,
		// meaning the scene was rebuilt.
		GameManager before = Game;
		Game.PauseB ("open");
		Game.PauseB ("restart");
		Host.Step (0.02f);
		Assert.Equal (5, Application.loadedLevel);
		// Restarting from pause must also undo the timeScale 0 that opening the pause set.
		Assert.Equal (1, Time.timeScale);
		Assert.NotSame (before, Game);
	}

	[Fact]
	public void ParkingCompletesTheMissionAndPays ()
	{
		Level (4);
		string printed = Printed (Park);
		Assert.Contains ("interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown", printed);
		Assert.True (Find ("FinishPanel").activeSelf);
		Assert.False (Find ("PlayerUI").activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("1", Get<UnityEngine.UI.Text> ("FinishTime").text);
		Assert.Equal ("$250", Get<UnityEngine.UI.Text> ("FinishEarnings").text);
		Assert.Equal (250, PlayerPrefs.GetInt ("MainMoney"));
		// Level 4 is marked finished and level 5 unlocked, both as 1 in PlayerPrefs.
		Assert.Equal (1, PlayerPrefs.GetInt ("Level4finish"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Level5"));
	}

	[Fact]
	public void ParkingAgainPaysNothing ()
	{
		// Marking level 4 as already finished before loading makes the same parking pay $0 and
		// leave MainMoney at 0.
		PlayerPrefs.SetInt ("Level4finish", 1);
		Level (4);
		Park ();
		Assert.Equal ("You can't earn money from this mission again", Get<UnityEngine.UI.Text> ("FinishStatus").text);
		Assert.Equal ("$0", Get<UnityEngine.UI.Text> ("FinishEarnings").text);
		Assert.Equal (0, PlayerPrefs.GetInt ("MainMoney"));
	}

	[Fact]
	public void ArrowBobsOverTheParkArea ()
	{
		Level (1);
		// Both extremes start at 0, so over 100 frames (2 s) the arrow must rise to at least 4 and
		// dip to -0.15 or lower.
		float highest = 0, lowest = 0;
		for (int i = 0; i < 100; i++) {
			Host.Step (0.02f);
			highest = System.Math.Max (Find ("Arrow").transform.position.y, highest);
			lowest = System.Math.Min (Find ("Arrow").transform.position.y, lowest);
		}
		Assert.True (highest >= 4);
		Assert.True (lowest <= -0.15f);
	}

	[Fact]
	public void NextLoadsTheNextLevel ()
	{
		Level (3);
		Game.NextButton ();
		Assert.True (Find ("Loading").activeSelf);
		Host.Step (0.02f);
		Assert.Equal (4, Application.loadedLevel);
	}

	/// <summary>
	/// Each row gives level, bus and expected scene. From level 6, Next goes on to 7 with bus 2,
	/// but returns to scene 0 with bus 1, as it does from level 30 with bus 5.
	/// </summary>
	[Theory]
	[InlineData (6, 2, 7)]
	[InlineData (6, 1, 0)]
	[InlineData (30, 5, 0)]
	public void NextAfterAGroupNeedsABusOfTheNextGroup (int level, int bus, int next)
	{
		Level (level, bus);
		Game.NextButton ();
		Host.Step (0.02f);
		Assert.Equal (next, Application.loadedLevel);
	}
}
