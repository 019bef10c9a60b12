/*
 * Tests the main menu's buttons by calling them by name through Program.Run and checking which
 * panels are active, the log, PlayerPrefs, the volume and the quit flag. The last two tests leave
 * for the level select and the showroom.
 */
using UnityEngine;
using Xunit;
using static Program;

public class MenuTests {
	MainMenu menu;

	public MenuTests () {
		// xUnit builds a new instance for each test, so each test starts from a freshly reset
		// MainMenu scene.
		Scene.Load ("MainMenu");
		menu = Scene.Find<MainMenu> ();
	}

	[Fact]
	public void OpensWithAdsUnlessTheBoostIsPurchased () {
		Assert.False (menu.ratePanel.activeSelf || menu.settings.activeSelf || menu.exitPanel.activeSelf);
		Assert.True (menu.btn1.activeSelf);
		Assert.Contains ("ad entry", Engine.log);

		// With the boost bought, the remove-ads button is hidden and no entry ad is asked for.
		Scene.Load ("MainMenu", boostPurchased: true);
		Assert.False (Scene.Find<MainMenu> ().btn1.activeSelf);
		Assert.DoesNotContain ("ad entry", Engine.log);
	}

	[Fact]
	public void PlayGoesToTheTruckShop () {
		menu.mainPanel.SetActive (false);
		Run ("click ClosePlayPanel");
		Assert.True (menu.mainPanel.activeSelf);

		// Clearing the log first lets the next check require the exact order: sound, ad, then the
		// load.
		Engine.log.Clear ();
		Run ("click Play");
		Assert.Equal (new[] { "sound click", "ad play", "load InAppPurchase" }, Engine.log);
		Assert.Equal ("InAppPurchase", Application.loadedLevelName);
	}

	[Fact]
	public void ExitAsksForARatingFirst () {
		Run ("click Exit");
		Assert.True (menu.ratePanel.activeSelf && !menu.mainPanel.activeSelf);
		Assert.Contains ("ad rate", Engine.log);
		Run ("click Later");
		Assert.True (menu.exitPanel.activeSelf && !menu.ratePanel.activeSelf);
		Run ("click No");
		Assert.True (menu.mainPanel.activeSelf && !menu.exitPanel.activeSelf);
		// No must not quit; Yes is then expected to set Engine.quit.
		Assert.False (Engine.quit);
		Run ("click Yes");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void RateOpensTheStorePage () {
		Run ("click RateUs");
		Assert.True (menu.ratePanel.activeSelf && !menu.mainPanel.activeSelf);
		Run ("click CloseRatePanel");
		Assert.True (menu.mainPanel.activeSelf && !menu.ratePanel.activeSelf);
		Run ("click Exit");
		Run ("click Now");
		Assert.Contains ("url https://play.google.com/store/apps/details?id=com.lorletor.hill.car.transport", Engine.log);
		Assert.True (menu.mainPanel.activeSelf && !menu.ratePanel.activeSelf);
	}

	[Fact]
	public void MoreGamesOpensTheMakersApps () {
		Engine.log.Clear ();
		Run ("click moregames");
		Assert.Equal (new[] { "ad moregames", "url " + allAds.MORE_APPS_URL }, Engine.log);
	}

	[Fact]
	public void SettingsStoreTheSteeringChoice () {
		Run ("click Settings");
		Assert.True (menu.settings.activeSelf && !menu.mainPanel.activeSelf);
		Run ("click optTouch");
		Assert.Equal ("Touch", PlayerPrefs.GetString ("optSteering"));
		Assert.True (menu.mainPanel.activeSelf && !menu.settings.activeSelf);
		Run ("click optSteer");
		Assert.Equal ("Steer", PlayerPrefs.GetString ("optSteering"));
		Run ("click Settings");
		Run ("click CloseSettingPanel");
		Assert.True (menu.mainPanel.activeSelf && !menu.settings.activeSelf);
	}

	[Fact]
	public void SoundToggles () {
		Run ("click triggerAudio");
		Assert.Equal ((0f, "off"), (AudioListener.volume, menu.volumeBtn.GetComponent<UnityEngine.UI.Image> ().sprite.name));
		Run ("click triggerAudio");
		Assert.Equal ((1f, "on"), (AudioListener.volume, menu.volumeBtn.GetComponent<UnityEngine.UI.Image> ().sprite.name));
	}

	[Fact]
	public void LevelSelectGoesBackOnEscape () {
		Scene.Load ("MadLevel");
		// A frame without a key stays on the level select; Escape, held for one frame, goes back
		// to the truck shop.
		Run ("frames 1");
		Assert.Equal ("MadLevel", Application.loadedLevelName);
		Run ("key Escape");
		Assert.Equal ("InAppPurchase", Application.loadedLevelName);
	}

	[Fact]
	public void ShowroomTurnsAfterAPausedScene () {
		// Application.LoadLevel skips Scene's reset, so the paused time scale carries into the
		// showroom, whose first frame is expected to set it back to 1.
		Time.timeScale = 0;
		Application.LoadLevel ("InAppPurchase");
		Run ("frames 1");
		Assert.Equal (1, Time.timeScale);
		Transform showroom = Scene.Find<Spin> ().transform;
		float before = showroom.rotation.eulerAngles.y;
		Engine.Frame (1);
		// With time scale 1, one frame of 1 s is a deltaTime of 1, so the expected turn is 12
		// degrees a second.
		Assert.Equal (12, showroom.rotation.eulerAngles.y - before, 3);
	}
}
