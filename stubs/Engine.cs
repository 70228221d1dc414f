// Stand-in for the game engine's scripting runtime (UnityEngine): a plain stand-in, not an engine.
// It keeps objects and components, runs the frame loop and coroutines, sends messages and loads
// scenes through a loader that the host registers. Nothing is rendered or simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Keeps every scene object in one static list that Find, the per-frame calls and scene loads
	/// all walk, and queues each added script until Engine.Frame runs its Awake, OnEnable and
	/// Start. Each Frame applies a pending scene load, runs pending Awake and Start, gives service
	/// answers, reads touches, then calls FixedUpdate, Update, coroutines, tweens, LateUpdate and
	/// OnGUI in that order. Instantiate copies through Engine.Copy, and Prefab takes an object out
	/// of the list so it only serves as a source for copies.
	/// </summary>
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			if (!a || !b) return !a && !b;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original) {
			Component c = original as Component;
			GameObject copy = Engine.Copy(c != null ? c.gameObject : (GameObject)original);
			if (c == null) return copy;
			return copy.components[c.gameObject.components.IndexOf(c)];
		}

		public static void DontDestroyOnLoad(Object target) {
			Component c = target as Component;
			(c != null ? c.gameObject : (GameObject)target).keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;

		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag is set that the
		/// project does not define.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		/// <summary>Host side: puts a component on the object, as a scene does; Awake runs in the next frame.</summary>
		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			// Awake and OnEnable wait for the next Engine.Frame here, whereas Unity runs them
			// inside AddComponent on an active object. A caller that reads what Awake sets right
			// after adding the script sees it only a frame later.
			if (c is MonoBehaviour) Engine.toAwake.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() {
			return Engine.Tree(this).Where(g => g == this || g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}

		public bool CompareTag(string value) {
			return tag == value;
		}

		/// <summary>Calls the named method on every script of the object; one with no parameter is called without the value.</summary>
		public void SendMessage(string methodName, object value = null) {
			Send(methodName, value, true);
		}

		internal void Send(string methodName, object value, bool requireReceiver) {
			bool received = false;
			foreach (MonoBehaviour c in components.OfType<MonoBehaviour>().ToArray()) {
				received |= Engine.Call(c, methodName, value);
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>
		/// Matches the whole name only; Unity also reads a name containing slashes as a path
		/// through parents.
		/// </summary>
		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return FindGameObjectsWithTag(tag).FirstOrDefault();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		internal bool awoken, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}

		public bool CompareTag(string value) {
			return gameObject.CompareTag(value);
		}

		public void SendMessage(string methodName, object value = null) {
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			// There is no check that the object is active here. Unity refuses to start a coroutine
			// on an inactive object and logs an error. Here the routine runs to its first yield
			// and is dropped at the next step while the object stays inactive.
			return Engine.StartCoroutine(this, routine);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingOn;
		internal double resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}

	/// <summary>
	/// The host's side of the engine: the frame loop, the scene list and loader, pause and a fresh
	/// start of every stand-in (tests share this static state).
	/// </summary>
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> toAwake = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string levelToLoad;
		internal static AsyncOperation asyncLoad;
		internal static int frameCount;

		/// <summary>The scene names of the build, by index.</summary>
		public static List<string> scenes = new List<string>();

		/// <summary>Puts the named scene's objects in place after a load.</summary>
		public static Action<string> loader;

		/// <summary>Advances one frame by the given seconds of real time.</summary>
		public static void Frame(float seconds = 0.02f) {
			frameCount++;
			Time.Advance(seconds);
			ApplyLoad();
			RunPending();
			foreach (Action answer in later.ToArray()) {
				later.Remove(answer);
				answer();
			}
			Input.BeginFrame();
			EasyTouch.Frame();
			// FixedUpdate runs once per frame whenever time is not stopped. Unity runs it at its
			// fixed timestep, zero or several times per frame.
			if (Time.timeScale > 0f) Each("FixedUpdate");
			Each("Update");
			StepRoutines();
			Holoville.HOTween.HOTween.Step(Time.deltaTime, seconds);
			Each("LateUpdate");
			Each("OnGUI");
		}

		/// <summary>Runs frames of the given step until the seconds have passed.</summary>
		public static void Run(float seconds, float step = 0.02f) {
			for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame(step);
		}

		/// <summary>
		/// Takes the object out of the scene, as a prefab asset: it is never found, run or unloaded,
		/// and Instantiate copies it into the scene.
		/// </summary>
		public static Transform Prefab(GameObject asset) {
			foreach (GameObject g in Tree(asset)) {
				objects.Remove(g);
				toAwake.RemoveAll(c => c.gameObject == g);
			}
			return asset.transform;
		}

		/// <summary>The device pausing or resuming the application.</summary>
		public static void Pause(bool paused) {
			Broadcast("OnApplicationPause", paused);
		}

		internal static void Broadcast(string methodName, object value) {
			foreach (MonoBehaviour c in objects.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray()) {
				Call(c, methodName, value);
			}
		}

		/// <summary>A fresh start of the program: no objects, and every stand-in back to its first state.</summary>
		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) Destroy(g);
			objects.Clear();
			toAwake.Clear();
			routines.Clear();
			later.Clear();
			levelToLoad = null;
			asyncLoad = null;
			loader = null;
			scenes = new List<string>();
			Time.timeScale = 1f;
			Application.Reset();
			Input.Reset();
			Screen.SetResolution(1024, 768, true);
			Screen.dpi = 0;
			EasyTouch.Reset();
			Holoville.HOTween.HOTween.Reset();
			PathologicalGames.PoolManager.Pools.Clear();
			Unibiller.Reset();
			AdMob.Reset();
			Parse.ParseServer.Forget();
			I2.Loc.LocalizationManager.CurrentLanguage = "English (United States)";
		}

		/// <summary>A service's answer, given in the next frame.</summary>
		internal static void Later(Action answer) {
			later.Add(answer);
		}

		internal static IEnumerable<GameObject> Tree(GameObject root) {
			yield return root;
			foreach (Transform child in root.transform.children.ToArray()) {
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
			}
		}

		internal static MethodInfo Method(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			methods[key] = found;
			return found;
		}

		/// <summary>
		/// Calls the script's method of that name, if it has one, with the value when it takes one.
		/// As in the engine, an exception is logged and the frame goes on.
		/// </summary>
		internal static bool Call(Component c, string methodName, object value = null) {
			MethodInfo m = Method(c.GetType(), methodName);
			if (m == null) return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		static bool Live(Component c) {
			Behaviour b = c as Behaviour;
			return !c.destroyed && c.gameObject.activeInHierarchy && (b == null || b.enabled);
		}

		static void Each(string methodName) {
			foreach (Component c in objects.ToArray().SelectMany(g => g.components).ToArray()) {
				if (c is MonoBehaviour && c.started && Live(c)) Call(c, methodName);
			}
		}

		static void RunPending() {
			bool ran = true;
			while (ran) {
				ran = false;
				foreach (Component c in toAwake.ToArray()) {
					if (c.destroyed) toAwake.Remove(c);
					if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
					toAwake.Remove(c);
					c.awoken = true;
					ran = true;
					Call(c, "Awake");
					if (Live(c)) Call(c, "OnEnable");
				}
				foreach (Component c in objects.ToArray().SelectMany(g => g.components).ToArray()) {
					if (c is MonoBehaviour && c.awoken && !c.started && Live(c)) {
						c.started = true;
						ran = true;
						Call(c, "Start");
					}
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			routines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co) {
			co.frame = frameCount;
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				more = false;
			}
			if (!more) {
				co.done = true;
				routines.Remove(co);
				return;
			}
			co.waitingOn = co.routine.Current;
			WaitForSeconds wait = co.waitingOn as WaitForSeconds;
			if (wait != null) co.resumeAt = Time.time + wait.seconds;
		}

		static void StepRoutines() {
			foreach (Coroutine co in routines.ToArray()) {
				if (co.done || co.frame == frameCount) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
					routines.Remove(co);
					continue;
				}
				// Only WaitForSeconds delays here; any other yielded value, such as a Coroutine or
				// an AsyncOperation, resumes on the next frame. Unity waits for that coroutine or
				// load to finish.
				if (co.waitingOn is WaitForSeconds && Time.time < co.resumeAt) continue;
				Resume(co);
			}
		}

		internal static void ActiveChanged(GameObject g, bool nowActive) {
			foreach (GameObject child in Tree(g).ToArray()) {
				if (child != g && !child.activeSelf) continue;
				foreach (Component c in child.components.ToArray()) {
					if (c is MonoBehaviour && c.awoken && ((Behaviour)c).enabled) Call(c, nowActive ? "OnEnable" : "OnDisable");
				}
			}
		}

		internal static void Destroy(GameObject g) {
			if (g.destroyed) return;
			if (g.activeInHierarchy) g.SetActive(false);
			foreach (GameObject child in Tree(g).Reverse().ToArray()) {
				foreach (Component c in child.components.ToArray()) {
					if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy");
					c.destroyed = true;
				}
				child.destroyed = true;
				objects.Remove(child);
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		/// <summary>
		/// Copies an object with its children: public fields of the game's scripts and the state of
		/// the engine's own components, with references inside the copy pointed at the copy.
		/// </summary>
		internal static GameObject Copy(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					bool engineType = t.Assembly == typeof(Engine).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						// Public fields of game scripts are copied whether or not Unity could
						// serialize them, and private serialized fields are not. Values other than
						// engine objects and lists are shared by reference, whereas Unity
						// deep-copies serializable classes.
						if (engineType || f.IsPublic) f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
					}
				}
			}
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.SetActive(original.activeSelf);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.CopyLocal(original.transform, parent);
			foreach (Component c in original.components.Skip(1)) {
				map[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			if (o != null) return map.ContainsKey(o) ? map[o] : o;
			IList list = value as IList;
			if (list == null) return value;
			IList copy = value is Array ? Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++) {
				if (copy is Array) copy[i] = CopyValue(list[i], map);
				else copy.Add(CopyValue(list[i], map));
			}
			return copy;
		}

		static void ApplyLoad() {
			if (asyncLoad != null) {
				if (asyncLoad.progress < 0.9f) {
					asyncLoad.progress = 0.9f;
				} else if (asyncLoad.allowSceneActivation) {
					levelToLoad = asyncLoad.levelName;
					asyncLoad.progress = 1f;
					asyncLoad.isDone = true;
					asyncLoad = null;
				}
			}
			if (levelToLoad == null) return;
			string levelName = levelToLoad;
			levelToLoad = null;
			foreach (GameObject g in objects.ToArray()) {
				if (!g.destroyed && g.transform.parent == null && !g.keep) Destroy(g);
			}
			Application.loadedLevelName = levelName;
			Application.loadedLevel = scenes.IndexOf(levelName);
			Debug.Log("Scene loaded: " + levelName);
			if (loader != null) loader(levelName);
		}
	}

	public static class Time {
		static double now, real;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)real; } }

		internal static void Advance(float seconds) {
			real += seconds;
			deltaTime = seconds * timeScale;
			now += deltaTime;
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public static int targetFrameRate;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		/// <summary>Reports a network unless the host sets NotReachable.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Where the save file lives; the host may point it elsewhere.</summary>
		public static string persistentDataPath;

		internal static void Reset() {
			loadedLevelName = string.Empty;
			loadedLevel = -1;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = 0;
		}

		static Application() {
			persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
			Reset();
		}

		/// <summary>The load happens at the start of the next frame, as in the engine.</summary>
		public static void LoadLevel(string name) {
			Engine.levelToLoad = name;
		}

		public static void LoadLevel(int index) {
			LoadLevel(Engine.scenes[index]);
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.asyncLoad = new AsyncOperation { levelName = name };
			return Engine.asyncLoad;
		}

		/// <summary>Ends the run: every script hears OnApplicationQuit.</summary>
		public static void Quit() {
			// Only broadcasts the message; objects and the frame loop carry on and Frame can still
			// be called, whereas Unity ends the application.
			Engine.Broadcast("OnApplicationQuit", null);
		}
	}

	/// <summary>A scene load: it reaches 0.9 after a frame and activates once allowed.</summary>
	public sealed class AsyncOperation {
		internal string levelName;

		public bool allowSceneActivation = true;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class LayerMask {
		/// <summary>The project's layers: Ball is 25 and BallInsideGoal 26.</summary>
		public static int NameToLayer(string layerName) {
			if (layerName == "Ball") return 25;
			if (layerName == "BallInsideGoal") return 26;
			return -1;
		}
	}

	public static class SystemInfo {
		/// <summary>Made once and kept in the save folder.</summary>
		public static string deviceUniqueIdentifier {
			get {
				string path = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(path)) {
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				}
				return File.ReadAllText(path);
			}
		}
	}

	/// <summary>Makes no request.</summary>
	public sealed class WWW {
		public WWW(string url) {
		}
	}
}
