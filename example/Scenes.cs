// The game's scenes, built in code as the host's part (Unity's scene files are not here): scene 0 is the
// main menu, scenes 1 to 30 are the levels, all built alike.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Corner names, matched by index with offsets: entry p names the corner at offsets[p]. The
	/// order FrontLeft, FrontRight, RearLeft, RearRight has to stay the same here, in offsets and
	/// in Level's wheel assignments.
	/// </summary>
	private static readonly string[] parts = { "FrontLeft", "FrontRight", "RearLeft", "RearRight" };
	/// <summary>
	/// Front corners sit 3 ahead on z, rear ones 3 behind, left at x -1, right at x +1. Level uses
	/// them whole for bus boxes and park triggers, and halved for the traffic car's wheels.
	/// </summary>
	private static readonly Vector3[] offsets = { V (-1, 0, 3), V (1, 0, 3), V (-1, 0, -3), V (1, 0, -3) };

	/// <summary>
	/// Host.Step calls this with the level being loaded. 0 gives the main menu, and every other
	/// number gives the same level layout.
	/// </summary>
	public static void Build (int level)
	{
		if (level == 0) MainMenu (); else Level ();
	}

	/// <summary>
	/// This runs inside Host.Step's scene load, before that frame's Awake and Start, so each field
	/// set here is already filled when the scripts first run.
	/// </summary>
	private static void MainMenu ()
	{
		GameObject manager = Make ("Manager");
		manager.AddComponent<LanguageSystem> ();
		LanguageManager language = manager.AddComponent<LanguageManager> ();
		MainMenuManager menu = manager.AddComponent<MainMenuManager> ();
		MoneySystem money = manager.AddComponent<MoneySystem> ();
		GameObject ads = Make ("ADS");
		ads.AddComponent<ADSManager> ();
		ads.AddComponent<TamEkranReklam> ();

		// Only Menu starts active, with alpha 1. The other panels start inactive at alpha 0, and
		// Loading is a plain inactive object without a CanvasGroup.
		GameObject main = Panel ("Menu", true), settings = Panel ("Settings", false), garage = Panel ("Garage", false);
		GameObject earn = Panel ("FreeMoneyMenu", false), garageEarn = Panel ("GarageFreeMoneyMenu", false), loading = Make ("Loading", null, null, false);
		// Each Label is a new child holding a Text, so labels under an inactive panel stay
		// inactive in the hierarchy until their panel is activated.
		language.mainMenu = new LanguageManager.MainMenu {
			GarageT = Label ("GarageText", main), ShareFacebookT = Label ("ShareText", earn), WatchVideoT = Label ("WatchVideoText", earn),
			LanguageT = Label ("LanguageText", settings), PriceT = Label ("PriceText", garage), LoadingT = Label ("LoadingText", loading),
			Back = new[] { Label ("SettingsBackText", settings), Label ("FreeMoneyBackText", earn), Label ("GarageBackText", garage), Label ("GarageFreeMoneyBackText", garageEarn) },
			FreeMoneyT = new[] { Label ("FreeMoneyText", main), Label ("GarageFreeMoneyText", garage) },
			MoneyT = new[] { Label ("MoneyText", main), Label ("GarageMoneyText", garage) },
			MissionsT = new[] { Label ("MissionsText", main) },
			SettingsT = new[] { Label ("SettingsText", main), Label ("SettingsTitle", settings) }
		};
		money.MainMoneyT1 = Label ("Money", main);
		money.MainMoneyT2 = Label ("GarageMoney", garage);

		menu.Settings = settings;
		menu.Loading = loading;
		menu.Menu = main;
		menu.Garage = garage;
		menu.earnMoneyMenu = earn;
		menu.GarageFreeMoneyMenu = garageEarn;
		menu.EngButton = Make ("EngButton", settings.transform);
		menu.TrButton = Make ("TrButton", settings.transform);
		menu.FrButton = Make ("FrButton", settings.transform);
		menu.RusButton = Make ("RusButton", settings.transform);
		foreach (GameObject button in new[] { menu.EngButton, menu.TrButton, menu.FrButton, menu.RusButton }) button.AddComponent<Image> ();
		menu.SelectedLangColor = Color.green;
		menu.UnSelectedLangColor = new Color (1, 1, 1);
		menu.FaceMoneyAmount = 500;
		menu.Camera = Make ("GarageCamera", null, V (0, 5, -10)).transform;
		menu.CameraMoveSpeed = 20;
		// CameraPosition1 to CameraPosition5 sit at x 0, 10, 20, 30 and 40. There are five, as
		// many as the BussPrice entries and the buses Bus1 to Bus5 that Level builds.
		menu.CameraPositions = Enumerable.Range (0, 5).Select (i => Make ("CameraPosition" + (i + 1), null, V (i * 10, 2, -6)).transform).ToArray ();
		menu.BuyColor = Color.yellow;
		menu.BuyedColor = new Color (1, 1, 1);
		menu.SelectedColor = Color.green;
		// The first price is 0, and each later one doubles, from 1500 up to 12000.
		menu.BussPrice = new[] { 0, 1500, 3000, 6000, 12000 };
		menu.GarageStatus = Label ("GarageStatus", garage);
		menu.BuyButton = Make ("BuyButton", garage.transform).AddComponent<Image> ();
		menu.BuyButtonText = Label ("BuyButtonText", garage);
		menu.PriceT = Label ("BusPrice", garage);
	}

	private static void Level ()
	{
		GameObject manager = Make ("GameManager");
		manager.AddComponent<LanguageSystem> ();
		LanguageManager language = manager.AddComponent<LanguageManager> ();
		GameManager game = manager.AddComponent<GameManager> ();
		GameObject playerUI = Make ("PlayerUI"), pause = Make ("Pause", null, null, false);
		GameObject finish = Make ("FinishPanel", null, null, false), loading = Make ("Loading", null, null, false);
		language.level = new LanguageManager.Level {
			PausedT = Label ("PausedText", pause), RestartT = Label ("RestartText", pause), ResumeT = Label ("ResumeText", pause),
			MissionCompletedT = Label ("MissionCompletedText", finish), TimeT = Label ("TimeText", finish), EarningsT = Label ("EarningsText", finish),
			NextT = Label ("NextText", finish), LoadingT = Label ("LoadingText", loading),
			MainMenuT = new[] { Label ("PauseMainMenuText", pause), Label ("FinishMainMenuText", finish) }
		};
		game.Loading = loading;
		game.Pause = pause;
		game.PlayerUI = playerUI;
		game.HornButton = Make ("HornButton", playerUI.transform).AddComponent<RCCUIController> ();
		game.Camera = Make ("Camera").AddComponent<RCCCarCamera> ();
		// The five buses start inactive at (0, 1, 0) and join game.Buss in order. Each gets four
		// solid 1-unit corner boxes; Bus1's FrontLeft box is at (-1, 1, 3). Raycasts and trigger
		// checks skip these boxes while a bus is inactive.
		for (int i = 1; i <= 5; i++) {
			GameObject bus = Make ("Bus" + i, null, V (0, 1, 0), false);
			Make ("HornAudio", bus.transform).AddComponent<AudioSource> ();
			for (int p = 0; p < 4; p++) Box (Make (parts [p], bus.transform, bus.transform.position + offsets [p]), V (1, 1, 1), false);
			game.Buss.Add (bus);
		}
		// The floor's top face is at y 0. The park triggers, whose bottoms are also at y 0, only
		// touch it, and Overlaps needs strict overlap, so they never report the floor.
		Box (Make ("Ground", null, V (0, -0.5f, 0)), V (400, 1, 400), false);

		GameObject park = Make ("ParkArea", null, V (0, 0, 60));
		park.AddComponent<LanguageSystem> ();
		ParkArea area = park.AddComponent<ParkArea> ();
		area.Earning = 250;
		area.Arrow = Make ("Arrow", park.transform, V (0, 2, 60)).transform;
		// Four trigger boxes sit in parts order; FrontLeft is at (-1, 1, 63). A bus corner box
		// overlaps its matching trigger when their centres are less than 1.25 apart on x and z. So
		// a bus at (0, 1, 60) overlaps all four, while FrontRight, 2 away on x from FrontLeft's
		// corner, is not reached by it.
		area.Triggers = Enumerable.Range (0, 4).Select (p => Box (Make (parts [p], park.transform, V (0, 1, 60) + offsets [p]), V (1.5f, 2, 1.5f), true).gameObject.AddComponent<TriggerDetect> ()).ToArray ();
		// The park area shares GameManager's one RCCCarCamera. PlayersPanel below is the same
		// object as game.PlayerUI.
		area.cam = game.Camera;
		area.Target = park.transform;
		area.TimeT = Label ("FinishTime", finish);
		area.EarningsT = Label ("FinishEarnings", finish);
		area.FinishStatus = Label ("FinishStatus", finish);
		area.FinishPanel = finish;
		area.PlayersPanel = playerUI;

		// A traffic car on a path of four waypoints, the list as the Path tool saved it.
		GameObject car = Make ("TrafficCar", null, V (50, 0.5f, 5));
		// The body's bottom rests at y 0, on the floor's top face.
		Box (car, V (2, 1, 4), false);
		car.AddComponent<Rigidbody> ();
		VehicleAI ai = car.AddComponent<VehicleAI> ();
		// Each waypoint is a child of Path but is placed at its absolute position. Together they
		// form a rectangle spanning x 50 to 70 and z -20 to 20, added in array order.
		ai.path = Make ("Path").AddComponent<Path> ();
		Vector3[] ways = { V (50, 0, 20), V (70, 0, 20), V (70, 0, -20), V (50, 0, -20) };
		for (int i = 0; i < ways.Length; i++) ai.path.Waypoints.Add (Make ("Way-" + i, ai.path.transform, ways [i]).transform);
		ai.MaxSpeed = 30;
		ai.COM = Make ("COM", car.transform).transform;
		WheelCollider[] wheels = new WheelCollider[4];
		Transform[] meshes = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// A wheel and its mesh share half the corner offset, so the FrontLeft pair lands at
			// (49.5, 0.5, 6.5).
			wheels [i] = Make (parts [i] + "Wheel", car.transform, car.transform.position + offsets [i] / 2).AddComponent<WheelCollider> ();
			meshes [i] = Make (parts [i] + "Mesh", car.transform, car.transform.position + offsets [i] / 2).transform;
		}
		ai.FL_WheelCollider = wheels [0]; ai.FR_WheelCollider = wheels [1]; ai.RL_WheelCollider = wheels [2]; ai.RR_WheelCollider = wheels [3];
		ai.FL_Transform = meshes [0]; ai.FR_Transform = meshes [1]; ai.RL_Transform = meshes [2]; ai.RR_Transform = meshes [3];

		GameObject triggers = Make ("Triggers", null, V (50, 0, 12));
		triggers.tag = "Triggers";
		MultiScript tool = triggers.AddComponent<MultiScript> ();
		tool.reclineFloor = new MultiScript.reclinefloor ();
		tool.playerPrefs = new MultiScript.Prefs ();
		tool.brakeZones = new MultiScript.BrakeZones { GizmoColor = Color.red };
		// The zone spans z 11 to 13 and the car's body z 3 to 7, so the car starts outside it.
		// They overlap only when the car's centre is between z 9 and 15, with x within 3 of 50.
		GameObject zone = Make ("Brakezone", triggers.transform, V (50, 1, 12));
		zone.tag = "Brakezone";
		Box (zone, V (4, 2, 2), true);
	}

	private static Vector3 V (float x, float y, float z) { return new Vector3 (x, y, z); }

	/// <summary>
	/// The object is parented first and placed after, so position is a world position; without one,
	/// it takes the parent's position or the origin. The active flag is the object's own, and it
	/// still counts as inactive under an inactive parent.
	/// </summary>
	private static GameObject Make (string name, Transform parent = null, Vector3? at = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.SetParent (parent);
		go.transform.position = at ?? (parent != null ? parent.position : Vector3.zero);
		go.SetActive (active);
		return go;
	}

	private static GameObject Panel (string name, bool active)
	{
		GameObject panel = Make (name, null, null, active);
		panel.AddComponent<CanvasGroup> ().alpha = active ? 1 : 0;
		return panel;
	}

	private static Text Label (string name, GameObject parent) { return Make (name, parent.transform).AddComponent<Text> (); }

	/// <summary>
	/// The box is centred on the object's position. Returning the collider lets callers chain to
	/// its gameObject, as the park triggers do.
	/// </summary>
	private static BoxCollider Box (GameObject go, Vector3 size, bool isTrigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}
}
