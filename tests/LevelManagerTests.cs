/*
 * Checks LevelManager by building a level scene through SceneBuilder.Open, which sends Awake and
 * Start. Each test then calls the script's public methods or sends it Update, the way the engine
 * would. The assertions read objects' activeSelf, saved PlayerPrefs, Time.timeScale, AudioListener
 * and the text logged to the console. All of this state is static, so it is reset for every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelManagerTests {

	// What the stand-ins log: ads shown, sounds played, the car's sound settings.
	readonly StringWriter log = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for every test, so this runs before each one. It clears saved
	/// settings and the time scale left by earlier tests, and captures console output so logged ads
	/// and sounds can be checked.
	/// </summary>
	public LevelManagerTests () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Console.SetOut (log);
	}

	/// <summary>
	/// With no argument this opens the "level" scene at build index 1.
	/// </summary>
	static LevelManager Open (string scene = "level") {
		return SceneBuilder.Open (scene).GetComponent<LevelManager> ();
	}

	/// <summary>
	/// Returns the indices of active objects: with only Level4 on, the result is [4].
	/// </summary>
	static int[] OnAt (IEnumerable<GameObject> objects) {
		return objects.Select ((o, i) => o.activeSelf ? i : -1).Where (i => i >= 0).ToArray ();
	}

	/// <summary>
	/// The key is cleared after one Update so that a later Update in the same test does not pause
	/// again.
	/// </summary>
	static void Escape (LevelManager lm) {
		Input.keyUp = KeyCode.Escape;
		lm.gameObject.SendMessage ("Update");
		Input.keyUp = KeyCode.None;
	}

	[Fact]
	public void OpenLevel () {
		PlayerPrefs.SetInt ("Mode", 1);
		PlayerPrefs.SetInt ("LevelID", 4);
		PlayerPrefs.SetInt ("CarID", 1);
		PlayerPrefs.SetFloat ("SoundVol", 0.8f);
		// The flag is set to true first, so the test shows that opening the level resets it to
		// false.
		ReverseGearSR.isReverseGear = true;
		LevelManager lm = Open ();
		Assert.True (lm.track1.activeSelf && lm.healthObj.activeSelf);
		Assert.False (lm.track2.activeSelf || lm.obstacles.activeSelf || lm.help1.activeSelf || lm.FreemodeStand.activeSelf);
		Assert.Equal (new[] { 4 }, OnAt (lm.AllLevels));
		Assert.Equal (new[] { 4 }, OnAt (lm.EndPos.Select (t => t.gameObject)));
		// CarID 1 picks the second car, which is also expected at spawn 4's place and turn.
		Assert.Equal (new[] { 1 }, OnAt (lm.AllCars));
		Assert.Same (lm.AllCars [1].transform, lm.playerCar);
		Assert.Equal (lm.PlayerPos [4].position, lm.playerCar.position);
		Assert.Equal (lm.PlayerPos [4].eulerAngles, lm.playerCar.eulerAngles);
		// The label is one-based and zero-padded to two digits: LevelID 4 reads "LEVEL - 05".
		Assert.Equal ("LEVEL - 05", lm.LevelNoText.text);
		Assert.False (ReverseGearSR.isReverseGear);
		Assert.Equal (0.8f, AudioListener.volume);
		Assert.True (AudioListener.pause);
		// With controll unset (0 after the reset), opening is expected to save it as 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("controll"));
		Assert.Contains ("StartApp init", log.ToString ());
	}

	[Theory]
	[InlineData (5, true, "LEVEL - 06")]
	[InlineData (9, true, "LEVEL - 10")]
	[InlineData (10, false, "LEVEL - 11")]
	[InlineData (15, true, "LEVEL - 16")]
	[InlineData (24, false, "LEVEL - 25")]
	[InlineData (25, true, "LEVEL - 26")]
	public void LevelIdPicksTrackAndLabel (int id, bool track2, string label) {
		PlayerPrefs.SetInt ("Mode", 1);
		PlayerPrefs.SetInt ("LevelID", id);
		LevelManager lm = Open ();
		// True means track2 and obstacles are on and track1 is off, all at once. False means at
		// least one of these fails.
		Assert.Equal (track2, lm.track2.activeSelf && lm.obstacles.activeSelf && !lm.track1.activeSelf);
		Assert.Equal (label, lm.LevelNoText.text);
	}

	[Fact]
	public void OpenLevelInFreeMode () {
		PlayerPrefs.SetInt ("Mode", 3);
		LevelManager lm = Open ();
		Assert.Empty (OnAt (lm.AllLevels));
		Assert.Empty (OnAt (lm.EndPos.Select (t => t.gameObject)));
		Assert.False (lm.healthObj.activeSelf);
		Assert.True (lm.FreemodeStand.activeSelf);
		// The label is never written in free mode, so it keeps its initial null.
		Assert.Null (lm.LevelNoText.text);
	}

	[Theory]
	[InlineData (2, 2, true)]
	[InlineData (3, 2, false)]
	[InlineData (2, 3, false)]
	public void HelpShownWhileBothIdsBelowThree (int levelId, int timeId, bool shown) {
		PlayerPrefs.SetInt ("Mode", 1);
		PlayerPrefs.SetInt ("LevelID", levelId);
		PlayerPrefs.SetInt ("LevelIDTIME", timeId);
		LevelManager lm = Open ();
		Assert.Equal (shown, lm.help1.activeSelf);
		Assert.False (lm.help2.activeSelf);
	}

	[Fact]
	public void OpenLevelInTimeModeUsesLevelIdTime () {
		PlayerPrefs.SetInt ("Mode", 2);
		// LevelID stays 0, so everything that matches 7 must come from LevelIDTIME.
		PlayerPrefs.SetInt ("LevelIDTIME", 7);
		LevelManager lm = Open ();
		Assert.True (lm.track2.activeSelf && lm.obstacles.activeSelf);
		Assert.False (lm.track1.activeSelf || lm.healthObj.activeSelf || lm.FreemodeStand.activeSelf);
		Assert.Equal (new[] { 7 }, OnAt (lm.AllLevels));
		Assert.Equal (new[] { 7 }, OnAt (lm.EndPos.Select (t => t.gameObject)));
		Assert.Equal (lm.PlayerPos [7].position, lm.playerCar.position);
		Assert.Equal ("LEVEL - 08", lm.LevelNoText.text);
	}

	[Fact]
	public void UpdateShowsDistanceGearAndSavedAds () {
		PlayerPrefs.SetInt ("ads", 2);
		LevelManager lm = Open ();
		lm.PlayerSrObj.distanceTravelled = 12.9f;
		lm.PlayerSrObj.currentGear = 3;
		lm.gameObject.SendMessage ("Update");
		lm.gameObject.SendMessage ("Update");
		// 12.9 is shown as "12 M", with the fraction dropped.
		Assert.Equal ("12 M", lm.DistanceTxt.text);
		Assert.Equal ("3 Gear", lm.GearTxt.text);
		Assert.Equal (0, PlayerPrefs.GetInt ("ads"));
		// Two Updates but only one ad: the first shows it and zeroes the counter, so the second
		// finds nothing left to show.
		Assert.Single (log.ToString ().Split ('\n'), l => l.Contains ("showAd"));
	}

	[Fact]
	public void EscapeClosesSoundMenuElseResumesElsePauses () {
		LevelManager lm = Open ();
		Escape (lm);
		Assert.True (lm.pauseMenuObj.activeSelf);
		// With the sound menu open, Escape closes only that menu. The next Escape resumes the
		// game.
		lm.OptionMenu ();
		Escape (lm);
		Assert.False (lm.soundMenuObj.activeSelf);
		Assert.True (lm.pauseMenuObj.activeSelf);
		Escape (lm);
		Assert.False (lm.pauseMenuObj.activeSelf);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void EscapeDoesNothingWhileLevelCompleteShows () {
		LevelManager lm = Open ();
		lm.levcomptObj.SetActive (true);
		Escape (lm);
		Assert.False (lm.pauseMenuObj.activeSelf);
	}

	[Fact]
	public void PauseAndResume () {
		PlayerPrefs.SetFloat ("SoundVol", 0.5f);
		LevelManager lm = Open ();
		lm.PauseMenu1 ();
		Assert.True (lm.pauseMenuObj.activeSelf && AudioListener.pause);
		Assert.False (lm.Controller.activeSelf || lm.PlayerSrObj.steeringWheelControl || lm.help1.activeSelf);
		Assert.Equal (0, Time.timeScale);
		// Volume is forced to 1 so the check after resuming shows that SoundVol (0.5) is put back.
		AudioListener.volume = 1;
		lm.ResumeMenu ();
		Assert.True (lm.Controller.activeSelf && lm.help1.activeSelf);
		Assert.False (lm.pauseMenuObj.activeSelf || AudioListener.pause || lm.help2.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0.5f, AudioListener.volume);
		// Once the engine is started, resuming shows help2 instead of help1.
		lm.startEngineButton ();
		lm.PauseMenu1 ();
		lm.ResumeMenu ();
		Assert.True (lm.help2.activeSelf);
		Assert.False (lm.help1.activeSelf);
	}

	[Theory]
	[InlineData (1, true, false)]
	[InlineData (2, false, false)]
	[InlineData (3, false, true)]
	public void ResumeSetsSteeringFromControll (int controll, bool wheel, bool accelerometer) {
		PlayerPrefs.SetInt ("controll", controll);
		LevelManager lm = Open ();
		// Both flags start opposite to the expected values, so each assertion proves that
		// ResumeMenu wrote that flag.
		lm.PlayerSrObj.steeringWheelControl = !wheel;
		lm.PlayerSrObj.useAccelerometerForSteer = !accelerometer;
		lm.ResumeMenu ();
		Assert.Equal (wheel, lm.PlayerSrObj.steeringWheelControl);
		Assert.Equal (accelerometer, lm.PlayerSrObj.useAccelerometerForSteer);
	}

	[Fact]
	public void SoundOptions () {
		LevelManager lm = Open ();
		lm.OptionMenu ();
		Assert.True (lm.soundMenuObj.activeSelf);
		lm.gameSoundToOFF ();
		lm.vehicleSoundToOFF ();
		// "&" equal to 1 means both keys are 1 (off). Later, "|" equal to 0 means both are 0 (on).
		Assert.Equal (1, PlayerPrefs.GetInt ("GMusic") & PlayerPrefs.GetInt ("VSound"));
		Assert.Contains ("game music off, vehicle sound off", log.ToString ());
		lm.gameSoundToON ();
		lm.vehicleSoundToON ();
		Assert.Equal (0, PlayerPrefs.GetInt ("GMusic") | PlayerPrefs.GetInt ("VSound"));
		Assert.Contains ("game music on, vehicle sound on", log.ToString ());
		lm.OptionMenu ();
		Assert.False (lm.soundMenuObj.activeSelf);
	}

	[Fact]
	public void ControllMenuSwitchesSteeringAndKeepsThree () {
		LevelManager lm = Open ();
		lm.ControllMenu ();
		Assert.Equal (2, PlayerPrefs.GetInt ("controll"));
		lm.PlayerSrObj.steeringWheelControl = true;
		lm.ControllAnimMenu ();
		Assert.False (lm.PlayerSrObj.steeringWheelControl);
		lm.ControllMenu ();
		lm.ControllAnimMenu ();
		Assert.Equal (1, PlayerPrefs.GetInt ("controll"));
		Assert.True (lm.PlayerSrObj.steeringWheelControl);
		// At 3, ControllMenu leaves the setting unchanged instead of moving it to 1 or 2.
		PlayerPrefs.SetInt ("controll", 3);
		lm.ControllMenu ();
		Assert.Equal (3, PlayerPrefs.GetInt ("controll"));
	}

	[Fact]
	public void StartEngineThenSeatBelt () {
		LevelManager lm = Open ();
		Time.timeScale = 0;
		lm.startEngineButton ();
		Assert.Same (lm.startEnBtnSprite, lm.startEnBtnImg.sprite);
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause || lm.help1.activeSelf);
		Assert.True (lm.help2.activeSelf);
		Assert.Contains ("play startEngineSound", log.ToString ());
		lm.SeatBeltButton ();
		Assert.False (lm.help2.activeSelf);
	}

	[Fact]
	public void NextLevelLoadsTheGroupsScene () {
		PlayerPrefs.SetInt ("Mode", 1);
		PlayerPrefs.SetInt ("LevelID", 3);
		// The fields of lm can still be read after NextLev loads a scene, because a load only
		// empties the scene list.
		LevelManager lm = Open ("level:4");
		Time.timeScale = 0;
		lm.NextLev ();
		Assert.Equal (4, PlayerPrefs.GetInt ("LevelID"));
		Assert.Equal (1, Time.timeScale);
		Assert.True (lm.loadingObj.activeSelf);
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
		Assert.Contains ("showAd", log.ToString ());
	}

	[Theory]
	[InlineData (9, 10)]
	[InlineData (10, 11)]
	[InlineData (29, 0)]
	public void NextLevelWrapsAfterTheLast (int id, int next) {
		PlayerPrefs.SetInt ("Mode", 1);
		PlayerPrefs.SetInt ("LevelID", id);
		Open ("level:2").NextLev ();
		Assert.Equal (next, PlayerPrefs.GetInt ("LevelID"));
		// Every row, including the wrap from 29 to 0, is expected to load build index 1.
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void NextLevelInTimeModeMovesLevelIdTime () {
		PlayerPrefs.SetInt ("Mode", 2);
		PlayerPrefs.SetInt ("LevelID", 5);
		PlayerPrefs.SetInt ("LevelIDTIME", 12);
		Open ("level:6").NextLev ();
		Assert.Equal (13, PlayerPrefs.GetInt ("LevelIDTIME"));
		// Time mode moves only LevelIDTIME (12 to 13) and leaves LevelID at 5.
		Assert.Equal (5, PlayerPrefs.GetInt ("LevelID"));
		Assert.Equal (5, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void RetryReloadsTheGroupWithAnAdFromTheSecond () {
		LevelManager lm = Open ("level:3");
		lm.RetryLev ();
		// A range is checked because either index 3 or 4 is accepted.
		Assert.InRange (SceneManager.GetActiveScene ().buildIndex, 3, 4);
		Assert.True (lm.loadingObj.activeSelf);
		Assert.False (AudioListener.pause);
		Assert.DoesNotContain ("showAd", log.ToString ());
		lm.RetryLev ();
		// The second retry saves 2 under "ads" and shows an ad. The Update that follows zeroes the
		// counter.
		Assert.Equal (2, PlayerPrefs.GetInt ("ads"));
		Assert.Contains ("showAd", log.ToString ());
		lm.gameObject.SendMessage ("Update");
		Assert.Equal (0, PlayerPrefs.GetInt ("ads"));
	}

	[Fact]
	public void BackToHomeShowsAnAdWhenLevelComplete () {
		LevelManager lm = Open ();
		lm.levcomptObj.SetActive (true);
		Time.timeScale = 0;
		lm.BacktoHome ();
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Assert.Equal (1, Time.timeScale);
		Assert.Contains ("showAd", log.ToString ());
	}
}
