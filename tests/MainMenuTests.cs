/*
 * Checks the main menu scene (scene 0). It covers first-start setup and registration against a
 * local server, language switching and localised texts, window fades, the money display, browsing,
 * buying and selecting buses in the garage, the one-time share reward, the Missions button and ad
 * messages. Most tests start with Menu, which fakes a later start that is already registered and
 * in a chosen language, then call MainMenuManager's button methods and step frames. The two
 * registration tests step frames in real time because the registration post is a real HTTP request
 * that completes on its own task.
 */
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Play
{
	[Fact]
	public void FirstStartTakesTheMachineLanguageAndRegisters ()
	{
		CultureInfo machine = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo ("tr-TR");
		using (WebApplication server = Server ()) {
			Load (0);
			// Polls up to 250 frames with a 20 ms real sleep each (about 5 s) until an id is
			// stored. WWW finishes on its own task, so stepping frames without sleeping would not
			// give it time.
			for (int i = 0; i < 250 && PlayerPrefs.GetString ("id") == ""; i++) Frames (0.02f, true);
			CultureInfo.CurrentUICulture = machine;
			Assert.Equal ("1", PlayerPrefs.GetString ("id"));
		}
		// A first start is expected to save the machine language as TR, select and own bus 1, show
		// Turkish texts and turn the Turkish button green.
		Assert.Equal ("TR", PlayerPrefs.GetString ("selectedLang"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Bus1isSelected"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Bus1Purc"));
		Assert.Equal ("Garaj", Text ("GarageText"));
		Assert.Equal ("Satın Al", Text ("BuyButtonText"));
		Assert.Equal (Color.green, Get<Image> ("TrButton").color);
	}

	[Fact]
	public void LaterStartKeepsTheLanguageAndDoesNotRegisterAgain ()
	{
		// An existing id makes this a later start. After a second of real-time frames with the
		// server running, the id must still be 7, so no new registration replaced it.
		PlayerPrefs.SetString ("id", "7");
		using (WebApplication server = Server ()) {
			Menu ("RU");
			Frames (1, true);
		}
		Assert.Equal ("7", PlayerPrefs.GetString ("id"));
		Assert.Equal ("Гараж", Text ("GarageText"));
		Assert.Equal (Color.green, Get<Image> ("RusButton").color);
	}

	[Fact]
	public void ClickLanguageRelocalizesTheMenu ()
	{
		Menu ();
		// Switching is expected to save the language, turn only the new button green and the
		// previous one back to white, and retranslate menu, garage and settings texts.
		Manager.ClickLanguage ("FR");
		Assert.Equal ("FR", PlayerPrefs.GetString ("selectedLang"));
		Assert.Equal (Color.green, Get<Image> ("FrButton").color);
		Assert.Equal (new Color (1, 1, 1), Get<Image> ("EngButton").color);
		Assert.Equal ("Garage", Text ("GarageText"));
		Assert.Equal ("Retour", Text ("GarageFreeMoneyBackText"));
		Assert.Equal ("Paramètres", Text ("SettingsTitle"));
	}

	[Fact]
	public void WindowsFadeInAndOut ()
	{
		Menu ();
		// 25 frames are enough for the fade-in to reach alpha 1. After Back, alpha drops within 5
		// frames, and 25 frames later the window is at 0 and inactive.
		Manager.SettingsButton ();
		Frames (0.5f);
		Assert.True (Find ("Settings").activeSelf);
		Assert.Equal (1, Get<CanvasGroup> ("Settings").alpha);
		Manager.SettingsBackButton ();
		Frames (0.1f);
		Assert.True (Get<CanvasGroup> ("Settings").alpha < 1);
		Frames (0.5f);
		Assert.Equal (0, Get<CanvasGroup> ("Settings").alpha);
		Assert.False (Find ("Settings").activeSelf);
	}

	[Fact]
	public void MoneyIsSavedAndShownOnBothTexts ()
	{
		// Money saved before the scene loads is shown at load. MoneyAddRemove takes a signed
		// amount, so 300 + 700 - 200 = 800, which is both saved and shown on both texts.
		PlayerPrefs.SetInt ("MainMoney", 300);
		Menu ();
		Assert.Equal ("$300", Text ("Money"));
		MoneySystem.MoneyAddRemove (700);
		MoneySystem.MoneyAddRemove (-200);
		Assert.Equal (800, PlayerPrefs.GetInt ("MainMoney"));
		Assert.Equal ("$800", Text ("Money"));
		Assert.Equal ("$800", Text ("GarageMoney"));
	}

	[Fact]
	public void GarageShowsTheBusesAndMovesTheCamera ()
	{
		Menu ();
		Manager.GarageButton ();
		// The garage opens on bus 1, which Menu marked as owned and selected.
		Assert.Equal ("Selected", Text ("BuyButtonText"));
		Assert.Equal ("Purchased", Text ("BusPrice"));
		Host.Step (0.02f);
		// Pressed one frame in, while the camera is still moving, and expected to change nothing:
		// the price still reads Purchased.
		Manager.DirectionButtons ("Right");
		Assert.Equal ("Purchased", Text ("BusPrice"));
		Frames (0.5f);
		Assert.False (Find ("Menu").activeSelf);
		Assert.True (Find ("Garage").activeSelf);
		// Once its move ends, the garage camera sits exactly on the marker for the bus shown.
		Assert.Equal (Find ("CameraPosition1").transform.position, Find ("GarageCamera").transform.position);
		Manager.DirectionButtons ("Right");
		Assert.Equal ("Buy", Text ("BuyButtonText"));
		Assert.Equal ("$1500", Text ("BusPrice"));
		Frames (0.6f);
		Assert.Equal (Find ("CameraPosition2").transform.position, Find ("GarageCamera").transform.position);
		Manager.GarageBackButton ();
		Frames (0.5f);
		Assert.True (Find ("Menu").activeSelf);
		Assert.False (Find ("Garage").activeSelf);
	}

	[Fact]
	public void GarageStopsAtTheFirstAndTheLastBus ()
	{
		Menu ();
		Manager.GarageButton ();
		// Each one-second wait lets the camera finish its move before the next press.
		Frames (1);
		// Left on the first bus keeps bus 1. Four Rights reach bus 5 at $12000 and the fifth
		// changes nothing, and a Left from there shows bus 4 at $6000.
		Manager.DirectionButtons ("Left");
		Frames (1);
		Assert.Equal ("Purchased", Text ("BusPrice"));
		for (int i = 0; i < 5; i++) {
			Manager.DirectionButtons ("Right");
			Frames (1);
		}
		Assert.Equal ("$12000", Text ("BusPrice"));
		Assert.Equal (Find ("CameraPosition5").transform.position, Find ("GarageCamera").transform.position);
		Manager.DirectionButtons ("Left");
		Assert.Equal ("$6000", Text ("BusPrice"));
	}

	[Fact]
	public void BuyingABusThenSelectingIt ()
	{
		// 2000 covers bus 2's price of 1500 and leaves 500. The first press buys the bus; the
		// second, after the status text clears, selects it and deselects bus 1.
		PlayerPrefs.SetInt ("MainMoney", 2000);
		Menu ();
		Manager.GarageButton ();
		Frames (1);
		Manager.DirectionButtons ("Right");
		Manager.BuySelectedButton ();
		Assert.Equal (500, PlayerPrefs.GetInt ("MainMoney"));
		Assert.Equal ("$500", Text ("GarageMoney"));
		Assert.Equal ("Purchased", Text ("GarageStatus"));
		Assert.Equal ("Select", Text ("BuyButtonText"));
		// 185 frames, enough for the Purchased status to clear.
		Frames (3.7f);
		Assert.Equal ("", Text ("GarageStatus"));
		Manager.BuySelectedButton ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Bus2isSelected"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Bus1isSelected"));
		Assert.Equal ("Selected", Text ("BuyButtonText"));
	}

	[Fact]
	public void BuyingWithoutEnoughMoneyTakesNothing ()
	{
		// One below bus 2's price of 1500, so the purchase must be refused, with no money taken
		// and Bus2Purc left unset.
		PlayerPrefs.SetInt ("MainMoney", 1499);
		Menu ();
		Manager.GarageButton ();
		Frames (1);
		Manager.DirectionButtons ("Right");
		Manager.BuySelectedButton ();
		Assert.Equal ("Not enough money", Text ("GarageStatus"));
		Assert.Equal (1499, PlayerPrefs.GetInt ("MainMoney"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Bus2Purc"));
	}

	[Fact]
	public void SharingPaysOnceOnly ()
	{
		Menu ();
		// The first share opens the share page and, a few frames later, pays 500. The second
		// prints nothing and adds nothing.
		Assert.Contains ("OpenURL: http://www.facebook.com/share.php", Printed (Manager.ShareFacebookButton));
		Frames (0.1f);
		Assert.Equal ("$500", Text ("Money"));
		Assert.Equal ("", Printed (Manager.ShareFacebookButton));
		Frames (0.1f);
		Assert.Equal (500, PlayerPrefs.GetInt ("MainMoney"));
	}

	[Fact]
	public void MissionsLoadsTheFirstLevel ()
	{
		Menu ();
		// Missions is expected to show Loading and queue scene 1; one step later that scene's
		// GameManager exists.
		Manager.MissionsButton ();
		Assert.True (Find ("Loading").activeSelf);
		Host.Step (0.02f);
		Assert.Equal (1, Application.loadedLevel);
		Assert.NotNull (Get<GameManager> ("GameManager"));
	}

	[Fact]
	public void AdsShowTheInterstitialAndTheBanner ()
	{
		Assert.Contains ("interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown", Printed (() => Menu ()));
		Manager.GarageButton ();
		Assert.Contains ("banner YOUR_ADMOB_BANNER_UNIT_ID shown at Bottom", Printed (Manager.GarageBackButton));
		Assert.Contains ("banner YOUR_ADMOB_BANNER_UNIT_ID removed", Printed (Manager.GarageButton));
	}
}
