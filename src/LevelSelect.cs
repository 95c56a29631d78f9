/*
 * Drives the level-select grid for the mode chosen in "Mode": mode 1 reads the unlocked count from
 * "LevelNum" and writes "LevelID", and mode 2 reads "LevelNumTM" and writes "LevelIDTIME". Start
 * hides a lock for each unlocked level and highlights the highest one. LoadLevel stores the chosen
 * ID for LevelManager to read and loads that level's scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {

	public GameObject[] Locks;
	public Sprite SelLevImg;
	public Sprite unSeleImg;
	public GameObject loadingObj;
	int unlockedLevels;

	public Text[] bestTime;

	void Awake(){
	
	}
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt ("Mode") == 1) {
			// A count, not an index. A value of 4 unlocks levels 0 to 3.
			unlockedLevels = PlayerPrefs.GetInt ("LevelNum");

				// Unlocks indices 0 to unlockedLevels-1; the i == unlockedLevels pass does nothing. Locks
				// needs unlockedLevels entries.
				for (int i = 0; i <= unlockedLevels; i++) {
					if (unlockedLevels > i) {
						Locks [i].SetActive (false);
					}
				}

				// Expects at least 30 children, each with a Text as its first child. It resets all
				// of them before highlighting one.
				for (int i = 0; i < 30; i++) {
					this.transform.GetChild (i).GetComponent<Image> ().sprite = unSeleImg;
					this.transform.GetChild (i).GetChild (0).GetComponent<Text> ().color = Color.white;
				}

				// Highlights the last unlocked level. For example, LevelNum 4 marks child 3.
				this.transform.GetChild (PlayerPrefs.GetInt ("LevelNum") - 1).GetComponent<Image> ().sprite = SelLevImg;
				this.transform.GetChild (PlayerPrefs.GetInt ("LevelNum") - 1).GetChild (0).GetComponent<Text> ().color = Color.black;

			} else if (PlayerPrefs.GetInt ("Mode") == 2) {
			unlockedLevels = PlayerPrefs.GetInt ("LevelNumTM");

				for (int i = 0; i <= unlockedLevels; i++) {
					if (unlockedLevels > i) {
						Locks [i].SetActive (false);
					}
				}

				for (int i = 0; i < 30; i++) {
					this.transform.GetChild (i).GetComponent<Image> ().sprite = unSeleImg;
					this.transform.GetChild (i).GetChild (0).GetComponent<Text> ().color = Color.white;
				}

				this.transform.GetChild (PlayerPrefs.GetInt ("LevelNumTM") - 1).GetComponent<Image> ().sprite = SelLevImg;
				this.transform.GetChild (PlayerPrefs.GetInt ("LevelNumTM") - 1).GetChild (0).GetComponent<Text> ().color = Color.black;
			}
	}


	public void LoadLevel(int id){
		if (PlayerPrefs.GetInt ("Mode") == 1) {
			// Ignores locked IDs, that is, any ID at or above the unlocked count.
			if (id < unlockedLevels) {
				PlayerPrefs.SetInt ("LevelID", id);
				loadingObj.SetActive (true);
				// Random.Range excludes its upper bound, so IDs 0–9 load scene 1, IDs 10–19 load
				// scene 3, and IDs 20 and up load scene 5.
				if (id < 10) {
					SceneManager.LoadSceneAsync (Random.Range (1, 2));
				} else if (id >= 10 && id < 20)
					SceneManager.LoadSceneAsync (Random.Range (3, 4));
				else if (id >= 20)
					SceneManager.LoadSceneAsync (Random.Range (5, 6));
			}
		} else if (PlayerPrefs.GetInt ("Mode") == 2) {
			if (id < unlockedLevels) {
			PlayerPrefs.SetInt ("LevelIDTIME", id);
				loadingObj.SetActive (true);
			if (id < 10) {
				SceneManager.LoadSceneAsync (Random.Range (1, 2));
			} else if (id >= 10 && id < 20)
				SceneManager.LoadSceneAsync (Random.Range (3, 4));
			else if (id >= 20)
				SceneManager.LoadSceneAsync (Random.Range (5, 6));
			}
		
		}
	}
}
