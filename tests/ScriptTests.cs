/*
 * Exercises game scripts under xUnit: picking words by length from a text asset, picking a random
 * image from a Resources folder, hiding a menu from raycasts, and the gaze output logged by the
 * player view. The tests share process-wide state (console output, current directory, the scene
 * set up by Engine.NewScene), so parallel test runs are turned off for the assembly.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {
	/// <summary>
	/// Console output stays redirected to the returned writer after this returns, so a test reads
	/// the writer once its steps have run.
	/// </summary>
	public static StringWriter Capture () {
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		return log;
	}

	[Fact]
	public void WordListPicksByLength () {
		TextAsset file = new TextAsset();
		// Commas, spaces, periods, tabs and newlines each split words here, giving ab (2 letters),
		// cde and fgh (3) and ijklm (5).
		file.text = "ab, cde.fgh\tijklm\n";
		WordHandler words = new WordHandler(file);
		Assert.Equal("ab", words.pickWord(2));
		Assert.Contains(words.pickWord(3), new[] { "cde", "fgh" });
		// No word has 4 letters, so the expected result is the longest word that fits: 4 gives a
		// 3-letter word, 9 gives ijklm, and 0 gives an empty string.
		Assert.Contains(words.pickWord(4), new[] { "cde", "fgh" });
		Assert.Equal("ijklm", words.pickWord(9));
		Assert.Equal("", words.pickWord(0));
		Assert.Equal(5, words.maxSize());
	}

	[Fact]
	public void ImageOfAType () {
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "Resources", "ships"));
		File.WriteAllText(Path.Combine(dir, "Resources", "ships", "red.png"), "");
		File.WriteAllText(Path.Combine(dir, "Resources", "ships", "blue.png"), "");
		// imageFor is expected to look under Resources relative to the current directory, where
		// the two empty pngs were just written.
		Directory.SetCurrentDirectory(dir);
		Assert.Contains(ImageManager.imageFor("ships").name, new[] { "red", "blue" });
		Assert.Throws<IOException>(() => ImageManager.imageFor("clouds"));
		// The second call must throw too, so a missing folder still fails when asked for again.
		Assert.Throws<IOException>(() => ImageManager.imageFor("clouds"));
	}

	[Fact]
	public void HiddenButtonIsNotHit () {
		Engine.NewScene();
		ObjectScript menu = new GameObject("menu").AddComponent<ObjectScript>();
		menu.button = new GameObject("button");
		menu.button.AddComponent<Renderer>();
		menu.button.AddComponent<Collider>();
		menu.button.transform.position = new Vector3(0, 0, 5);
		menu.text = new GameObject("text");
		menu.text.AddComponent<Renderer>();
		RaycastHit hit;
		// While hidden, a ray along +z must miss the button's collider at z=5, and the text
		// renderer must be disabled.
		menu.setVisibility(false);
		Assert.False(Physics.Raycast(new Vector3(0, 0, 0), Vector3.forward, out hit, 500f));
		Assert.False(menu.text.renderer.enabled);
		menu.setVisibility(true);
		Assert.True(Physics.Raycast(new Vector3(0, 0, 0), Vector3.forward, out hit, 500f));
		Assert.Same(menu.button.transform, hit.transform);
	}

	[Fact]
	public void PlayerViewLogsTheGaze () {
		Engine.NewScene();
		GameObject cam = new GameObject("camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<PlayerView>();
		GameObject box = new GameObject("box");
		box.AddComponent<Collider>();
		box.transform.position = new Vector3(0, 0, 10);
		StringWriter log = Capture();
		Engine.Step(0.02f);
		box.transform.position = new Vector3(0, 0, 600);
		Engine.Step(0.02f);
		// The first step is expected to log True and then here while the box sits at z=10; after
		// the box moves to z=600, the second step is expected to log False.
		Assert.Equal(new[] { "True", "here", "False" }, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
	}
}
