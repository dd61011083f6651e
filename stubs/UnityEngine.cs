// Stand-in for the Unity engine (plain, not the engine itself): objects with components, transforms,
// the frame loop (Awake, Start, Update, coroutines), Resources from the Resources/ folder, Random,
// Time, Debug, Application, SystemInfo, WWW, Social, Animator, SpriteRenderer and the UI components.
// It keeps the values the game sets and lets a host drive frames; nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public class Object {
		private string mName;
		public virtual string name { get { return mName; } set { mName = value; } }

		/// <summary>
		/// Destruction happens at once here, while Unity delays it until after the current Update
		/// loop, so there the object stays usable for the rest of the frame.
		/// </summary>
		public static void Destroy(Object pObject) {
			if (pObject is GameObject) {
				((GameObject)pObject).DestroyNow();
			} else if (pObject is Component) {
				((Component)pObject).gameObject.components.Remove((Component)pObject);
			}
		}

		/// <summary>
		/// Does nothing here, while Unity keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object pObject) {
		}

		/// <summary>
		/// Copies a GameObject with its components' field values and its children; references to
		/// objects inside the copied hierarchy point at their copies.
		/// </summary>
		public static T Instantiate<T>(T pOriginal) where T : Object {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// Only a GameObject can be copied, because any other Object fails this cast; Unity's
			// Instantiate also copies a component, together with its object.
			GameObject copy = ((GameObject)(Object)pOriginal).Clone(null, copies);
			foreach (Component c in copies.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						Object mapped;
						if (value is Object && copies.TryGetValue((Object)value, out mapped)) f.SetValue(c, mapped);
					}
				}
			}
			copy.name += "(Clone)";
			copy.SetActive(((GameObject)(Object)pOriginal).activeSelf);
			return (T)(Object)copy;
		}

		// As in Unity, a destroyed object and a component made with new (on no object) equal null.
		private static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || (o is GameObject && ((GameObject)o).destroyed) || (o is Component && ReferenceEquals(((Component)o).gameObject, null));
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject() : this("GameObject") { }

		public GameObject(string pName) {
			name = pName;
			activeSelf = true;
			transform = AddComponent<Transform>();
			EngineLoop.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform == null || transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Activation only runs Awake on components that have not been awoken; Unity also calls
		/// OnEnable, and calls OnDisable on deactivation.
		/// </summary>
		public void SetActive(bool pActive) {
			activeSelf = pActive;
			if (activeInHierarchy) {
				EngineLoop.AwakeTree(this);
			}
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type pType) {
			Component c = (Component)Activator.CreateInstance(pType);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy && c is MonoBehaviour) {
				EngineLoop.Awake((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		internal void DestroyNow() {
			destroyed = true;
			transform.SetParent(null, false);
			foreach (Transform child in transform.children.ToList()) {
				child.gameObject.destroyed = true;
			}
		}

		/// <summary>
		/// Copies this object, the field values of its components and its children.
		/// </summary>
		internal GameObject Clone(Transform pParent, Dictionary<Object, Object> pCopies) {
			GameObject copy = new GameObject(name);
			copy.activeSelf = pParent == null ? false : activeSelf;
			copy.components.Clear();
			pCopies[this] = copy;
			foreach (Component c in components) {
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				// Each field value is copied as it is, so a list, array or other reference field
				// is shared by the original and the copy; Unity deserializes serialized fields
				// into new objects.
				for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						// A copied button starts with no click listeners; Unity also drops
						// listeners added with AddListener but keeps those saved in the inspector.
						if (value is UI.Button.ButtonClickedEvent) value = new UI.Button.ButtonClickedEvent();
						f.SetValue(cc, value);
					}
				}
				cc.gameObject = copy;
				if (cc is MonoBehaviour) {
					((MonoBehaviour)cc).awoken = false;
					((MonoBehaviour)cc).started = false;
				}
				copy.components.Add(cc);
				pCopies[c] = cc;
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.ResetHierarchy();
			copy.transform.SetParent(pParent, false);
			foreach (Transform child in transform.children.ToList()) {
				child.gameObject.Clone(copy.transform, pCopies);
			}
			return copy;
		}
	}

	public class Transform : Component, IEnumerable {
		private Transform mParent;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// Position is a plain stored value with no local space, so moving a parent does not move
		/// its children, unlike Unity.
		/// </summary>
		public Vector3 position { get; set; }

		public Transform parent {
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return children.Count; } }

		/// <summary>A copied transform starts with no parent and no children of its own.</summary>
		internal void ResetHierarchy() {
			mParent = null;
			children = new List<Transform>();
		}

		public Transform GetChild(int pIndex) { return children[pIndex]; }

		/// <summary>
		/// pWorldPositionStays is ignored, since there are no local positions here to adjust.
		/// </summary>
		public void SetParent(Transform pParent, bool pWorldPositionStays) {
			if (mParent != null) mParent.children.Remove(this);
			mParent = pParent;
			if (pParent != null) {
				pParent.children.Add(this);
				if (gameObject.activeInHierarchy) EngineLoop.AwakeTree(gameObject);
			}
		}

		public IEnumerator GetEnumerator() {
			return children.ToList().GetEnumerator();
		}
	}

	/// <summary>
	/// The frame loop a host drives: Awake on activation, Start before the first Update, Update each
	/// frame, coroutines and calls queued for the next frame.
	/// </summary>
	public static class EngineLoop {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
		private static readonly List<Action> nextFrame = new List<Action>();
		private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static void Reset() {
			objects.Clear();
			coroutines.Clear();
			nextFrame.Clear();
			Time.deltaTime = 0f;
		}

		internal static void Awake(MonoBehaviour pBehaviour) {
			if (pBehaviour.awoken) return;
			pBehaviour.awoken = true;
			Call(pBehaviour, "Awake");
		}

		internal static void AwakeTree(GameObject pObject) {
			if (!pObject.activeInHierarchy) return;
			foreach (Component c in pObject.components.ToList()) {
				if (c is MonoBehaviour) Awake((MonoBehaviour)c);
			}
			foreach (Transform child in pObject.transform.children.ToList()) {
				AwakeTree(child.gameObject);
			}
		}

		public static object Call(object pTarget, string pMethod, params object[] pArgs) {
			MethodInfo m = pTarget.GetType().GetMethod(pMethod, FLAGS, null, pArgs.Select(a => a.GetType()).ToArray(), null);
			return m == null ? null : m.Invoke(pTarget, pArgs);
		}

		/// <summary>
		/// A coroutine here belongs to no component, so it keeps running after its object is
		/// destroyed or deactivated, while Unity stops it then.
		/// </summary>
		public static void StartCoroutine(IEnumerator pRoutine) {
			if (Advance(pRoutine)) coroutines.Add(pRoutine);
		}

		/// <summary>Runs pAction at the start of the next frame.</summary>
		public static void NextFrame(Action pAction) {
			nextFrame.Add(pAction);
		}

		public static void Step(float pDeltaTime) {
			Time.deltaTime = pDeltaTime;
			List<Action> queued = nextFrame.ToList();
			nextFrame.Clear();
			foreach (Action a in queued) a();
			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour b in live) {
				if (!b.started && b.gameObject.activeInHierarchy && b.enabled) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (b.started && b.gameObject.activeInHierarchy && b.enabled) Call(b, "Update");
			}
			foreach (IEnumerator routine in coroutines.ToList()) {
				if (!Advance(routine)) coroutines.Remove(routine);
			}
		}

		/// <summary>Tells every component that the application pauses or resumes.</summary>
		public static void ApplicationPause(bool pPaused) {
			foreach (MonoBehaviour b in LiveBehaviours()) Call(b, "OnApplicationPause", pPaused);
		}

		/// <summary>The component of pType on a live object, or null.</summary>
		public static Component Find(Type pType) {
			foreach (GameObject o in objects) {
				if (o.destroyed) continue;
				foreach (Component c in o.components) if (pType.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		/// <summary>The live object of that name (the pIndex-th of them in scene order), or null.</summary>
		public static GameObject Find(string pName, int pIndex = 0) {
			return objects.Where(o => !o.destroyed && o.name == pName).ElementAtOrDefault(pIndex);
		}

		/// <summary>Takes the object and its children out of the scene, as a prefab asset is kept.</summary>
		public static GameObject Prefab(GameObject pObject) {
			objects.Remove(pObject);
			foreach (Transform child in pObject.transform.children) Prefab(child.gameObject);
			return pObject;
		}

		private static List<MonoBehaviour> LiveBehaviours() {
			return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		private static bool Advance(IEnumerator pRoutine) {
			object current = pRoutine.Current;
			if (current is IEnumerator && Advance((IEnumerator)current)) return true;
			return pRoutine.MoveNext();
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float pX, float pY) { x = pX; y = pY; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float pR, float pG, float pB, float pA) { r = pR; g = pG; b = pB; a = pA; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte pR, byte pG, byte pB, byte pA) { r = pR; g = pG; b = pB; a = pA; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	/// <summary>Art is missing: a sprite is a blank placeholder named after its path.</summary>
	public class Sprite : Object {
		public Sprite(string pName) { name = pName; }
	}

	public class TextAsset : Object {
		public string text { get; private set; }
		public TextAsset(string pText) { text = pText; }
	}

	public class AudioClip : Object {
		private float[] data;
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public static AudioClip Create(string pName, int pSamples, int pChannels, int pFrequency, bool pStream) {
			AudioClip clip = new AudioClip();
			clip.name = pName;
			clip.samples = pSamples;
			clip.channels = pChannels;
			clip.frequency = pFrequency;
			clip.data = new float[pSamples * pChannels];
			return clip;
		}

		public bool GetData(float[] pData, int pOffset) {
			Array.Copy(data, pOffset, pData, 0, Math.Min(pData.Length, data.Length - pOffset));
			return true;
		}

		public bool SetData(float[] pData, int pOffset) {
			Array.Copy(pData, 0, data, pOffset, Math.Min(pData.Length, data.Length - pOffset));
			return true;
		}
	}

	/// <summary>
	/// Loads from the Resources/ folder: text files as TextAsset; anything else is art, which is
	/// missing, so a blank Sprite named after the path stands in.
	/// </summary>
	public static class Resources {
		private static string root;

		/// <summary>The Resources folder: a setting (GAME_RESOURCES), else the nearest Resources/ up from here.</summary>
		public static string Root {
			get {
				if (root != null) return root;
				root = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); root == null && d != null; d = d.Parent) {
					if (Directory.Exists(Path.Combine(d.FullName, "Resources", "XML"))) root = Path.Combine(d.FullName, "Resources");
				}
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); root == null && d != null; d = d.Parent) {
					if (Directory.Exists(Path.Combine(d.FullName, "Resources", "XML"))) root = Path.Combine(d.FullName, "Resources");
				}
				return root;
			}
			set { root = value; }
		}

		public static Object Load(string pPath) {
			foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" }) {
				string file = Path.Combine(Root, pPath + ext);
				if (File.Exists(file)) {
					TextAsset asset = new TextAsset(File.ReadAllText(file));
					asset.name = Path.GetFileName(pPath);
					return asset;
				}
			}
			return null;
		}

		public static T Load<T>(string pPath) where T : Object {
			// A sprite is made for any path, even one with no file, while Unity returns null when
			// nothing is at the path.
			if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite(pPath);
			return Load(pPath) as T;
		}

		/// <summary>
		/// Gives at most the one asset at exactly pPath, while Unity's LoadAll returns every asset
		/// in the folder at that path.
		/// </summary>
		public static T[] LoadAll<T>(string pPath) where T : Object {
			T one = Load<T>(pPath);
			return one == null ? new T[0] : new T[] { one };
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Animator : Behaviour {
		/// <summary>The state last played.</summary>
		public string currentState { get; private set; }
		public void Play(string pState) { currentState = pState; }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
	}

	public static class Debug {
		public static void Log(object pMessage) { Console.WriteLine(pMessage); }
		public static void LogError(object pMessage) { Console.WriteLine("ERROR: " + pMessage); }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application {
		private static string dataPath;

		public static string version {
			get { return Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0"; }
		}

		public static string bundleIdentifier {
			get { return Environment.GetEnvironmentVariable("GAME_BUNDLE_ID") ?? "com.example.creogame"; }
		}

		public static RuntimePlatform platform {
			get {
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		/// <summary>A setting (GAME_DATA_PATH) gives the folder; else the user's local data folder.</summary>
		public static string persistentDataPath {
			get {
				if (dataPath == null) {
					dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
						?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "creo-idle");
				}
				// The folder is created on each read.
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			// Unity's property has no setter.
			set { dataPath = value; }
		}
	}

	public static class SystemInfo {
		/// <summary>Stable for the machine and user.</summary>
		public static string deviceUniqueIdentifier {
			get {
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public static class Mathf {
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	}

	public static class Random {
		private static System.Random random = new System.Random();

		/// <summary>
		/// pMax is never returned here, because NextDouble stays below 1, while Unity's float Range
		/// includes pMax.
		/// </summary>
		public static float Range(float pMin, float pMax) { return pMin + (float)random.NextDouble() * (pMax - pMin); }

		/// <summary>The maximum is exclusive.</summary>
		public static int Range(int pMin, int pMax) { return pMax <= pMin ? pMin : random.Next(pMin, pMax); }
	}

	/// <summary>
	/// A real HTTP GET. The data server's host is never called: a setting (GAME_DATA_SERVER, such as
	/// http://127.0.0.1:8000) takes the place of the scheme and host of the URL; without it the
	/// request fails.
	/// </summary>
	public class WWW : IDisposable {
		private static readonly HttpClient client = new HttpClient();
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }

		/// <summary>
		/// The request finishes inside the constructor and blocks the caller, while Unity's WWW
		/// loads in the background and is waited on by yielding it or checking isDone.
		/// </summary>
		public WWW(string pUrl) {
			string server = Environment.GetEnvironmentVariable("GAME_DATA_SERVER");
			if (string.IsNullOrEmpty(server)) {
				error = "No data server is set (GAME_DATA_SERVER)";
				return;
			}
			Uri original = new Uri(pUrl);
			url = server.TrimEnd('/') + original.PathAndQuery;
			try {
				HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public void Dispose() {
			bytes = null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	/// <summary>Unity's Social API with a local user; achievements and scores are recorded and printed.</summary>
	public static class Social {
		public static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		private static readonly LocalUser user = new LocalUser();

		public static SocialPlatforms.ILocalUser localUser { get { return user; } }

		public static void ShowAchievementsUI() { Debug.Log("Social: achievements shown"); }

		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard shown"); }

		public static void ReportProgress(string pId, double pProgress, Action<bool> pCallback) {
			achievements[pId] = pProgress;
			Debug.Log("Social: achievement " + pId + " " + pProgress);
			pCallback(true);
		}

		public static void ReportScore(long pScore, string pBoard, Action<bool> pCallback) {
			scores[pBoard] = pScore;
			Debug.Log("Social: score " + pScore + " on " + pBoard);
			pCallback(true);
		}

		private class LocalUser : SocialPlatforms.ILocalUser {
			public bool authenticated { get; private set; }
			public string userName { get { return Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? Environment.UserName; } }
			public void Authenticate(Action<bool> pCallback) {
				authenticated = true;
				pCallback(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(System.Action<bool> pCallback);
	}
}


namespace UnityEngine.EventSystems {
	public class PointerEventData { }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Image : MonoBehaviour {
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Button : MonoBehaviour {
		public bool interactable { get; set; } = true;
		/// <summary>
		/// Unity also lets onClick be replaced; here it can only be read.
		/// </summary>
		public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			private readonly List<System.Action> listeners = new List<System.Action>();
			public void AddListener(System.Action pAction) { listeners.Add(pAction); }
			public void RemoveAllListeners() { listeners.Clear(); }
			public void Invoke() { foreach (System.Action a in listeners.ToList()) a(); }
		}
	}

	public class Outline : MonoBehaviour { }
}
