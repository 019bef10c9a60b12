/*
 * Drives the level scene as the console would: Scene.Level resets shared state, picks the truck
 * and loads a level by name, and Program.Run sends clicks, contacts and frames. The tests then
 * check which indexed objects are active, where the camera points, the Text and Image values and
 * the log. The scripts keep static state such as CarParked.parked and Time.timeScale, which is why
 * the tests run one at a time.
 */
using System;
using MadLevelManager;
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LevelTests {
	[Fact]
	public void ClockShowsMinutesAndHours () {
		GamePlay play = new GameObject ("GamePlay").AddComponent<GamePlay> ();
		// 500 s is 8 min 20 s and 3725 s is 1 h 2 min 5 s; hours are expected only when there are
		// some.
		Assert.Equal ("08:20", play.convertToHHMMSS (500));
		Assert.Equal ("01:02:05", play.convertToHHMMSS (3725));
	}

	[Fact]
	public void SetsUpTheLevelAndTheChosenTruck () {
		GamePlay play = Scene.Level (3, 1);
		Assert.Equal (new[] { 1 }, Scene.Shown (play.Players));
		Assert.False (play.Players [1].GetComponent<RCCCarControllerV2> ().enabled);
		Assert.Equal (RigidbodyConstraints.FreezeAll, play.Players [1].GetComponent<Rigidbody> ().constraints);
		Assert.Equal (new[] { 2 }, Scene.Shown (play.vehicles));
		Assert.True (play.vehicles [2].GetComponent<RCCCarControllerV2> ().enabled);
		Assert.Equal (play.vehicles [2].transform, Scene.Find<RCCCarCamera> ().playerCar);
		Assert.Equal (new[] { 2 }, Scene.Shown (play.arrows));
		Assert.Equal (new[] { 4 }, Scene.Shown (play.parking));
		Assert.Equal (new[] { 2, 3 }, Scene.Shown (play.loadedVehicle));
		Assert.Contains ("ad loading", Engine.log);

		play = Scene.Level (9, 0);
		Assert.Equal (play.vehiclePosition.position, play.Players [0].transform.position);
	}

	[Fact]
	public void ClockCountsDownToFailure () {
		GamePlay play = Scene.Level (1, 0);
		Assert.Equal ("08:20", play.time.text);
		// 3720 frames of 1/60 s are 62 s, and 500 − 62 = 438 s, which is 7 min 18 s.
		Run ("frames 3720");
		Assert.Equal ("07:18", play.time.text);
		// A single 440 s frame overshoots the 438 s left; the clock is expected to stop at zero
		// and the fail panel to show.
		Engine.Frame (440);
		Assert.Equal ("00:00", play.time.text);
		Assert.True (play.fail.activeSelf);
	}

	[Fact]
	public void CarIsLoadedCarriedAndParked () {
		GamePlay play = Scene.Level (3, 1);
		GameObject truck = play.Players [1], car = play.vehicles [2];
		// At stage 0 the car on spot4 is loaded onto Players[1]: its controller goes off and the
		// truck's comes on.
		Run ("trigger spot4 car2");
		Assert.True (truck.GetComponent<RCCCarControllerV2> ().enabled);
		Assert.Equal (truck.transform, Scene.Find<RCCCarCamera> ().playerCar);
		Assert.Equal ("Close", play.anim [1].state);

		// Reaching p1 undoes each loading step and moves the target on to spot5.
		Run ("trigger truck1 p1");
		Assert.Equal (RigidbodyConstraints.FreezeAll, truck.GetComponent<Rigidbody> ().constraints);
		Assert.Null (car.transform.parent);
		Assert.False (car.GetComponent<Rigidbody> ().isKinematic);
		Assert.True (car.GetComponent<RCCCarControllerV2> ().enabled);
		Assert.Equal (car.transform, Scene.Find<RCCCarCamera> ().playerCar);
		Assert.Equal (new[] { 5 }, Scene.Shown (play.parking));
		// The arrow, still at the origin, faces spot5 at (50, 0, 100): yaw atan2(50, 100) ≈ 26.57
		// degrees, compared to three decimals.
		Assert.Equal (MathF.Atan2 (50, 100) * 180 / MathF.PI, play.arrows [2].transform.rotation.eulerAngles.y, 3);

		PlayerPrefs.SetInt ("Score", 40);
		Run ("trigger spot5 car2");
		Assert.True (play.success.activeSelf);
		Assert.Equal ("40", play.successScore.text);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (1, PlayerPrefs.GetInt ("Level 3_completed"));
		Run ("frames 1");
		Assert.Contains ("ad success", Engine.log);

		play = Scene.Level (7, 0);
		Run ("trigger spot4 car2");
		Run ("trigger truck0 p1");
		Assert.Equal (play.vehicles [2].transform, Scene.Find<RCCCarCamera> ().playerCar);
	}

	[Fact]
	public void TerrainAndEnemiesFailTheLevel () {
		GamePlay play = Scene.Level (1, 0);
		// Neither the terrain touching the load nor the truck meeting loaded0 fails the level;
		// only the terrain touching the truck does.
		Run ("collide terrain loaded0");
		Run ("trigger truck0 loaded0");
		Assert.False (play.fail.activeSelf);
		Run ("collide terrain truck0");
		Assert.True (play.fail.activeSelf);
		Run ("frames 1");
		Assert.Contains ("ad fail", Engine.log);

		play = Scene.Level (1, 0);
		Run ("trigger truck0 Enemy");
		Assert.Equal (0.75f, play.progressBar.fillAmount);
		Assert.True (play.fail.activeSelf);
	}

	[Fact]
	public void DamageBarTurnsYellowThenRedThenFails () {
		GamePlay play = Scene.Level (1, 0);
		Color[] colors = { Color.white, Color.yellow, Color.red };
		// Each damaged frame moves the bar one colour on, from white to yellow to red; one more
		// hit over two frames is expected to fail.
		foreach (Color color in colors) {
			GamePlay.damage = true;
			Run ("frames 1");
			Assert.Equal (color, play.progressBar.color);
		}
		Assert.False (play.fail.activeSelf);
		GamePlay.damage = true;
		Run ("frames 2");
		Assert.True (play.fail.activeSelf);
	}

	[Fact]
	public void RoadContactSetsOnTrack () {
		GamePlay play = Scene.Level (1, 0);
		Run ("collide truck0 road");
		Assert.True (play.onTrack);
		Run ("leave truck0 road");
		Assert.False (play.onTrack);
	}

	[Fact]
	public void ButtonsPauseReloadAndLeave () {
		GamePlay play = Scene.Level (1, 0);
		Run ("click Pause");
		Assert.True (play.pause.activeSelf && Time.timeScale == 0);
		Run ("click Resume");
		Assert.True (!play.pause.activeSelf && Time.timeScale == 1);
		Run ("click Rate");
		Assert.Contains ("url https://play.google.com/store/apps/details?id=com.lorletor.hill.car.transport", Engine.log);
		foreach (string button in new[] { "Retry", "Restart" }) {
			// Pausing and setting stage 1 first shows that both reloads put these values back.
			Time.timeScale = 0;
			CarParked.parked = 1;
			Run ("click " + button);
			// Arguments are read left to right, so the old play is compared before play takes the
			// new scene's GamePlay for the next round.
			Assert.NotSame (play, play = Scene.Find<GamePlay> ());
			Assert.Equal ((1f, 0), (Time.timeScale, CarParked.parked));
		}
		Run ("click Next");
		Assert.Equal ("MadLevel", Application.loadedLevelName);
		Scene.Level (1, 0);
		Run ("click Home");
		Assert.Equal (("MainMenu", "MainMenu"), (Application.loadedLevelName, MadLevel.currentLevelName));
	}

	[Fact]
	public void LevelSelectScreenFallsBackToTheGroupsFirstOtherLevel () {
		GamePlay play = Scene.Level (1, 0);
		play.LoadLevelSelectScreen ();
		Assert.Equal ("MadLevel", Application.loadedLevelName);

		play = Scene.Level (1, 0);
		// Level 1 is in Default, and the first Other level there is Shop; Credits comes earlier
		// but is in another group.
		MadLevel.activeConfiguration = MadLevelConfiguration.Read (new[] { "Extra\tCredits\tOther\tMainMenu", "Default\tLevel 1\tLevel\tLevel\t1", "Default\tShop\tOther\tInAppPurchase", "Default\tHome\tOther\tMainMenu" });
		play.LoadLevelSelectScreen ();
		Assert.Equal ("InAppPurchase", Application.loadedLevelName);

		play = Scene.Level (1, 0);
		// With no Other level at all, the scene stays and an error is logged.
		MadLevel.activeConfiguration = MadLevelConfiguration.Read (new[] { "Default\tLevel 1\tLevel\tLevel\t1" });
		play.LoadLevelSelectScreen ();
		Assert.Equal ("Level", Application.loadedLevelName);
		Assert.Contains ("error: Cannot found level to get back to :-(", Engine.log);
	}
}
