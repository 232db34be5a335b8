/*
 * Fills UI labels with localized strings. Each key, such as GARAGE or PAUSED, is looked up through
 * the LanguageSystem on the same GameObject. The result is written into the Text fields grouped
 * for the main menu (scene 0) or for a level (any other scene). In levels this happens by itself
 * at Start. In scene 0 it waits for a caller of ChangeTexts, such as MainMenuManager after it sets
 * up the language.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour {

	private LanguageSystem languageSystem;

	/// <summary>
	/// Serializable so the fields appear in the Inspector. The array fields let one key fill
	/// several copies of the same label.
	/// </summary>
	[System.Serializable]
	public class MainMenu{
		public Text GarageT;
		public Text ShareFacebookT;
		public Text WatchVideoT;
		public Text LanguageT;
		public Text PriceT;
		public Text LoadingT;
		public Text[] Back;
		public Text[] FreeMoneyT;
		public Text[] MoneyT;
		public Text[] MissionsT;
		public Text[] SettingsT;
	}

	[System.Serializable]
	public class Level{
		public Text PausedT;
		public Text RestartT;
		public Text ResumeT;
		public Text MissionCompletedT;
		public Text TimeT;
		public Text EarningsT;
		public Text NextT;
		public Text LoadingT;
		public Text[] MainMenuT;
	}

	public MainMenu mainMenu;
	public Level level;

	/// <summary>
	/// Fetched in Awake so the reference is set before this object's Start and before other
	/// objects' Start calls ChangeTexts.
	/// </summary>
	void Awake(){
		languageSystem=gameObject.GetComponent<LanguageSystem>();
	}

	void Start () {
		if (Application.loadedLevel != 0) {
			ChangeTexts ();
		}
	}

	/// <summary>
	/// Chooses the group by the loaded scene index, not by which fields are filled. So in scene 0
	/// every mainMenu field must be assigned, and elsewhere every level field must be; an
	/// unassigned single Text stops the fill at that point. Empty arrays just skip their key.
	/// </summary>
	public void ChangeTexts(){
		if (Application.loadedLevel == 0) {

			mainMenu.GarageT.text = languageSystem.takeData ("GARAGE");
			mainMenu.ShareFacebookT.text = languageSystem.takeData ("SHARE_ON_FACEBOOK");
			mainMenu.WatchVideoT.text = languageSystem.takeData ("WATCH_VIDEO");
			mainMenu.LanguageT.text = languageSystem.takeData ("LANGUAGE");
			mainMenu.PriceT.text = languageSystem.takeData ("PRICE");
			mainMenu.LoadingT.text = languageSystem.takeData ("LOADING");

			foreach (Text backT in mainMenu.Back) {
				backT.text = languageSystem.takeData ("BACK");
			}

			foreach (Text freemoneyT in mainMenu.FreeMoneyT) {
				freemoneyT.text = languageSystem.takeData ("FREE_MONEY");
			}

			foreach (Text moneyT in mainMenu.MoneyT) {
				moneyT.text = languageSystem.takeData("MONEY");
			}

			foreach (Text missionsT in mainMenu.MissionsT) {
				missionsT.text = languageSystem.takeData ("MISSIONS");
			}

			foreach (Text settingsT in mainMenu.SettingsT) {
				settingsT.text = languageSystem.takeData ("SETTINGS");
			}

		} else {
			level.PausedT.text=languageSystem.takeData("PAUSED");
			level.RestartT.text=languageSystem.takeData("RESTART");
			level.ResumeT.text=languageSystem.takeData("RESUME");
			level.MissionCompletedT.text=languageSystem.takeData("MISSION_COMPLETED");
			level.TimeT.text=languageSystem.takeData("TIME");
			level.EarningsT.text=languageSystem.takeData("EARNINGS");
			level.NextT.text=languageSystem.takeData("NEXT");
			level.LoadingT.text = languageSystem.takeData ("LOADING");

			foreach(Text mainMenuT in level.MainMenuT){
				mainMenuT.text=languageSystem.takeData("MAIN_MENU");
			}
		}
	}

}
