/*
 * Sets up and runs one driving level from values kept in PlayerPrefs: "Mode" picks the branch (1
 * uses "LevelID", 2 uses "LevelIDTIME", 3 activates no level), and "CarID" picks the car. Awake
 * turns on the matching level, end point, track variant, car and hints. Start places the car at
 * that level's spawn point and writes the level label. Update handles the Escape key, the distance
 * and gear readout, and queued ads. The public methods are UI handlers for pause, resume, retry,
 * next level, home, sound and control settings, and the start-engine and seat-belt steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using StartApp;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Set by the first LevelManager to wake; later instances leave it unchanged.
	/// </summary>
	public static LevelManager StaticInstance;

	/// <summary>
	/// Spawn points indexed by level ID, read in Start.
	/// </summary>
	public Transform[] PlayerPos;
	/// <summary>
	/// End markers indexed by level ID; Awake walks this array using AllLevels.Length, so it needs
	/// at least that many entries.
	/// </summary>
	public Transform[] EndPos;

	public GameObject[] AllLevels;

	/// <summary>
	/// Indexed by the "CarID" preference; only that entry is activated.
	/// </summary>
	public GameObject[] AllCars;

	[HideInInspector]
	public Transform playerCar;

	public GameObject levcomptObj;
	public GameObject pauseMenuObj;
	public GameObject levFailedObj;

	[HideInInspector]
	public bool isPauseMenu;
	[HideInInspector]
	public bool isLevelComplete;
	[HideInInspector]
	public bool isLevelFailed;

	[HideInInspector]
	public RCCCarControllerV2 PlayerSrObj;

	public GameObject soundMenuObj;


	public DOTweenAnimation pauseAnim;
	public DOTweenAnimation soundAnim;
	public Text LevelNoText;

	public GameObject track1;
	public GameObject track2;
	public GameObject obstacles;
	public GameObject Controller;
	public Text DistanceTxt;
	public Text GearTxt;

	/// <summary>
	/// Becomes true in startEngineButton; ResumeMenu uses it to choose which hint to show again.
	/// </summary>
	public bool isReadytoGo =false;
	public bool isSeatBeltON = false;
	public DOTweenAnimation SeatBeltAnim;
	public DOTweenAnimation startEngineAnim;
	public Image startEnBtnImg;
	public Sprite startEnBtnSprite;

	public GameObject FreemodeStand;
	/// <summary>
	/// Static, so it survives the scene reloads done by RetryLev; no code in this class resets it.
	/// </summary>
	static int counter =0;
	public GameObject loadingObj;
	public GameObject healthObj;
	public GameObject help1;
	public GameObject help2;

	void Awake(){
		if(StaticInstance == null)
			StaticInstance = this;

		if (PlayerPrefs.GetInt ("Mode") == 1) {
			// Levels 5–9, 15–19 and 25 and up use track2 with obstacles, and every other ID uses
			// track1. For example, ID 7 gives track2 and ID 12 gives track1.
			if ((PlayerPrefs.GetInt ("LevelID") > 4 && PlayerPrefs.GetInt ("LevelID") < 10) || (PlayerPrefs.GetInt ("LevelID") > 14 && PlayerPrefs.GetInt ("LevelID") < 20) || PlayerPrefs.GetInt("LevelID") > 24 ) {
				track1.SetActive (false);
				track2.SetActive (true);
				obstacles.SetActive (true);
			} else {
				track2.SetActive (false);
				obstacles.SetActive (false);
				track1.SetActive (true);
			}
		}else if (PlayerPrefs.GetInt ("Mode") == 2) {
			if ((PlayerPrefs.GetInt ("LevelIDTIME") > 4 && PlayerPrefs.GetInt ("LevelIDTIME") < 10) || (PlayerPrefs.GetInt ("LevelIDTIME") > 14 && PlayerPrefs.GetInt ("LevelIDTIME") < 20) || PlayerPrefs.GetInt("LevelIDTIME") > 24 ) {
				track1.SetActive (false);
				track2.SetActive (true);
				obstacles.SetActive (true);
			} else {
				track2.SetActive (false);
				obstacles.SetActive (false);
				track1.SetActive (true);
			}
			healthObj.SetActive (false);
		}

		if (PlayerPrefs.GetInt ("Mode") == 3) {
			healthObj.SetActive (false);
		}

		// Deactivates every level and end marker first, so only the one for the current ID stays
		// active.
		for (int i = 0; i < AllLevels.Length; i++) {
			AllLevels [i].SetActive (false);
		}

		for (int i = 0; i < AllLevels.Length; i++) {
			EndPos[i].gameObject.SetActive (false);
		}

		if (PlayerPrefs.GetInt ("Mode") == 1) {
			AllLevels [PlayerPrefs.GetInt ("LevelID")].SetActive (true);
			EndPos [PlayerPrefs.GetInt ("LevelID")].gameObject.SetActive (true);
		} else if (PlayerPrefs.GetInt ("Mode") == 2) {
			AllLevels [PlayerPrefs.GetInt ("LevelIDTIME")].SetActive (true);
			EndPos [PlayerPrefs.GetInt ("LevelIDTIME")].gameObject.SetActive (true);
		}

		// The first hint shows only while both stored IDs are below 3. Either ID at 3 or above
		// hides both hints.
		if (PlayerPrefs.GetInt ("LevelID") >= 3 || PlayerPrefs.GetInt ("LevelIDTIME") >= 3) {
			help1.SetActive(false);
			help2.SetActive (false);
		} else {
			help1.SetActive(true);
			help2.SetActive (false);
		}

		AllCars [PlayerPrefs.GetInt ("CarID")].SetActive (true);
		ReverseGearSR.isReverseGear = false;

		AudioListener.volume = PlayerPrefs.GetFloat ("SoundVol");
		// Audio is left paused after Awake. startEngineButton or RetryLev unpauses it.
		AudioListener.pause = false;

		AudioListener.pause = true;

		// A "controll" value of 0 becomes 1, so the handlers below, which only react to 1, 2 or 3,
		// see the steering-wheel mode.
		if (PlayerPrefs.GetInt ("controll") == 0)
			PlayerPrefs.SetInt ("controll",1);
	
	}


	
	// Use this for initialization
	void Start () {
		
		// Takes the first RCCCarControllerV2 in the scene, which is the car enabled from AllCars
		// in Awake.
		playerCar = FindObjectOfType<RCCCarControllerV2> ().transform;
		PlayerSrObj = FindObjectOfType<RCCCarControllerV2>();

		if (PlayerPrefs.GetInt ("Mode") == 1) {
			if (playerCar != null) {
				playerCar.position = PlayerPos [PlayerPrefs.GetInt ("LevelID")].position;
				// Copies all three Euler angles of the spawn point, so the car faces the same way
				// as the marker.
				playerCar.rotation = Quaternion.Euler (PlayerPos [PlayerPrefs.GetInt ("LevelID")].eulerAngles.x, PlayerPos [PlayerPrefs.GetInt ("LevelID")].eulerAngles.y, PlayerPos [PlayerPrefs.GetInt ("LevelID")].eulerAngles.z);
					}


					FreemodeStand.SetActive (false);
			} else if (PlayerPrefs.GetInt ("Mode") == 2) {
				if (playerCar != null) {
					playerCar.position = PlayerPos [PlayerPrefs.GetInt ("LevelIDTIME")].position;
					playerCar.rotation = Quaternion.Euler (PlayerPos [PlayerPrefs.GetInt ("LevelIDTIME")].eulerAngles.x, PlayerPos [PlayerPrefs.GetInt ("LevelIDTIME")].eulerAngles.y, PlayerPos [PlayerPrefs.GetInt ("LevelIDTIME")].eulerAngles.z);
				}

				FreemodeStand.SetActive (false);
			}
			// The label uses the mode's ID (LevelIDTIME in mode 2); IDs 0-8 get a leading zero, e.g.
			// ID 4 shows "LEVEL - 05".
			if (PlayerPrefs.GetInt ("Mode") != 3)
			{
				string idKey = PlayerPrefs.GetInt ("Mode") == 2 ? "LevelIDTIME" : "LevelID";
				if (PlayerPrefs.GetInt (idKey) < 9) {
					LevelNoText.text = "LEVEL - " + "0" + (PlayerPrefs.GetInt (idKey) + 1);
				} else {
					LevelNoText.text = "LEVEL - " + (PlayerPrefs.GetInt (idKey) + 1);
				}
			}
			Debug.Log ("between .25 and .50>level id" + PlayerPrefs.GetInt ("LevelID"));
		// Starts the ad SDK and preloads an ad so that later showAd calls in this class have one
		// ready.
		StartAppWrapper.init ();
		StartAppWrapper.loadAd();
	}
	

	void Update () {
		// Escape closes whichever panel is on top, in this order: the sound menu, then the pause
		// menu. It opens the pause menu only when neither the level-complete nor the level-failed
		// panel is showing.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (soundMenuObj.activeSelf) {
				OptionMenu ();
			} else if (pauseMenuObj.activeSelf) {
				ResumeMenu ();
			} else if (!levcomptObj.activeSelf && !levFailedObj.activeSelf) {
				PauseMenu1 ();
			}
		}
		ShowDisGear();
		// RetryLev stores the retry count here. Whichever scene's Update sees 2 or more resets it
		// to 0 and shows an ad.
		if (PlayerPrefs.GetInt ("ads") >= 2) {
			PlayerPrefs.SetInt ("ads", 0);
			StartAppWrapper.showAd();
			StartAppWrapper.loadAd();
		}
			

	}

	public void NextLev(){
		if (PlayerPrefs.GetInt ("Mode") == 1) {
			// IDs advance by one up to the last level; after the last the ID wraps to 0.
			if (PlayerPrefs.GetInt ("LevelID") < AllLevels.Length - 1) {
				PlayerPrefs.SetInt ("LevelID", PlayerPrefs.GetInt ("LevelID") + 1);
			} else {
				PlayerPrefs.SetInt ("LevelID", 0);
			}
		}else if (PlayerPrefs.GetInt ("Mode") == 2) {
			if (PlayerPrefs.GetInt ("LevelIDTIME") < AllLevels.Length - 1) {
				PlayerPrefs.SetInt ("LevelIDTIME", PlayerPrefs.GetInt ("LevelIDTIME") + 1);
			} else {
				PlayerPrefs.SetInt ("LevelIDTIME", 0);
			}
		}

		// Restores normal time, because PauseMenu1 sets it to 0 and the next scene would otherwise
		// load frozen.
		Time.timeScale = 1;
		if(levcomptObj!=null)	
			levcomptObj.SetActive (false);
		loadingObj.SetActive (true);
		// With integer arguments, Random.Range excludes the upper bound. Build indices up to 2
		// therefore load scene 1, indices 3–4 load scene 3, and 5 and up load scene 5.
		if (SceneManager.GetActiveScene ().buildIndex <= 2) {
			SceneManager.LoadSceneAsync (Random.Range(1,2));
		} else if (SceneManager.GetActiveScene ().buildIndex >= 3 && SceneManager.GetActiveScene ().buildIndex < 5) 
			SceneManager.LoadSceneAsync (Random.Range(3,4));
		else if(SceneManager.GetActiveScene ().buildIndex >= 5)
			SceneManager.LoadSceneAsync (Random.Range(5,6));
		
		SoundController.Static.playBackSound();
		StartAppWrapper.showAd();
			StartAppWrapper.loadAd();
	}

	public void RetryLev(){
		Time.timeScale = 1;
		if(levcomptObj!=null)
			levcomptObj.SetActive (false);

		// counter is static, so it counts retries across the scenes each retry reloads.
		counter++;
		// The ad shows from the second retry on. Because counter is never reset here, every later
		// retry also shows one.
		if (counter >= 2) {
			PlayerPrefs.SetInt ("ads", counter);

			StartAppWrapper.showAd();
			StartAppWrapper.loadAd();
		}
		loadingObj.SetActive (true);
		// Here the upper bounds are one higher than in NextLev, so the reload picks between two
		// scenes: 1 or 2, 3 or 4, or 5 or 6.
		if (SceneManager.GetActiveScene ().buildIndex <= 2) {
			int sceneIndex = Random.Range (1, 3);
			SceneManager.LoadSceneAsync (sceneIndex);
			Debug.Log ("Scene : " + sceneIndex);
		} else if (SceneManager.GetActiveScene ().buildIndex >= 3 && SceneManager.GetActiveScene ().buildIndex < 5)
			SceneManager.LoadSceneAsync (Random.Range (3, 5));
		else if (SceneManager.GetActiveScene ().buildIndex >= 5) 
			SceneManager.LoadSceneAsync (Random.Range (5, 7));
		
		SoundController.Static.playBackSound();
	
		AudioListener.pause = false;
	}

	public void BacktoHome(){
		Time.timeScale = 1;
		SceneManager.LoadScene (0);
		SoundController.Static.playBackSound();
		// Shows an ad only when leaving from the level-complete panel, not from pause or failure.
		if (levcomptObj.activeSelf) {
			StartAppWrapper.showAd();
			StartAppWrapper.loadAd();
		}
	}

	public void ResumeMenu(){
		Time.timeScale = 1;
		pauseMenuObj.SetActive (false);
		Controller.SetActive (true);
		// Control preference 1 turns on steering-wheel control, 2 turns off both steering-wheel
		// and accelerometer steering, and 3 turns on accelerometer steering. PauseMenu1 turned the
		// wheel off, so resuming restores it.
		if (PlayerPrefs.GetInt ("controll") == 1) {
			FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = true;
			FindObjectOfType<RCCCarControllerV2> ().useAccelerometerForSteer = false;
		} else if (PlayerPrefs.GetInt ("controll") == 2) {
			FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = false;
			FindObjectOfType<RCCCarControllerV2> ().useAccelerometerForSteer = false;
		} else if (PlayerPrefs.GetInt ("controll") == 3) {
			FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = false;
			FindObjectOfType<RCCCarControllerV2> ().useAccelerometerForSteer = true;
		}

		AudioListener.volume = PlayerPrefs.GetFloat ("SoundVol");
		pauseAnim.DOPlayBackwards ();
		AudioListener.pause = false;
		SoundController.Static.PlayButtonClickSound ();

		// Brings back the hint for the step the player has not finished: the first hint before the
		// engine starts, and the second one after the engine starts while the seat belt is still
		// off.
		if (!isReadytoGo) {
			help1.SetActive (true);
			help2.SetActive (false);
		}
		if (!isSeatBeltON && isReadytoGo) {
			help1.SetActive (false);
			help2.SetActive (true);
		}
	}

	public void PauseMenu1(){
		pauseMenuObj.SetActive (true);
		Controller.SetActive (false);
		pauseAnim.DORestart ();
		if (PlayerPrefs.GetInt ("controll") == 1) {
			PlayerSrObj.steeringWheelControl = false;
		}
		FindObjectOfType<RCCCarControllerV2> ().steeringWheelControl = false;
		SoundController.Static.PlayButtonClickSound ();
		// A time scale of 0 freezes physics and timed updates until ResumeMenu, NextLev, RetryLev,
		// BacktoHome or startEngineButton sets it back to 1.
		Time.timeScale = 0;
		AudioListener.pause = true;
		if (!isReadytoGo) {
			help1.SetActive (false);
			help2.SetActive (false);
		}
		if (!isSeatBeltON) {
			help1.SetActive (false);
			help2.SetActive (false);
		}
	}

	/// <summary>
	/// In "GMusic" and "VSound", 1 means off and 0 means on. Each handler writes the preference and
	/// then calls SoundSettingMenu on the player car.
	/// </summary>
	public void gameSoundToOFF(){
		PlayerPrefs.SetInt("GMusic",1);
		PlayerSrObj.SoundSettingMenu();
		SoundController.Static.PlayButtonClickSound ();
	}

	public void gameSoundToON(){
		PlayerPrefs.SetInt("GMusic",0);
		PlayerSrObj.SoundSettingMenu();
		SoundController.Static.PlayButtonClickSound ();
	}

	public void vehicleSoundToOFF(){
		PlayerPrefs.SetInt("VSound",1);
		PlayerSrObj.SoundSettingMenu();
		SoundController.Static.PlayButtonClickSound ();
	}

	public void vehicleSoundToON(){
		PlayerPrefs.SetInt("VSound",0);
		PlayerSrObj.SoundSettingMenu();
		SoundController.Static.PlayButtonClickSound ();
	}

	public void OptionMenu(){
		if (soundMenuObj != null) {
			if (soundMenuObj.activeSelf) {
				soundMenuObj.SetActive (false);
				soundAnim.DOPlayBackwards ();
			} else {
				soundMenuObj.SetActive (true);
				soundAnim.DORestart ();
			}
		}
		SoundController.Static.PlayButtonClickSound();
	}

	public void ControllMenu(){
		// Toggles only between 1 and 2. Any other value, including 3, is left as it is.
		if (PlayerPrefs.GetInt ("controll") == 1) {
			PlayerPrefs.SetInt ("controll", 2);
		} else if (PlayerPrefs.GetInt ("controll") == 2) {
			PlayerPrefs.SetInt ("controll", 1);
		}
		SoundController.Static.PlayButtonClickSound();
	}

	/// <summary>
	/// Applies only modes 1 and 2 to the car. For any other value the car's setting is not changed.
	/// </summary>
	public void ControllAnimMenu(){
		if (PlayerPrefs.GetInt ("controll") == 1) {
			PlayerSrObj.steeringWheelControl = true;
		} else if (PlayerPrefs.GetInt ("controll") == 2) {
			PlayerSrObj.steeringWheelControl = false;
		}
	}

	public void startEngineButton(){
		isReadytoGo = true;
		startEnBtnImg.sprite = startEnBtnSprite;
		// Kills the pulsing tween and resets the scale to 1, so the button does not stay at
		// whatever size the tween left it.
		startEngineAnim.DOKill ();
		startEngineAnim.gameObject.transform.localScale = new Vector3 (1, 1, 1);
		SoundController.Static.playBackSound();
		Time.timeScale = 1;
		// Undoes the audio pause left by Awake, so the engine sound below can be heard.
		AudioListener.pause = false;
		SoundController.Static.PlayStartEngineSound();
		help1.SetActive (false);
		help2.SetActive (true);
	}

	public void SeatBeltButton(){
		isSeatBeltON =true;
		SeatBeltAnim.DOKill();
		SeatBeltAnim.gameObject.transform.localScale = new Vector3(1,1,1);
		SoundController.Static.playBackSound();
		// Hides the seat-belt hint that startEngineButton showed. Both steps are then done, so
		// ResumeMenu shows no hint again.
		help2.SetActive (false);
	}

	public void ShowDisGear(){
		// Runs every frame from Update. The distance is truncated to an integer, so 12.7 shows as
		// "12 M".
		DistanceTxt.text = string.Empty + (int)PlayerSrObj.distanceTravelled + " M";
		GearTxt.text = string.Empty + PlayerSrObj.currentGear + " Gear";
	}

}
