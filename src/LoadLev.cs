using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLev : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Picks the scene for a level group: 0-9 scene 1, 10-19 scene 3, 20 up scene 5.
	/// </summary>
	public void LoadLevel(int index){
		if (index < 10) {
			SceneManager.LoadScene (Random.Range (1, 2));
		} else if (index >= 10 && index < 20)
			SceneManager.LoadScene (Random.Range (3, 4));
		else if (index >= 20)
			SceneManager.LoadScene (Random.Range (5, 6));

	}
}
