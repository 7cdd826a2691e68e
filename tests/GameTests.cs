/*
 * xUnit tests that play Example scenes frame by frame through Look, Type, Hold and Wait. They
 * check targets, lasers, the keyboard plate, health and bombs, and the sound lines the audio stub
 * writes, as caught by ScriptTests.Capture. Engine, Input and Application are static, so each test
 * relies on a new Example clearing the last scene. They also rely on the timings Example.step
 * gives, such as 60 frames to a second.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test plays the example's scene as the program joins it.
public class GameTests {
	// The menu, its targets set apart so that neither hides the other from the head
	static Example Menu () {
		Example game = new Example();
		// The head sits at z -10, so both targets stand 15 ahead, 6 apart.
		game.Find("start").transform.position = new Vector3(-3, 1, 5);
		game.Find("quit").transform.position = new Vector3(3, 1, 5);
		return game;
	}

	// A round begun, its lasers flown past
	static Example Round () {
		Example game = Menu();
		// Typing start begins a round. The round's first word comes only after spawnDelay, 3 s, so
		// none is out yet when this returns.
		game.Look("start");
		game.Type("start");
		game.Wait(1);
		return game;
	}

	// At most a minute of play
	static void WaitUntil (Example game, System.Func<bool> done) {
		// 3600 frames of 1/60 s is one minute.
		for(int i = 0; i < 3600 && !done(); i++)
			game.Wait(Example.step);
	}

	static bool Near (Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }

	[Fact]
	public void StartsOnTheMenu () {
		Example game = new Example();
		Target start = game.Find("start");
		Vector3 at = start.transform.position;
		game.Wait(1);
		Assert.Equal(new[] { "start", "quit" }, game.pool.targets.Where(t => t.inPlay).Select(t => t.name));
		Assert.Equal(at, start.transform.position);
		// The menu targets stand more than 3 units in front of the head.
		Assert.True(at.z > game.head.transform.position.z + 3);
	}

	[Fact]
	public void AimsByLooking () {
		Example game = Menu();
		game.Look("quit");
		StringWriter log = ScriptTests.Capture();
		Target start = game.Find("start");
		game.Look("start");
		game.Wait(0.5f);
		Assert.True(start.highlightCube.activeSelf);
		RaycastHit hit;
		Physics.Raycast(game.head.transform.position, game.head.transform.forward, out hit, 500);
		// The marker sits where the head's gaze meets a box.
		Assert.Equal(hit.point, game.marker.transform.position);
		game.Type("st");
		game.Look("quit");
		Assert.False(start.highlightCube.activeSelf);
		Assert.Equal("start", start.thisTextMesh.text);
		Assert.Equal("", start.thisTextMeshTyped.text);
		// Two aims after the capture: at start, then back at quit.
		Assert.Equal(2, Regex.Matches(log.ToString(), "sound aim").Count);
		// Looking straight up from (0, 1, -10) meets no box, so the marker goes back to its
		// resting place.
		game.head.transform.LookAt(new Vector3(0, 100, -10));
		game.Wait(Example.step);
		Assert.Equal(new Vector3(-10, -10, -10), game.marker.transform.position);
	}

	[Fact]
	public void TypesAtTheAimedTarget () {
		Example game = Menu();
		Target start = game.Find("start");
		game.Look("start");
		StringWriter log = ScriptTests.Capture();
		game.Type("st");
		// Typed letters move to the lower text, and blanks take their place in the word.
		Assert.Equal("st___", start.thisTextMeshTyped.text);
		Assert.Equal("  art", start.thisTextMesh.text);
		// One laser per typed letter. Inactive lasers are counted too, hence the filter.
		Assert.Equal(2, game.laserPool.GetComponentsInChildren<Laser>().Count(l => l.inPlay));
		// A wrong letter clears the progress and plays the hit sound.
		game.Type("x");
		Assert.Equal("", start.thisTextMeshTyped.text);
		Assert.Equal("start", start.thisTextMesh.text);
		Assert.Contains("sound hit", log.ToString());
		game.Type("s");
		Assert.Equal("s____", start.thisTextMeshTyped.text);
	}

	[Fact]
	public void LasersFlyAndGoBackToThePool () {
		Example game = Menu();
		game.Look("start");
		game.Type("s");
		Laser laser = game.laserPool.GetComponentsInChildren<Laser>()[0];
		Vector3 from = laser.transform.position;
		Assert.True(Near(game.gun.transform.position, from));
		game.Wait(Example.step);
		// At 50 units a second, one frame moves it about 0.833.
		Assert.Equal(50 * Example.step, Vector3.Distance(from, laser.transform.position), 3);
		game.Wait(1);
		Assert.False(laser.inPlay);
		Assert.Equal(game.laserPool.transform.position, laser.transform.position);
	}

	[Fact]
	public void FinishingAWord () {
		Example game = Round();
		StringWriter log = ScriptTests.Capture();
		// About 1.1 s into the round the first spawn is still pending, so this s has no target and
		// costs nothing.
		game.Type("s");
		Assert.Equal(3, game.handler.health);
		Assert.DoesNotContain(game.pool.targets, t => t.inPlay);
		game.pool.SpawnObject("sun");
		Target sun = game.Find("sun");
		game.Look("sun");
		game.Type("sun");
		Vector3 at = GameObject.FindGameObjectWithTag("Explosion").transform.position;
		Assert.False(sun.inPlay);
		Assert.Equal(game.pool.transform.position, sun.transform.position);
		Assert.Matches("sound explosion[12]\nsound kill", log.ToString());
		Assert.InRange(game.pool.audio.pitch, 0.8f, 1.2f);
		Assert.True(at.z > game.player.transform.position.z + 3);

		game = Menu();
		game.Look("quit");
		// The z after quit checks that a key after quitting throws nothing.
		game.Type("quitz");
		Assert.True(Application.isQuitting);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void ARoundSpawnsWordsThatCostHealth () {
		Example game = Round();
		// The 3 s wait crosses the first spawn. The next spawn is pushed out of reach, so exactly
		// one word is in play.
		game.Wait(3);
		game.handler.spawnDelay = 1000;
		Target word = game.pool.targets.Single(t => t.inPlay);
		Assert.Contains(word.name, game.handler.wordFile.text.Split(' ', '\n'));
		float away = Vector3.Distance(game.player.transform.position, word.transform.position);
		game.Wait(1);
		Assert.True(Vector3.Distance(game.player.transform.position, word.transform.position) < away);
		game.handler.health = 2;
		// The word reaching the player costs one health.
		WaitUntil(game, () => game.handler.health < 2);
		Assert.False(word.inPlay);
		Assert.Equal(game.pool.transform.position, word.transform.position);
		game.pool.SpawnObject("sun");
		WaitUntil(game, () => game.handler.health < 1);
		game.Wait(4);
		// Reaching zero health brings the menu back. Sorting, then reversing, gives start before
		// quit whatever the pool's order.
		Assert.Equal(new[] { "start", "quit" }, game.pool.targets.Where(t => t.inPlay).Select(t => t.name).OrderBy(n => n).Reverse());
	}

	/// <summary>
	/// 420 spawns, checked after every sixth, gives 70 looks at six targets each.
	/// </summary>
	static int Magentas (Example game) {
		int found = 0;
		// Each turn of the pool spawns all six targets anew
		for(int i = 0; i < 420; i++) {
			game.pool.SpawnObject("go");
			if(i % 6 == 5)
				found += game.pool.targets.Count(t => t.special && t.box.renderer.material.color.Equals(Color.magenta));
		}
		return found;
	}

	[Fact]
	public void PowerUpsOnlyWhileAllowed () {
		// On the menu, CanSpawnPowerUp is false since no round is playing.
		Assert.Equal(0, Magentas(new Example()));
		Example game = Round();
		Assert.InRange(Magentas(game), 1, 200);
		game.handler.bombs = game.handler.maxBombs;
		// With bombs at maxBombs no power-up may spawn.
		Assert.Equal(0, Magentas(game));
	}

	[Fact]
	public void BombsComeFromPowerUpsAndClearThePlay () {
		Example game = Round();
		do {
			game.pool.Reset();
			game.pool.SpawnObject("go");
		} while(!game.Find("go").special);
		game.Look("go");
		game.Type("go");
		Assert.Equal(1, game.handler.bombs);
		foreach(string word in new[] { "sky", "sun", "ray" })
			game.pool.SpawnObject(word);
		// Moved nearer and partly typed, to check that a bomb also takes a half-typed word.
		game.Find("sky").transform.position = new Vector3(-3, -2, -6);
		game.Look("sky");
		game.Type("sk");
		StringWriter log = ScriptTests.Capture();
		// StartCoroutine runs the bomb to its first yield within this frame, so one target goes at
		// once. The rest go over the next 0.65 s.
		game.Hold(KeyCode.Return, 0);
		Assert.Equal(2, game.pool.targets.Count(t => t.inPlay));
		game.Wait(0.15f);
		Assert.Equal(2, game.pool.targets.Count(t => t.inPlay));
		game.Wait(0.5f);
		Assert.DoesNotContain(game.pool.targets, t => t.inPlay);
		Assert.Equal(3, Regex.Matches(log.ToString(), "sound kill").Count);
		Assert.Equal(0, game.handler.bombs);
		game.Type("y");
		Assert.DoesNotContain("Exception", log.ToString());

		// A round that ends under a bomb leaves the menu whole
		game = Round();
		game.handler.health = game.handler.bombs = 1;
		foreach(string word in new[] { "sky", "sun", "ray" })
			game.pool.SpawnObject(word);
		// Just over 3 units from the player, so it arrives while the bomb is running. The ShowMenu
		// that follows stops the bomb, so it cannot take the new menu targets.
		game.Find("ray").transform.position = new Vector3(0, 1, -6.95f);
		game.Hold(KeyCode.Return, 0);
		game.Wait(1);
		Assert.Equal(2, game.pool.targets.Count(t => t.inPlay));
	}

	[Fact]
	public void PauseStopsAndGoesOn () {
		Example game = Round();
		game.pool.SpawnObject("sun");
		Target sun = game.Find("sun");
		game.Hold(KeyCode.Space, 0);
		Vector3 at = sun.transform.position;
		game.Look("sun");
		// GameHandler passes no letters on while paused.
		game.Type("s");
		game.Wait(4);
		Assert.Equal(at, sun.transform.position);
		Assert.Equal("", sun.thisTextMeshTyped.text);
		Assert.Single(game.pool.targets, t => t.inPlay);
		game.Hold(KeyCode.Space, 0);
		game.Wait(0.5f);
		Assert.NotEqual(at, sun.transform.position);
		// Targets out of play stay parked at the pool's place.
		Assert.All(game.pool.targets.Where(t => !t.inPlay), t => Assert.Equal(game.pool.transform.position, t.transform.position));
	}

	[Fact]
	public void KeyboardLightsHeldKeys () {
		Example game = new Example();
		Material plain = game.keyboard.a.renderer.material;
		Input.Press(KeyCode.A);
		game.Wait(Example.step);
		Assert.Same(game.keyboard.highlightMat, game.keyboard.a.renderer.material);
		game.Hold(KeyCode.Space, 0);
		// A has stayed down through the Space frame. Only its release brings the plain material
		// back.
		Input.Release(KeyCode.A);
		game.Wait(Example.step);
		Assert.Same(plain, game.keyboard.a.renderer.material);
	}

	[Fact]
	public void PlateAdjustsAndEscapeQuits () {
		Example game = new Example();
		Transform plate = game.plate.transform, head = game.head.transform;
		Vector3 at = plate.position;
		game.Hold(KeyCode.UpArrow, 1);
		// Before Tab the arrow keys leave the plate where it is.
		Assert.Equal(at, plate.position);
		game.Hold(KeyCode.Tab, 0);
		head.LookAt(new Vector3(5, 1, 0));
		game.Wait(Example.step);
		// After Tab the plate follows the head: one unit forward and one down from it.
		Assert.True(Near(head.position + head.forward - head.up, plate.position));
		game.Hold(KeyCode.UpArrow, 1);
		game.Hold(KeyCode.S, 0.5f);
		// Arrow and letter keys shift the plate in the head's frame: here by (0, 2, -1).
		Assert.True(Near(head.position + head.forward - head.up + head.rotation * new Vector3(0, 2, -1), plate.position));
		Vector3 facing = plate.forward;
		game.Hold(KeyCode.D, 1);
		Assert.False(Near(facing, plate.forward));
		game.Hold(KeyCode.Tab, 0);
		game.Hold(KeyCode.UpArrow, 1);
		// After Tab again the arrow does nothing and nothing quits. Escape alone does.
		Assert.False(Application.isQuitting);
		game.Hold(KeyCode.Escape, 0);
		Assert.True(Application.isQuitting);
	}
}
