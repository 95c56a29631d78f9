using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class LoadLevTests {

	[Fact]
	public void LoadLevelOpensTheGroupsScene () {
		LoadLev loader = new GameObject ("Loader").AddComponent<LoadLev> ();
		loader.LoadLevel (12);
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
		loader.LoadLevel (25);
		Assert.Equal (5, SceneManager.GetActiveScene ().buildIndex);
	}
}
