// Stand-in for the Unity engine (Unity 4 API), not the engine itself: only the members the game's
// scripts call, so that they build and run here. Engine is the player loop that the host calls
// once a frame. Nothing is drawn and no sound is played: PlayOneShot writes the clip's name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

public enum KeyCode { Tab = 9, Return = 13, Escape = 27, Space = 32,
	A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	UpArrow = 273, DownArrow, RightArrow, LeftArrow }

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	internal Vector3 (N.Vector3 v) : this(v.X, v.Y, v.Z) {}
	internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.n + b.n); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.n - b.n); }
	public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.n * f); }
	public static float Distance(Vector3 a, Vector3 b) { return N.Vector3.Distance(a.n, b.n); }
	public override string ToString () {
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}

public struct Quaternion {
	internal N.Quaternion q;
	Quaternion (N.Quaternion q) { this.q = q; }
	public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
	// Unity's order: Z, then X, then Y.
	public static Quaternion Euler(Vector3 e) {
		float r = (float)Math.PI / 180f;
		return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * r, e.x * r, e.z * r));
	}
	public static Quaternion Inverse(Quaternion a) { return new Quaternion(N.Quaternion.Inverse(a.q)); }
	public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
	public static Vector3 operator *(Quaternion a, Vector3 v) { return new Vector3(N.Vector3.Transform(v.n, a.q)); }
}

public struct Color {
	public float r, g, b, a;
	public static Color magenta { get { return new Color { r = 1, b = 1, a = 1 }; } }
}

public struct Bounds { public Vector3 extents; }
public struct RaycastHit { public Transform transform; public Vector3 point; }
public class Collision { public Transform transform; }
public class WaitForSeconds { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }

public class Object {
	string myName;
	public virtual string name { get { return myName; } set { myName = value; } }

	// Copies the object (or the component's object) with its components, at the given place.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		Component part = original as Component;
		GameObject from = part != null ? part.gameObject : (GameObject)original;
		// The copy starts active, with no parent and no children, and its components are shallow
		// copies whose fields still point at the original's objects. Unity copies the whole
		// hierarchy, keeps the original's active state and points references inside it at the
		// copies.
		GameObject copy = new GameObject(from.name + "(Clone)");
		copy.tag = from.tag;
		foreach(Component c in from.components)
			if(!(c is Transform))
				copy.Add((Component)c.MemberwiseClone());
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		return part != null ? copy.components[from.components.IndexOf(part)] : copy;
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	public string tag = "Untagged";
	public Transform transform;
	bool active = true;

