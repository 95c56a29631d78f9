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

	public LevelManagerTests () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Console.SetOut (log);
	}

	static LevelManager Open (string scene = "level") {
		return SceneBuilder.Open (scene).GetComponent<LevelManager> ();
	}

	static int[] OnAt (IEnumerable<GameObject> objects) {
		return objects.Select ((o, i) => o.activeSelf ? i : -1).Where (i => i >= 0).ToArray ();
	}

	[Fact]
	public void OpenLevelInTimeModeUsesLevelIdTime () {
		PlayerPrefs.SetInt ("Mode", 2);
		PlayerPrefs.SetInt ("LevelIDTIME", 7);
		LevelManager lm = Open ();
		Assert.True (lm.track2.activeSelf && lm.obstacles.activeSelf);
		Assert.False (lm.track1.activeSelf || lm.healthObj.activeSelf || lm.FreemodeStand.activeSelf);
		Assert.Equal (new[] { 7 }, OnAt (lm.AllLevels));
		Assert.Equal (new[] { 7 }, OnAt (lm.EndPos.Select (t => t.gameObject)));
		Assert.Equal (lm.PlayerPos [7].position, lm.playerCar.position);
		Assert.Equal ("LEVEL - 08", lm.LevelNoText.text);
	}
}
