/*
 * Checks LevelSelect on a 30-button grid built by SceneBuilder.Open("select"): which locks are
 * lifted, which button is highlighted, and what LoadLevel saves and loads for each mode.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests {

	public LevelSelectTests () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
	}

	static int[] Unlocked (LevelSelect grid) {
		return Enumerable.Range (0, 30).Where (i => !grid.Locks [i].activeSelf).ToArray ();
	}

	/// <summary>
	/// LevelNum 3 unlocks indices 0 to 2 and highlights only the third button, with black text on
	/// every other button set to white.
	/// </summary>
	[Fact]
	public void GridUnlocksAndHighlightsProgress () {
		PlayerPrefs.SetInt ("Mode", 1);
		PlayerPrefs.SetInt ("LevelNum", 3);
		LevelSelect grid = SceneBuilder.Open ("select").GetComponent<LevelSelect> ();
		Assert.Equal (new[] { 0, 1, 2 }, Unlocked (grid));
		for (int i = 0; i < 30; i++) {
			Transform button = grid.transform.GetChild (i);
			Assert.Same (i == 2 ? grid.SelLevImg : grid.unSeleImg, button.GetComponent<Image> ().sprite);
			Assert.Equal (i == 2 ? Color.black : Color.white, button.GetChild (0).GetComponent<Text> ().color);
		}
	}

	[Fact]
	public void GridLoadsOnlyUnlockedLevels () {
		PlayerPrefs.SetInt ("Mode", 1);
		PlayerPrefs.SetInt ("LevelNum", 25);
		LevelSelect grid = SceneBuilder.Open ("select").GetComponent<LevelSelect> ();
		// Index 25 is still locked, so nothing loads and the loading screen stays hidden.
		grid.LoadLevel (25);
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		Assert.False (grid.loadingObj.activeSelf);
		grid.LoadLevel (12);
		Assert.Equal (12, PlayerPrefs.GetInt ("LevelID"));
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
		Assert.True (grid.loadingObj.activeSelf);
		grid.LoadLevel (24);
		Assert.Equal (5, SceneManager.GetActiveScene ().buildIndex);
	}

	[Fact]
	public void GridInTimeModeReadsLevelNumTMAndSavesLevelIdTime () {
		PlayerPrefs.SetInt ("Mode", 2);
		PlayerPrefs.SetInt ("LevelNum", 10);
		// In time mode only LevelNumTM counts: three levels unlock even though LevelNum is 10.
		PlayerPrefs.SetInt ("LevelNumTM", 3);
		LevelSelect grid = SceneBuilder.Open ("select").GetComponent<LevelSelect> ();
		Assert.Equal (new[] { 0, 1, 2 }, Unlocked (grid));
		grid.LoadLevel (2);
		Assert.Equal (2, PlayerPrefs.GetInt ("LevelIDTIME"));
		Assert.Equal (0, PlayerPrefs.GetInt ("LevelID"));
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}
}
