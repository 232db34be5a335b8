/*
 * Runs the main menu: first-run defaults, fading panels, a garage where the camera slides between
 * buses that are bought or selected, free-money rewards and one-time server registration. State
 * persists in PlayerPrefs keys: Bus<n>Purc and Bus<n>isSelected, selectedLang, FirstEnter,
 * SharedFace and id. BusOrder is the bus shown in the garage. DirectionButtons changes it and
 * raises one CamPos flag, Update moves the camera to that target, and RefreshGarageButtons redraws
 * the buy button. Language changes go through prepareLang, which recolors four buttons and has
 * LanguageManager refill the texts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {

	private LanguageSystem languageSystem;

	public GameObject Settings;
	public GameObject[] Levels;
	public Sprite lockSprite;
	public Sprite unlockSprite;
	public Color LevelTextColor1;
	public Color LevelTextColor2;
	public GameObject Loading;


	public GameObject EngButton;
	public GameObject TrButton;
	public GameObject FrButton;
	public GameObject RusButton;
	public Color SelectedLangColor;
	public Color UnSelectedLangColor;
	private int completedMissions;

	public GameObject earnMoneyMenu;
	public int FaceMoneyAmount;
	public int VideoMoneyAmount;

	public Image FacebookButton1;
	public Image FacebookButton2;
	public Image FacebookButtonI;

	public Image WatchVideoButton;
	public Image WatchVideoButtonI;

	public Color NotPressFace;
	public Color PressFace;

	public Color NotPressWatchVideo;
	public Color PressWatchVideo;

	public Color PressI;
	public Color NotPressI;

	public static int CountOfWatchVideo;

	public Transform Camera;
	public GameObject Menu;
	public GameObject Garage;

	private int selectedBusCode;
	/// <summary>
	/// Buses are numbered from 1 in PlayerPrefs keys, while BussPrice and CameraPositions are
	/// indexed from zero, so bus n uses element n-1.
	/// </summary>
	public int BusCount=5;
	public float CameraMoveSpeed;
	public Transform[] CameraPositions;
	public Color BuyedColor;
	public Color BuyColor;
	public Color SelectedColor;
	public int[] BussPrice;

	/// <summary>
	/// Each flag sends the camera toward the matching CameraPositions element and is cleared when
	/// it arrives.
	/// </summary>
	private bool CamPos1;
	private bool CamPos2;
	private bool CamPos3;
	private bool CamPos4;
	private bool CamPos5;

	public Text GarageStatus;
	private int BusOrder;

	/// <summary>
	/// DirectionButtons ignores input while this is true, so BusOrder cannot change during a camera
	/// move.
	/// </summary>
	private bool cameraMoving;

	public Image BuyButton;
	public Text BuyButtonText;
	public Text PriceT;

	public GameObject GarageFreeMoneyMenu;

	void Awake(){
		languageSystem = gameObject.GetComponent<LanguageSystem> ();
	}

	void Start () {
		LanguageControl ();
		}

	void Update () {

		// MoveTowards advances at most Time.deltaTime * CameraMoveSpeed per frame and returns the
		// target exactly once within reach, so the equality test ends the move. The same pattern
		// repeats for positions 2 to 5.
		if (CamPos1) {
			cameraMoving=true;
			Camera.position=Vector3.MoveTowards(Camera.position,CameraPositions[0].position,Time.deltaTime*CameraMoveSpeed);
			if(Camera.position==CameraPositions[0].position)
			{
				CamPos1=false;
				cameraMoving=false;
			}
		}
		if (CamPos2) {
			cameraMoving=true;
			Camera.position=Vector3.MoveTowards(Camera.position,CameraPositions[1].position,Time.deltaTime*CameraMoveSpeed);
			if(Camera.position==CameraPositions[1].position)
			{
				CamPos2=false;
				cameraMoving=false;
			}
		}
		if (CamPos3) {
			cameraMoving=true;
			Camera.position=Vector3.MoveTowards(Camera.position,CameraPositions[2].position,Time.deltaTime*CameraMoveSpeed);
			if(Camera.position==CameraPositions[2].position)
			{
				CamPos3=false;
				cameraMoving=false;
			}
		}
		if (CamPos4) {
			cameraMoving=true;
			Camera.position=Vector3.MoveTowards(Camera.position,CameraPositions[3].position,Time.deltaTime*CameraMoveSpeed);
			if(Camera.position==CameraPositions[3].position)
			{
				CamPos4=false;
				cameraMoving=false;
			}
		}
		if (CamPos5) {
			cameraMoving=true;
			Camera.position=Vector3.MoveTowards(Camera.position,CameraPositions[4].position,Time.deltaTime*CameraMoveSpeed);
			if(Camera.position==CameraPositions[4].position)
			{
				CamPos5=false;
				cameraMoving=false;
			}
		}
	}


	public void MissionsButton(){
		// Needs a GameObject named ADS with an ADSManager in the scene.
		GameObject.Find ("ADS").GetComponent<ADSManager> ().RemoveBanner ();
		Loading.SetActive (true);
		Application.LoadLevel (1);
	}
	
	public void SettingsButton(){
		StartCoroutine (CloseWindow ("Open", Settings.GetComponent<CanvasGroup>()));
	}

	public void SettingsBackButton(){
		StartCoroutine (CloseWindow ("Close", Settings.GetComponent<CanvasGroup>()));
	}

	/// <summary>
	/// Resets the garage to bus 1: BusOrder 0 plus one Right step gives 1. Other camera targets are
	/// cancelled and cameraMoving is cleared so that step is not ignored.
	/// </summary>
	public void GarageButton(){
		GameObject.Find ("ADS").GetComponent<ADSManager> ().RemoveBanner ();
		StartCoroutine (CloseWindow ("Close", Menu.GetComponent<CanvasGroup>()));
		StartCoroutine (CloseWindow ("Open", Garage.GetComponent<CanvasGroup>()));
		BusOrder=0;
		cameraMoving=false; CamPos2=false; CamPos3=false; CamPos4=false; CamPos5=false;
		DirectionButtons ("Right");
		RefreshGarageButtons ();
		CamPos1=true;
	}

	/// <summary>
	/// For an owned bus, it clears the selection flags of buses 1 to BusCount and sets only
	/// BusOrder's. Otherwise it buys if MainMoney covers BussPrice[BusOrder - 1]. For example, with
	/// 5000 money and a 3000 price, Purc is set and 2000 remains. Either status message clears
	/// after 3.6 s.
	/// </summary>
	public void BuySelectedButton(){
		if (PlayerPrefs.GetInt ("Bus" + BusOrder + "Purc")==1) {
			for(int i=1;i<=BusCount;i++)
			{
				PlayerPrefs.SetInt("Bus" + i + "isSelected",0);
			}
			PlayerPrefs.SetInt("Bus" + BusOrder + "isSelected",1);
			RefreshGarageButtons();
		} else {
			if(MoneySystem.MainMoney>=BussPrice[BusOrder-1])
			{
				PlayerPrefs.SetInt("Bus" + BusOrder + "Purc",1);
				GarageStatus.text=languageSystem.takeData("PURCHASED");
				MoneySystem.MoneyAddRemove(-BussPrice[BusOrder-1]);
				StartCoroutine(CleanStatus());
				RefreshGarageButtons();
			}else{
				GarageStatus.text=languageSystem.takeData("NOT_ENOUGH_MONEY");
				StartCoroutine(CleanStatus());
			}
		}
	}

	public void FreeMoneyButton(){
		StartCoroutine (CloseWindow ("Open", earnMoneyMenu.GetComponent<CanvasGroup>()));
	}

	public void FreeMoneyBackButton(){
		StartCoroutine (CloseWindow ("Close", earnMoneyMenu.GetComponent<CanvasGroup>()));
	}

	/// <summary>
	/// SharedFace limits this to one reward. The coroutine credits FaceMoneyAmount about 0.01 s
	/// after the share page opens.
	/// </summary>
	public void ShareFacebookButton(){
		if (PlayerPrefs.GetInt ("SharedFace") != 1) {
			string url="http://www.facebook.com/share.php?u=https://play.google.com/store/apps/details?id=com.example.busgame";
			Application.OpenURL(url);
			StartCoroutine(LoadFacebookMoney());
		}
	}

	/// <summary>
	/// First notes which bus from 1 to BusCount is selected; if several are, the highest number
	/// wins. Then it sets the label, color and price for BusOrder: owned buses show SELECT or
	/// SELECTED, others show BUY with a $ price. BusOrder 0 has no price entry, so PriceT is left
	/// as it was.
	/// </summary>
	private void RefreshGarageButtons(){
		for(int i=1;i<=BusCount;i++)
		{
			if(PlayerPrefs.GetInt("Bus"+i+"isSelected")==1)
			{
				selectedBusCode=i;
			}
		}

		if (PlayerPrefs.GetInt ("Bus" + BusOrder + "Purc") == 1) {
			BuyButtonText.text=languageSystem.takeData("SELECT");
			BuyButton.color=BuyedColor;
			PriceT.text=languageSystem.takeData("PURCHASED");
			if(PlayerPrefs.GetInt ("Bus" + BusOrder + "isSelected")==1)
			{
				selectedBusCode=BusOrder;
				BuyButtonText.text=languageSystem.takeData("SELECTED");
				BuyButton.color=SelectedColor;
			}
		} else {
			BuyButtonText.text=languageSystem.takeData("BUY");
			BuyButton.color=BuyColor;
			if(BusOrder!=0)
			{
				PriceT.text="$"+BussPrice[BusOrder-1].ToString();
			}
		}
	}

	public void GarageFreeMoneyButton(){
		StartCoroutine (CloseWindow ("Open", GarageFreeMoneyMenu.GetComponent<CanvasGroup>()));
	}

	public void GarageFreeMoneyBackButton(){
		StartCoroutine (CloseWindow ("Close", GarageFreeMoneyMenu.GetComponent<CanvasGroup>()));
	}

	public void GarageBackButton(){
		GameObject.Find ("ADS").GetComponent<ADSManager> ().CreateBannerBottom ();
		StartCoroutine (CloseWindow ("Open", Menu.GetComponent<CanvasGroup>()));
		StartCoroutine (CloseWindow ("Close", Garage.GetComponent<CanvasGroup>()));
	}

	/// <summary>
	/// Moves BusOrder by one, clamped to 1..BusCount, but only while the camera is idle. At an end
	/// the clamp undoes the step and nothing is refreshed: Right at 5 gives 6, which is reset to 5,
	/// and no move starts. Cases stop at 5, so a BusCount above 5 gives later buses no camera
	/// target.
	/// </summary>
	public void DirectionButtons(string type){
		if (type == "Right") {
			if(!cameraMoving)
			{
				BusOrder+=1;
				if(BusOrder>BusCount)
				{
					BusOrder=BusCount;
				}
				else
				{
					RefreshGarageButtons();
					switch(BusOrder)
					{
					case 1:
						CamPos1=true;
						break;
						
					case 2:
						CamPos2=true;
						break;
						
					case 3:
						CamPos3=true;
						break;
						
					case 4:
						CamPos4=true;
						break;
						
					case 5:
						CamPos5=true;
						break;
					}
				}
			}
		} else {
			if(!cameraMoving)
			{
				BusOrder-=1;
				if(BusOrder<=0)
				{
					BusOrder=1;
				}else{
					RefreshGarageButtons();
					switch(BusOrder)
					{
					case 1:
						CamPos1=true;
						break;
						
					case 2:
						CamPos2=true;
						break;
						
					case 3:
						CamPos3=true;
						break;
						
					case 4:
						CamPos4=true;
						break;
						
					case 5:
						CamPos5=true;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// The code is stored as given. LanguageSystem reads it on its next lookup, and prepareLang
	/// highlights the English button for codes it does not list.
	/// </summary>
	public void ClickLanguage(string LangCode){
		PlayerPrefs.SetString ("selectedLang", LangCode);
		prepareLang ();
	}

	/// <summary>
	/// On first launch (FirstEnter not 1), bus 1 becomes owned and selected, and selectedLang comes
	/// from the device language, defaulting to EN. Both paths then refresh the language and garage
	/// buttons. Registration with the server runs on each start until kullaniciKaydedildi is 1.
	/// </summary>
	private void LanguageControl(){
		
		if (PlayerPrefs.GetInt ("FirstEnter") == 1) {
			prepareLang ();
			RefreshGarageButtons ();
			if(PlayerPrefs.GetInt("kullaniciKaydedildi") != 1){
				StartCoroutine(KullaniciEkle());
			}
		} else {
			PlayerPrefs.SetInt("Bus" + 1 + "isSelected",1);
			PlayerPrefs.SetInt("Bus" + 1 + "Purc",1);
			string pLanguage = Application.systemLanguage.ToString ();
			switch (pLanguage) {
			case "English":
					PlayerPrefs.SetString ("selectedLang", "EN");
					break;
			case "Turkish":
					PlayerPrefs.SetString ("selectedLang", "TR");
					break;
			case "French":
					PlayerPrefs.SetString ("selectedLang", "FR");
					break;
			case "Russian":
					PlayerPrefs.SetString ("selectedLang", "RU");
					break;
			default:
					PlayerPrefs.SetString ("selectedLang", "EN");
					break;
			}
			PlayerPrefs.SetInt ("FirstEnter", 1);
			prepareLang ();
			RefreshGarageButtons ();
			if(PlayerPrefs.GetInt("kullaniciKaydedildi") != 1){
				StartCoroutine(KullaniciEkle());
			}
		}
	}

	private void prepareLang(){
		var availableLang = PlayerPrefs.GetString ("selectedLang");
		switch (availableLang) {
		case "EN":
				EngButton.GetComponent<Image> ().color = SelectedLangColor;
				TrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				FrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				RusButton.GetComponent<Image> ().color = UnSelectedLangColor;
				break;
			
		case "TR":
				EngButton.GetComponent<Image> ().color = UnSelectedLangColor;
				TrButton.GetComponent<Image> ().color = SelectedLangColor;
				FrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				RusButton.GetComponent<Image> ().color = UnSelectedLangColor;
				break;
			
		case "FR":
				EngButton.GetComponent<Image> ().color = UnSelectedLangColor;
				TrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				FrButton.GetComponent<Image> ().color = SelectedLangColor;
				RusButton.GetComponent<Image> ().color = UnSelectedLangColor;
				break;
			
		case "RU":
				EngButton.GetComponent<Image> ().color = UnSelectedLangColor;
				TrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				FrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				RusButton.GetComponent<Image> ().color = SelectedLangColor;
				break;
			
		default:
				EngButton.GetComponent<Image> ().color = SelectedLangColor;
				TrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				FrButton.GetComponent<Image> ().color = UnSelectedLangColor;
				RusButton.GetComponent<Image> ().color = UnSelectedLangColor;
				break;
		}
		ChangeTexts ();
	}

	IEnumerator CleanStatus(){
		yield return new WaitForSeconds (3.6f);
		GarageStatus.text = string.Empty;
	}

	IEnumerator LoadFacebookMoney(){
		yield return new WaitForSeconds (0.01f);
		MoneySystem.MoneyAddRemove (FaceMoneyAmount);
		PlayerPrefs.SetInt ("SharedFace", 1);
		Debug.Log ("Para Yüklendi");
	}

	/// <summary>
	/// Close lowers alpha by 0.05 every 5 ms for 20 steps and deactivates the object once alpha
	/// reaches 0. Any other type shows the object at alpha 0 and raises alpha by 0.05 every 10 ms
	/// for 20 steps.
	/// </summary>
	IEnumerator CloseWindow(string type, CanvasGroup canvasGroup){
		if (type == "Close") {
				for (int i = 0; i < 20; i++) {
						yield return new WaitForSeconds (0.005f);
						canvasGroup.alpha -= 0.05f;
						if (canvasGroup.alpha <= 0) {
								canvasGroup.gameObject.SetActive (false);
						}
				}
		} else {
				canvasGroup.alpha = 0;
				canvasGroup.gameObject.SetActive (true);
				for (int i = 0; i < 20; i++) {
						yield return new WaitForSeconds (0.01f);
						canvasGroup.alpha += 0.05f;
				}
		}
	}

	/// <summary>
	/// Needs a LanguageManager on the same GameObject.
	/// </summary>
	private void ChangeTexts(){
		gameObject.GetComponent<LanguageManager> ().ChangeTexts ();
	}

	// UserDatabase
	IEnumerator KullaniciEkle(){
		// Posts action Giris and saves the response body as id. On a network error nothing is
		// saved, so the next menu start tries again.
		WWWForm form = new WWWForm();
		form.AddField ("action", "Giris");
		string url = "http://www.game-backend.example/service/BusSimulator.php";
		
		WWW w = new WWW(url,form);
		yield return w;
		if (w.error != null) yield break;
		
		PlayerPrefs.SetString ("id", w.text);
		PlayerPrefs.SetInt ("kullaniciKaydedildi", 1);
		
	}
	// UserDatabase
	IEnumerator LevelGuncelle(string LevelX){
		// Sends the saved id and the given level value, then only logs the reply.
		WWWForm form = new WWWForm();
		form.AddField ("action", "LevelUpdate");
		form.AddField ("id", PlayerPrefs.GetString ("id"));
		form.AddField ("Level", LevelX);
		string url = "http://www.game-backend.example/service/BusSimulator.php";
		
		WWW w = new WWW(url,form);
		yield return w;
		Debug.Log(w.text);
		
	}


}
