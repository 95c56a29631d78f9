// Stand-in for the car controller asset, with no driving physics: the host sets what the physics
// would report (distanceTravelled, currentGear); the sound menu reads the saved settings.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {

	public bool steeringWheelControl;
	public bool useAccelerometerForSteer;
	public float distanceTravelled;
	public int currentGear;

	// GMusic and VSound: 0 on, 1 off, as LevelManager saves them.
	public void SoundSettingMenu () {
		Debug.Log ("game music " + (PlayerPrefs.GetInt ("GMusic") == 1 ? "off" : "on") + ", vehicle sound " + (PlayerPrefs.GetInt ("VSound") == 1 ? "off" : "on"));
	}
}
