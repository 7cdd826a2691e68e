// The example plays the engine's part: it builds in code the objects that the scene would hold,
// runs the frames and feeds the keyboard and the head (the Rift) from standard input.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Builds the whole scene by hand in the constructor, then drives it one frame at a time. Wait,
/// Hold, Type and Look each run at least one Engine.Step, except Wait with a time that rounds to
/// zero frames, so every call the tests or Main make is seen by the scripts.
/// </summary>
public class Example {
	/// <summary>
	/// One frame's length. Every Step the host runs uses it, so Wait(1) is 60 frames and Wait(0.5f)
	/// is 30.
	/// </summary>
	public const float step = 1f / 60f;
	public GameObject player;
	public GameObject head;
	public GameObject marker;
	public GameObject gun;
	public TargetPool pool;
	public Laserpool laserPool;
	public Keyboard keyboard;
	public KeyboardPlate plate;
	public GameHandler handler;

	/// <summary>
	/// The parent is set before the position, so the given place is read as a world place and
	/// stored as a local one under the parent.
	/// </summary>
	static GameObject Make (string name, Transform parent, Vector3 position) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.position = position;
		return o;
	}

	static AudioClip Clip (string name) {
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	static GameObject Part (string name, Transform parent, Vector3 position, Material material) {
		GameObject o = Make(name, parent, position);
		o.AddComponent<Renderer>().material = material;
		return o;
	}

	/// <summary>
	/// Engine.NewScene clears the scene lists first, so each new Example starts empty even after an
	/// earlier one. The closing Engine.Step calls each script's Start in the order its component
	/// was added. GameHandler's Start comes last, so the menu is already shown when the constructor
	/// returns.
	/// </summary>
	public Example () {
		Engine.NewScene();
		Vector3 seat = new Vector3(0, 1, -10);
		player = Make("Player", null, seat);
		player.tag = "Player";
		// The head starts at the player's own place, so its local offset is zero and only Look
		// turns it.
		head = Make("Head", player.transform, seat);
		head.tag = "MainCamera";
		head.AddComponent<Camera>();
		OVRCameraController rig = head.AddComponent<OVRCameraController>();
		// A child of the head, so it follows the head's turns. Its offset is (0.3, -0.3, 0) only
		// while the head faces straight ahead.
		gun = Make("Gun", head.transform, seat + new Vector3(0.3f, -0.3f, 0));
		marker = Make("Marker", null, new Vector3(-10, -10, -10));
		// The explosion prefab, out of the scene until copied
		GameObject prefab = Make("Explosion", null, new Vector3(0, -30, 0));
		prefab.tag = "Explosion";
		// Being inactive, it is skipped by FindGameObjectWithTag, so a live object tagged
		// Explosion can only be a copy of it.
		prefab.SetActive(false);
		ParticleSystem explosion = prefab.AddComponent<ParticleSystem>();

		GameObject lasers = Make("Laserpool", null, new Vector3(0, -80, 0));
		lasers.AddComponent<AudioSource>();
		laserPool = lasers.AddComponent<Laserpool>();
		laserPool.laserSound = Clip("laser");
		// Five lasers, each made at the pool's place. They are triggers, so an overlap sends
		// OnTriggerEnter to both objects rather than OnCollisionEnter.
		for(int i = 0; i < 5; i++) {
			GameObject o = Make("Laser" + i, lasers.transform, lasers.transform.position);
			o.transform.localScale = new Vector3(0.1f, 0.1f, 0.6f);
			o.AddComponent<Collider>().isTrigger = true;
			o.AddComponent<Laser>().myPool = laserPool;
		}

		GameObject targets = Make("TargetPool", null, new Vector3(0, -50, 0));
		targets.AddComponent<AudioSource>();
		pool = targets.AddComponent<TargetPool>();
		pool.xLimit = 6;
		pool.yLimit = 4;
		pool.zLimit = 20;
		pool.marker = marker.transform;
		pool.shootTrans = gun.transform;
		pool.myLaserPool = laserPool;
		pool.exploMinP = 0.8f;
		pool.exploMaxP = 1.2f;
		pool.explosion = new AudioClip[] { Clip("explosion1"), Clip("explosion2") };
		pool.targetAudio = Clip("aim");
		// Six targets. Label is added before Typed, so in child order Label's TextMesh comes
		// first.
		for(int i = 0; i < 6; i++) {
			Vector3 at = targets.transform.position;
			Target t = Make("Target" + i, targets.transform, at).AddComponent<Target>();
			Part("Label", t.transform, at, null).AddComponent<TextMesh>();
			t.thisTextMeshTyped = Part("Typed", t.transform, at + new Vector3(0, -1, 0), null).AddComponent<TextMesh>();
			// Each box gets a Material of its own, so a colour set on one box leaves the others as
			// they were.
			t.box = Part("Box", t.transform, at, new Material());
			t.box.tag = "Target";
			t.box.AddComponent<Collider>();
			t.highlightCube = Part("Highlight", t.transform, at, null);
			t.highlightCube.SetActive(false);
			t.minSpeed = 1;
			t.maxSpeed = 3;
			t.spawnPool = pool;
			t.explosion = explosion;
		}

		GameObject plateObject = Make("KeyboardPlate", null, seat + new Vector3(0, -1, 1));
		plate = plateObject.AddComponent<KeyboardPlate>();
		plate.playerCam = rig;
		keyboard = plateObject.AddComponent<Keyboard>();
		keyboard.highlightMat = new Material();
		// One Material shared by all 26 keys.
		Material keyMat = new Material();
		// Keys are set by field name, as a scene loader would
		for(char c = 'a'; c <= 'z'; c++)
			typeof(Keyboard).GetField(c.ToString()).SetValue(keyboard, Part(c.ToString(), plateObject.transform, plateObject.transform.position, keyMat));

		GameObject game = Make("GameHandler", null, seat);
		game.AddComponent<AudioSource>();
		handler = game.AddComponent<GameHandler>();
		handler.targetPool = pool;
		handler.keyboard = keyboard;
		handler.wordFile = new TextAsset();
		// Read beside the built program. A missing file makes File.ReadAllText throw, and no
		// Example can be built.
		handler.wordFile.text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "words.txt"));
		handler.hitSound = Clip("hit");
		handler.killSound = Clip("kill");
		handler.startHealth = 3;
		handler.maxBombs = 3;
		handler.spawnDelay = 3;
		handler.minWordLength = 2;
		// Set only after the handler exists, as the pool and the handler each hold the other.
		pool.gameHandler = handler;
		Engine.Step(step);
	}

	/// <summary>
	/// Rounds to whole frames: 1 s gives 60 steps, 0.15 s gives 9, and 0 gives none. It stops early
	/// once the game has quit.
	/// </summary>
	public void Wait (float seconds) {
		for(int i = (int)Math.Round(seconds / step); i > 0 && !Application.isQuitting; i--)
			Engine.Step(step);
	}

	// Held for the given time, then released in a frame of its own; a press is down and up in one frame
	public void Hold (KeyCode key, float seconds) {
		// Down is seen in the first waited frame. With 0 seconds no frame runs before Release, so
		// the Step after it sees the key both down and up.
		Input.Press(key);
		Wait(seconds);
		Input.Release(key);
		Engine.Step(step);
	}

	public void Type (string letters) {
		// Lowercase letters have the same numbers as KeyCode.A to KeyCode.Z (97 to 122), so the
		// cast gives the key. Each letter takes one frame.
		foreach(char c in letters.ToLower())
			Hold((KeyCode)c, 0);
	}

	/// <summary>
	/// Matches the target object's name and takes the first one in play. It gives null when none is
	/// in play.
	/// </summary>
	public Target Find (string word) {
		foreach(Target t in pool.targets)
			if(t.inPlay && t.name == word)
				return t;
		return null;
	}

	// The head turns to the target with that word, as the Rift's head tracking would
	public void Look (string word) {
		// With no such target the head stays as it was, but a frame still runs.
		Target t = Find(word);
		if(t != null)
			head.transform.LookAt(t.transform.position);
		Engine.Step(step);
	}

	public void Show () {
		// Magenta on a box is shown since it marks a target that is special.
		Console.WriteLine("health " + handler.health + ", bombs " + handler.bombs + ", keyboard plate at " + plate.transform.position);
		foreach(Target t in pool.targets)
			if(t.inPlay)
				Console.WriteLine("  target \"" + t.thisTextMesh.text + "\" typed \"" + t.thisTextMeshTyped.text + "\" "
					+ Vector3.Distance(player.transform.position, t.transform.position).ToString("F1") + " away"
					+ (t.highlightCube.activeSelf ? ", aimed" : "") + (t.box.renderer.material.color.Equals(Color.magenta) ? ", magenta" : ""));
	}

	public static void Main () {
		Example game = new Example();
		game.Show();
		string line;
		// The loop ends at the end of input or once the game has quit.
		while(!Application.isQuitting && (line = Console.ReadLine()) != null) {
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(word.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			// A mistyped command is told how commands go
			try {
				switch(word[0]) {
					case "look": game.Look(word[1]); break;
					case "type": game.Type(word[1]); break;
					case "press": game.Hold(Enum.Parse<KeyCode>(word[1], true), 0); break;
					case "hold": game.Hold(Enum.Parse<KeyCode>(word[1], true), float.Parse(word[2])); break;
					case "wait": game.Wait(float.Parse(word[1])); break;
					// Thrown so that an unknown command also ends in the usage line.
					default: throw new FormatException();
				}
			} catch(Exception) {
				Console.WriteLine("commands: look WORD, type LETTERS, press KEY, hold KEY SECONDS, wait SECONDS");
			}
			// Shown after every command, even one that failed.
			game.Show();
		}
	}
}
