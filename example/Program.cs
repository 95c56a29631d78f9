// The start: does the engine's part for the scripts. It builds the chosen scene in code, sends Awake
// and Start, then runs each action given and prints the state after it.
using System;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds a scene as the editor would have saved it, with the scripts' public fields wired, and
/// sends Awake and Start as the engine does. Returns the object that holds the scene's script.
/// </summary>
public static class SceneBuilder {

	static GameObject Make (string name, bool active = true, Transform parent = null) {
		GameObject o = new GameObject (name);
		o.SetActive (active);
		o.transform.SetParent (parent);
		return o;
	}

	static T Add<T> (string name, bool active = true, Transform parent = null) where T : Component, new() {
		return Make (name, active, parent).AddComponent<T> ();
	}

	// "level" or "level:N" (build index 1 to 6), "select" or "loadlev".
	public static GameObject Open (string scene) {
		string[] p = scene.Split (':');
		// The scene name picks the build index: "level:4" loads 4, plain "level" loads 1, and
		// "select" or "loadlev" load 0. Loading clears the previous scene's objects, so it has to
		// come before any Make call, or the new objects would be wiped as well.
		SceneManager.LoadScene (p.Length > 1 ? int.Parse (p [1]) : p [0] == "level" ? 1 : 0);
		// The loader scene gets only its script: no sound controller is built and no Awake or
		// Start is sent.
		if (p [0] == "loadlev")
			return Make ("Loader").AddComponent<LoadLev> ().gameObject;

		// The sound controller is built before the main script. The loop below then sends each
		// message to it first, so its Awake sets SoundController.Static before the main script's
		// Awake or Start can use it.
		SoundController sound = Add<SoundController> ("SoundController");
		sound.backSound = Add<AudioSource> ("backSound");
		sound.buttonClickSound = Add<AudioSource> ("buttonClickSound");
		sound.startEngineSound = Add<AudioSource> ("startEngineSound");
		GameObject main = Make (p [0] == "select" ? "LevelSelect" : "LevelManager");

		if (p [0] == "select") {
			LevelSelect grid = main.AddComponent<LevelSelect> ();
			grid.Locks = new GameObject[30];
			for (int i = 0; i < 30; i++) {
				// Each button is made as a child of main, with its Text as the button's only
				// child. GetChild(i) on main therefore returns button i+1, and GetChild(0) on a
				// button returns its label.
				Add<Text> ("Text", true, Add<Image> ("Button" + (i + 1), true, main.transform).transform);
				grid.Locks [i] = Make ("Lock" + (i + 1));
			}
			// The two sprites are separate objects, and PrintState and the tests tell them apart
			// by reference.
			grid.SelLevImg = new Sprite { name = "SelLevImg" };
			grid.unSeleImg = new Sprite { name = "unSeleImg" };
			grid.loadingObj = Make ("loadingObj", false);
		} else {
			LevelManager lm = main.AddComponent<LevelManager> ();
			lm.AllLevels = new GameObject[30];
			lm.EndPos = new Transform[30];
			lm.PlayerPos = new Transform[30];
			for (int i = 0; i < 30; i++) {
				lm.AllLevels [i] = Make ("Level" + i);
				lm.EndPos [i] = Make ("End" + i).transform;
				lm.PlayerPos [i] = Make ("Spawn" + i).transform;
				// Every spawn point has its own place and turn: spawn 4 sits at (400, 0, 40) with
				// rotation (0, 40, 0). A car placed at the wrong spawn therefore shows up in the
				// printout.
				lm.PlayerPos [i].position = new Vector3 (i * 100, 0, i * 10);
				lm.PlayerPos [i].rotation = Quaternion.Euler (0, i * 10, 0);
			}
			// Both cars start inactive, so only a car the level script turns on is found by
			// FindObjectOfType.
			lm.AllCars = new[] { Add<RCCCarControllerV2> ("Car0", false).gameObject, Add<RCCCarControllerV2> ("Car1", false).gameObject };
			lm.track1 = Make ("track1");
			lm.track2 = Make ("track2");
			lm.obstacles = Make ("obstacles");
			lm.levcomptObj = Make ("levcomptObj", false);
			lm.levFailedObj = Make ("levFailedObj", false);
			lm.pauseMenuObj = Make ("pauseMenuObj", false);
			lm.soundMenuObj = Make ("soundMenuObj", false);
			lm.Controller = Make ("Controller");
			lm.help1 = Make ("help1");
			lm.help2 = Make ("help2");
			lm.healthObj = Make ("healthObj");
			lm.loadingObj = Make ("loadingObj", false);
			lm.FreemodeStand = Make ("FreemodeStand");
			lm.LevelNoText = Add<Text> ("LevelNoText");
			lm.DistanceTxt = Add<Text> ("DistanceTxt");
			lm.GearTxt = Add<Text> ("GearTxt");
			lm.pauseAnim = Add<DOTweenAnimation> ("pauseAnim");
			lm.soundAnim = Add<DOTweenAnimation> ("soundAnim");
			lm.SeatBeltAnim = Add<DOTweenAnimation> ("SeatBeltAnim");
			lm.startEngineAnim = Add<DOTweenAnimation> ("startEngineAnim");
			lm.startEnBtnImg = Add<Image> ("startEnBtnImg");
			lm.startEnBtnSprite = new Sprite { name = "startEnBtnSprite" };
		}
		// Awake goes to both objects before Start goes to either, as the engine does. SendMessage
		// reaches only MonoBehaviour components, so Transforms and UI parts are skipped.
		foreach (string message in new[] { "Awake", "Start" }) {
			sound.gameObject.SendMessage (message);
			main.SendMessage (message);
		}
		return main;
	}
}