	public GameObject (string name) {
		this.name = name;
		Engine.objects.Add(this);
		transform = AddComponent<Transform>();
	}
	public GameObject gameObject { get { return this; } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public bool activeSelf { get { return active; } }
	internal bool live { get { return active && (transform.parent == null || transform.parent.gameObject.live); } }
	public void SetActive(bool value) { active = value; }

	public T AddComponent<T>() where T : Component, new() { T c = new T(); Add(c); return c; }
	internal void Add(Component c) {
		c.gameObject = this;
		components.Add(c);
		MonoBehaviour b = c as MonoBehaviour;
		if(b != null) {
			b.started = false;
			Engine.scripts.Add(b);
		}
	}
	public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
	// This object's components first, then each child's in order.
	public T[] GetComponentsInChildren<T>() where T : Component {
		// Components on inactive objects are included here. Unity's GetComponentsInChildren with
		// no argument leaves them out.
		return components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
	}
	/// <summary>
	/// Only live objects are searched, as in Unity, but a tag that was never defined gives null
	/// here, where Unity throws.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.live); }
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public Renderer renderer { get { return gameObject.renderer; } }
	public Collider collider { get { return gameObject.collider; } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public string tag { get { return gameObject.tag; } }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
	public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
}

public class Transform : Component {
	Vector3 localPosition;
	Quaternion localRotation = Quaternion.identity;
	public Vector3 localScale = new Vector3(1, 1, 1);
	Transform myParent;
	internal List<Transform> children = new List<Transform>();

	// The local place is kept when the parent changes.
	public Transform parent {
		get { return myParent; }
		// Unity's parent setter keeps the world place and changes the local one to match.
		set {
			if(myParent != null) myParent.children.Remove(this);
			myParent = value;
			if(value != null) value.children.Add(this);
		}
	}
	public Vector3 position {
		// The parent's scale plays no part here. In Unity a child's place is scaled by its
		// parents' scale.
		get { return myParent == null ? localPosition : myParent.position + myParent.rotation * localPosition; }
		set { localPosition = myParent == null ? value : Quaternion.Inverse(myParent.rotation) * (value - myParent.position); }
	}
	public Quaternion rotation {
		get { return myParent == null ? localRotation : myParent.rotation * localRotation; }
		set { localRotation = myParent == null ? value : Quaternion.Inverse(myParent.rotation) * value; }
	}
	public Vector3 forward { get { return rotation * Vector3.forward; } }
	public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
	public void LookAt(Vector3 target) {
		Vector3 d = target - position;
		float deg = 180f / (float)Math.PI;
		float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
		rotation = Quaternion.Euler(new Vector3(-(float)Math.Atan2(d.y, flat) * deg, (float)Math.Atan2(d.x, d.z) * deg, 0));
	}
	// Moves along the object's own axes.
	public void Translate(Vector3 by) { position = position + rotation * by; }
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour {
	internal bool started;
	List<IEnumerator> mine = new List<IEnumerator>();
	public void StartCoroutine(IEnumerator routine) { mine.Add(routine); Engine.Resume(routine); }
	public void StopAllCoroutines() { mine.ForEach(r => Engine.routines.Remove(r)); mine.Clear(); }
}

public class Camera : Behaviour {
	/// <summary>
	/// With no live object tagged MainCamera this throws a NullReferenceException, while Unity's
	/// Camera.main gives null.
	/// </summary>
	public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>(); } }
}

public class Material : Object { public Color color; }

public class Renderer : Component {
	public bool enabled = true;
	public Material material;
	// No fonts here: a text's letters are taken as half a unit wide and one high; else a unit cube.
	public Bounds bounds {
		get {
			TextMesh text = GetComponent<TextMesh>();
			Bounds b = new Bounds();
			b.extents = (text != null ? new Vector3(text.text.Length * 0.5f, 1f, 0f) : transform.localScale) * 0.5f;
			return b;
		}
	}
}

// A box: a unit cube scaled and turned with its object.
public class Collider : Component {
	public bool enabled = true;
	public bool isTrigger;
	internal void Box(out N.Vector3 min, out N.Vector3 max) {
		Vector3 h = transform.localScale * 0.5f;
		Quaternion r = transform.rotation;
		N.Vector3 e = N.Vector3.Abs((r * new Vector3(h.x, 0, 0)).n) + N.Vector3.Abs((r * new Vector3(0, h.y, 0)).n) + N.Vector3.Abs((r * new Vector3(0, 0, h.z)).n);
		min = transform.position.n - e;
		max = transform.position.n + e;
	}
}

public class TextMesh : Component { public string text = ""; }
public class ParticleSystem : Component {}
public class TextAsset : Object { public string text; }
public class Texture2D : Object {}
public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public float pitch = 1;
	public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}

public static class Application {
	public static bool isQuitting;
	/// <summary>
	/// Only a flag: frames keep running until the host checks it, where Unity's Quit ends the
	/// player.
	/// </summary>
	public static void Quit() { isQuitting = true; }
}

public static class Time { public static float deltaTime; }

public static class Random {
	static System.Random random = new System.Random();
	// The int form leaves out max, the float form takes it in.
	public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
	public static float Range(float min, float max) { return min + (max - min) * random.Next(0x1000001) / 0x1000000; }
}

public static class Input {
	static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
	public static bool GetKey(KeyCode key) { return held.Contains(key); }
	public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
	// Set by the host; down and up last one frame.
	public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
	public static void Release(KeyCode key) { held.Remove(key); up.Add(key); }
	internal static void NextFrame(bool all) {
		if(all) held.Clear();
		down.Clear();
		up.Clear();
	}
}

