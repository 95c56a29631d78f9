using UnityEngine;

/// <summary>
/// Plays the shared menu and engine sounds; the other scripts reach it through Static.
/// </summary>
public class SoundController : MonoBehaviour {

	public static SoundController Static;

	public AudioSource backSound;
	public AudioSource buttonClickSound;
	public AudioSource startEngineSound;

	void Awake(){
		Static = this;
	}

	public void playBackSound(){
		backSound.Play ();
	}

	public void PlayButtonClickSound(){
		buttonClickSound.Play ();
	}

	public void PlayStartEngineSound(){
		startEngineSound.Play ();
	}
}