public static class Program {

	static readonly string[] keys = { "Mode", "LevelID", "LevelIDTIME", "controll", "GMusic", "VSound", "ads" };

	public static void Main (string[] args) {
		// Key=Value arguments are saved settings, set before the scene opens.
		foreach (string[] kv in args.Skip (1).Where (a => a.Contains ('=')).Select (a => a.Split ('='))) {
			// Values with a dot are saved as floats with invariant parsing, others as ints.
			// "SoundVol=0.8" becomes a float and "LevelID=4" an int. A float key reads as 0
			// through GetInt. All settings are applied before Awake and Start read them, wherever
			// they stand among the actions.
			if (kv [1].Contains ('.'))
				PlayerPrefs.SetFloat (kv [0], float.Parse (kv [1], CultureInfo.InvariantCulture));
			else
				PlayerPrefs.SetInt (kv [0], int.Parse (kv [1]));
		}
		GameObject main = SceneBuilder.Open (args.Length > 0 ? args [0] : "level");
		PrintState ();

		// Actions run in argument order. args[0] is always the scene and is never run as an
		// action.
		foreach (string action in args.Skip (1).Where (a => !a.Contains ('='))) {
			Console.WriteLine ("> " + action);
			string[] p = action.Split (':');
			if (p [0] == "drive") {
				// Only an active car is found, so this is the car the level turned on.
				RCCCarControllerV2 car = UnityEngine.Object.FindObjectOfType<RCCCarControllerV2> ();
				car.distanceTravelled = float.Parse (p [1], CultureInfo.InvariantCulture);
				car.currentGear = int.Parse (p [2]);
			} else if (p [0] == "Escape" || p [0] == "frame") {
				// The key counts for one Update only and is cleared afterwards, so later frames do
				// not see it again. "frame" runs an Update with no key.
				Input.keyUp = p [0] == "Escape" ? KeyCode.Escape : KeyCode.None;
				main.SendMessage ("Update");
				Input.keyUp = KeyCode.None;
			} else if (p.Length > 1) {
				main.SendMessage (p [0], int.Parse (p [1]));
			} else {
				main.SendMessage (p [0]);
			}
			PrintState ();
		}
	}

	static void PrintState () {
		Console.WriteLine ("  scene " + SceneManager.GetActiveScene ().buildIndex + "; " + string.Join (" ", keys.Select (k => k + "=" + PlayerPrefs.GetInt (k)))
			+ "; timeScale " + Time.timeScale + "; volume " + AudioListener.volume + (AudioListener.pause ? " paused" : " playing"));

		// This is null in the select scene, and also after an action loads a scene, because the
		// load empties the object list even though main is still held.
		LevelManager lm = UnityEngine.Object.FindObjectOfType<LevelManager> ();
		if (lm != null) {
			GameObject[] shown = { lm.track1, lm.track2, lm.obstacles, lm.healthObj, lm.help1, lm.help2, lm.levcomptObj, lm.levFailedObj,
				lm.pauseMenuObj, lm.soundMenuObj, lm.Controller, lm.FreemodeStand, lm.loadingObj };
			// Names are listed in the order of shown, levels, end points and cars, so "Level4
			// End4" means the level at index 4 is on.
			Console.WriteLine ("  on: " + string.Join (" ", shown.Concat (lm.AllLevels).Concat (lm.EndPos.Select (t => t.gameObject)).Concat (lm.AllCars)
				.Where (o => o.activeSelf).Select (o => o.name)));
			Console.WriteLine ("  car at " + lm.playerCar.position + " rotation " + lm.playerCar.eulerAngles + "; steeringWheelControl "
				+ lm.PlayerSrObj.steeringWheelControl + ", useAccelerometerForSteer " + lm.PlayerSrObj.useAccelerometerForSteer);
			Console.WriteLine ("  texts \"" + lm.LevelNoText.text + "\" \"" + lm.DistanceTxt.text + "\" \"" + lm.GearTxt.text + "\"");
		}
		LevelSelect grid = UnityEngine.Object.FindObjectOfType<LevelSelect> ();
		if (grid != null) {
			// Locks that are off mark unlocked levels. A button counts as highlighted only when
			// its sprite is the same object as SelLevImg.
			Console.WriteLine ("  off: " + string.Join (" ", grid.Locks.Where (o => !o.activeSelf).Select (o => o.name)) + "; highlighted: "
				+ string.Join (" ", Enumerable.Range (0, 30).Select (grid.transform.GetChild).Where (b => b.GetComponent<Image> ().sprite == grid.SelLevImg).Select (b => b.name)));
		}
	}
}