public static class Resources {
	// One asset per file in the folder Resources/<path>, named after the file.
	public static T[] LoadAll<T>(string path) where T : Object, new() {
		string dir = Path.Combine("Resources", path);
		string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
		// The assets carry a name and nothing else, as no file is read.
		return files.OrderBy(f => f).Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
	}
}

public static class Physics {
	// Against the boxes of the enabled colliders of active objects; the nearest hit wins.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) {
		hit = new RaycastHit();
		N.Vector3 d = N.Vector3.Normalize(direction.n);
		foreach(Collider c in Engine.Colliders()) {
			N.Vector3 min, max;
			c.Box(out min, out max);
			N.Vector3 t1 = (min - origin.n) / d, t2 = (max - origin.n) / d;
			N.Vector3 lo = N.Vector3.Min(t1, t2), hi = N.Vector3.Max(t1, t2);
			float near = Math.Max(lo.X, Math.Max(lo.Y, lo.Z));
			float far = Math.Min(hi.X, Math.Min(hi.Y, hi.Z));
			if(near >= 0 && near <= far && near <= distance) {
				distance = near;
				hit.transform = c.transform;
				hit.point = new Vector3(origin.n + d * near);
			}
		}
		return hit.transform != null;
	}
}

// The player loop: the host calls Step once a frame and NewScene to begin again.
public static class Engine {
	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
	internal static Dictionary<IEnumerator, double> routines = new Dictionary<IEnumerator, double>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
	static double time;

	public static void NewScene() {
		objects.Clear();
		scripts.Clear();
		routines.Clear();
		touching.Clear();
		Input.NextFrame(true);
		Application.isQuitting = false;
		time = 0;
	}

	public static void Step(float deltaTime) {
		Time.deltaTime = deltaTime;
		time += deltaTime;
		MonoBehaviour[] now = scripts.ToArray();
		foreach(MonoBehaviour b in now)
			if(!b.started && b.enabled && b.gameObject.live) {
				b.started = true;
				Call(b, "Start", null);
			}
		foreach(MonoBehaviour b in now)
			if(b.started && b.enabled && b.gameObject.live) Call(b, "Update", null);
		foreach(IEnumerator r in routines.Keys.ToArray())
			if(time >= routines[r]) Resume(r);
		Collide();
		Input.NextFrame(false);
	}

	// Runs to the first yield now, then on the first frame after the wait (a little early, so
	// that float steps lose no frame).
	internal static void Resume(IEnumerator r) {
		try {
			if(r.MoveNext()) {
				WaitForSeconds wait = r.Current as WaitForSeconds;
				routines[r] = time + (wait != null ? wait.seconds - 0.0001 : 0.0001);
				return;
			}
		} catch(Exception e) {
			Debug.Log(e.GetType().Name + ": " + e.Message);
		}
		routines.Remove(r);
	}

	internal static List<Collider> Colliders() {
		return objects.Where(o => o.live).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
	}

	// Sends the enter messages for each pair of boxes that began to overlap this frame.
	static void Collide() {
		List<Collider> all = Colliders();
		HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
		for(int i = 0; i < all.Count; i++)
			for(int j = i + 1; j < all.Count; j++) {
				Collider a = all[i], b = all[j];
				N.Vector3 aMin, aMax, bMin, bMax;
				a.Box(out aMin, out aMax);
				b.Box(out bMin, out bMax);
				N.Vector3 overlap = N.Vector3.Min(aMax, bMax) - N.Vector3.Max(aMin, bMin);
				if(overlap.X <= 0 || overlap.Y <= 0 || overlap.Z <= 0 || !now.Add((a, b)) || touching.Contains((a, b)))
					continue;
				bool trigger = a.isTrigger || b.isTrigger;
				// Enter messages go to any pair of boxes that overlap, while Unity sends them only
				// when one of the two has a Rigidbody.
				Send(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { transform = b.transform });
				Send(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { transform = a.transform });
			}
		touching = now;
	}

	static void Send(GameObject o, string message, object argument) {
		foreach(MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) Call(b, message, argument);
	}

	// As in Unity, an exception in a script is logged and the frame goes on.
	static void Call(MonoBehaviour b, string message, object argument) {
		MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(m == null) return;
		try {
			m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { argument });
		} catch(TargetInvocationException e) {
			Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
		}
	}
}

}
