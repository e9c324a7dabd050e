// Stand-in for the Unity engine: what the game calls of it. There is no physics and nothing is
// drawn: the host builds the scenes, hands in touches and hits, and runs Engine.Frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
			GameObject copy = original.Copy (parent);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		/// <summary>
		/// Destroys at once and takes only a GameObject; Unity also destroys components, and does
		/// so at the end of the current frame.
		/// </summary>
		public static void Destroy (Object obj) {
			Transform root = ((GameObject) obj).transform;
			root.parent = null;
			foreach (Transform t in root.Tree ()) {
				t.gameObject.destroyed = true;
				GameObject.all.Remove (t.gameObject);
			}
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			all.Add (this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => activeSelf = value;

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		/// <summary>
		/// A method that no behaviour has is ignored here; Unity's SendMessage by default logs an
		/// error when nothing receives it.
		/// </summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ())
				b.Call (methodName, value);
		}

		public static GameObject Find (string name) => all.FirstOrDefault (g => g.name == name && g.activeInHierarchy);

		public static GameObject FindGameObjectWithTag (string tag) => all.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);

		/// <summary>
		/// Copies keep the original's name and clone the other components field by field with
		/// MemberwiseClone; Unity's Instantiate adds "(Clone)" to the copy's name.
		/// </summary>
		internal GameObject Copy (Transform parent) {
			GameObject copy = new GameObject (name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components.Skip (1)) {
				Component clone = c.Clone ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy (copy.transform);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		public T[] GetComponentsInChildren<T> () => transform.Tree ().SelectMany (t => t.gameObject.components.OfType<T> ()).ToArray ();

		internal Component Clone () => (Component) MemberwiseClone ();
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position);
		}

		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value;
		}

		internal IEnumerable<Transform> Tree () => children.ToList ().SelectMany (c => c.Tree ()).Prepend (this);
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal int stage;

		internal object Call (string method, object value = null) {
			MethodInfo m = GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			return m?.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
		}

		public void StartCoroutine (IEnumerator routine) => Engine.Run (this, routine);

		public static void print (object message) => Debug.Log (message);
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	// For the host: registers the scenes that SceneManager.LoadScene builds, and runs the frames.
	public static class Engine {
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> ();
		static List<(Component owner, IEnumerator body, double resume)> waiting = new List<(Component, IEnumerator, double)> ();

		internal static void Run (Component owner, IEnumerator body) {
			if (body.MoveNext ())
				waiting.Add ((owner, body, Time.now + ((body.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// Frames of 1/60 s: Awake and Start for new behaviours, FixedUpdate at each 0.02 s step of
		// scaled time, Update, then the coroutines whose wait is over.
		public static void Frames (int count) {
			for (int i = 0; i < count; i++) {
				// Awake waits for the next frame here; Unity calls it as soon as an active object
				// gets the component.
				Send ("Awake", 0);
				Send ("Start", 1);
				Time.now += Time.timeScale / 60.0;
				while (Time.fixedNow + 0.02 <= Time.now + 1e-9) {
					Time.fixedNow += 0.02;
					Time.deltaTime = 0.02f;
					Send ("FixedUpdate", 2);
				}
				Time.deltaTime = Time.timeScale / 60;
				Send ("Update", 2);
				foreach (var w in waiting.ToList ().Where (w => w.resume <= Time.now + 1e-9)) {
					waiting.Remove (w);
					if (w.owner.gameObject.activeInHierarchy)
						Run (w.owner, w.body);
				}
				Input.buttonDown = Input.buttonUp = false;
			}
		}

		static void Send (string message, int stage) {
			foreach (MonoBehaviour b in GameObject.all.ToList ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ()) {
				if (b.stage != stage || !b.enabled || !b.gameObject.activeInHierarchy)
					continue;
				b.stage = Math.Min (stage + 1, 2);
				if (b.Call (message) is IEnumerator routine)
					b.StartCoroutine (routine);
			}
		}
	}

	public static class Time {
		public static float deltaTime, unscaledDeltaTime = 1f / 60, timeScale = 1;
		internal static double now, fixedNow;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0f) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 zero => new Vector3 (0, 0);
		public static Vector3 left => new Vector3 (-1, 0);
		public float magnitude => (float) Math.Sqrt (x * x + y * y + z * z);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => Axis (0, 1, 0, y) * Axis (1, 0, 0, x) * Axis (0, 0, 1, z);

		static Quaternion Axis (float ax, float ay, float az, float degrees) {
			double half = degrees * Math.PI / 360;
			float s = (float) Math.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, (float) Math.Cos (half));
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
			double angle = Math.Acos (Math.Min (1, dot * sign)), sin = Math.Sin (angle);
			float ka = sin < 1e-6 ? 1 - t : (float) (Math.Sin ((1 - t) * angle) / sin);
			float kb = (float) (sign * (sin < 1e-6 ? t : Math.Sin (t * angle) / sin));
			return new Quaternion (a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity, angularVelocity;

		/// <summary>
		/// Moves the object at once; Unity's MovePosition moves the body in the next physics step.
		/// </summary>
		public void MovePosition (Vector3 position) => transform.position = position;

		// A force of one fixed step on a mass of 1.
		public void AddForce (Vector3 force) => velocity = velocity + force * 0.02f;
	}

	public class BoxCollider : Behaviour { }

	public class MeshRenderer : Behaviour { }

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public bool isPlaying;

		public void Play () => isPlaying = true;

		public void PlayOneShot (AudioClip clip) => isPlaying = true;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play () => isPlaying = true;
	}

	public class Animator : Component {
		public string lastTrigger;

		/// <summary>
		/// Only records the name; no states or transitions run, unlike Unity's Animator.
		/// </summary>
		public void SetTrigger (string name) => lastTrigger = name;
	}

	public class Collision {
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	// The host sets the finger (the mouse) for one frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool buttonDown, buttonUp;

		public static bool GetMouseButtonDown (int button) => button == 0 && buttonDown;

		public static bool GetMouseButtonUp (int button) => button == 0 && buttonUp;
	}

	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		/// <summary>
		/// Values are ints only, read from PlayerPrefs.txt in the working folder, and each SetInt
		/// rewrites the file; Unity keeps them in platform storage and writes them on Save or on
		/// quit.
		/// </summary>
		static Dictionary<string, int> Values => values ??= File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1]))
			: new Dictionary<string, int> ();

		public static int GetInt (string key) => Values.GetValueOrDefault (key);

		public static void SetInt (string key, int value) {
			Values [key] = value;
			File.WriteAllLines (file, values.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);

		public static void LogError (object message) => Console.WriteLine ("Error: " + message);
	}

	public static class Application {
		public static bool hasQuit;

		/// <summary>
		/// Only prints the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) => Console.WriteLine ("Open " + url);

		public static void Quit () => hasQuit = true;
	}

	public static class Social {
		public static Local Active = new Local ();
		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore (long score, string board, Action<bool> callback) => Active.ReportScore (score, board, callback);

		public static void ReportProgress (string id, double progress, Action<bool> callback) => Active.ReportProgress (id, progress, callback);

		public static void LoadScores (string board, Action<IScore[]> callback) => callback (Active.Scores (board));

		public static ILeaderboard CreateLeaderboard () => new Leaderboard { platform = Active };

		public static void ShowAchievementsUI () {
			foreach (var a in Active.achievements)
				Console.WriteLine ("Achievement " + a.Key + ": " + a.Value + "%");
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		void Authenticate (Action<bool> callback);
	}

	public interface IScore {
		int rank { get; }
		long value { get; }
		string formattedValue { get; }
	}

	public interface ILeaderboard {
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores (Action<bool> callback);
	}

	public class LocalUser : ILocalUser {
		public bool authenticated { get; protected set; }
		public string userName { get; protected set; }

		public virtual void Authenticate (Action<bool> callback) => callback (authenticated);
	}

	class Score : IScore {
		public int rank { get; set; }
		public long value { get; set; }
		public string formattedValue => value.ToString ("N0");
	}

	class Leaderboard : ILeaderboard {
		internal Local platform;
		public string id { get; set; }
		public IScore[] scores { get; private set; } = new IScore[0];

		public void LoadScores (Action<bool> callback) {
			scores = platform.Scores (id);
			callback (platform.localUser.authenticated);
		}
	}

	// The platform before Play Games is activated: nobody is signed in to it. For a signed-in
	// player it keeps the best score of each board and the progress of each achievement.
	public class Local {
		public readonly Dictionary<string, long> scores = new Dictionary<string, long> ();
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double> ();
		public virtual ILocalUser localUser { get; } = new LocalUser ();

		public void ReportScore (long score, string board, Action<bool> callback) {
			if (localUser.authenticated && score > scores.GetValueOrDefault (board, long.MinValue))
				scores [board] = score;
			callback (localUser.authenticated);
		}

		public void ReportProgress (string id, double progress, Action<bool> callback) {
			if (localUser.authenticated)
				achievements [id] = progress;
			callback (localUser.authenticated);
		}

		internal IScore[] Scores (string board) => localUser.authenticated && scores.ContainsKey (board)
			? new IScore[] { new Score { rank = 1, value = scores [board] } }
			: new IScore[0];
	}
}

namespace UnityEngine.UI {

	public class CanvasRenderer {
		float alpha = 1;

		public void SetAlpha (float alpha) => this.alpha = alpha;

		public float GetAlpha () => alpha;
	}

	public class Graphic : MonoBehaviour {
		public CanvasRenderer canvasRenderer = new CanvasRenderer ();
		float from, to, duration, elapsed;
		bool unscaled;

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) {
			from = canvasRenderer.GetAlpha ();
			to = alpha;
			this.duration = duration;
			elapsed = 0;
			unscaled = ignoreTimeScale;
		}

		protected void Update () {
			if (elapsed >= duration)
				return;
			elapsed = Math.Min (duration, elapsed + (unscaled ? Time.unscaledDeltaTime : Time.deltaTime));
			canvasRenderer.SetAlpha (from + (to - from) * elapsed / duration);
		}
	}

	public class Image : Graphic { }

	public class Text : Graphic {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		/// <summary>
		/// The old scene goes and the new one is built before this returns; Unity completes
		/// LoadScene in the next frame.
		/// </summary>
		public static void LoadScene (string sceneName) {
			foreach (GameObject g in GameObject.all.Where (g => g.transform.parent == null).ToList ())
				Object.Destroy (g);
			Console.WriteLine ("Scene " + sceneName);
			Engine.Scenes [sceneName] ();
		}
	}
}
