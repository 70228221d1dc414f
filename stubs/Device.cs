// Stand-in for the engine's device side (UnityEngine): a plain stand-in. The host puts touches on
// the screen through Input.SetTouch; the screen is 1024 x 768 unless the host sets another, its
// density is the host's; GUI buttons answer a touch inside them; gizmos, sound clips and the
// Android bridge say what they would do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	internal sealed class Finger {
		public int index;
		public Vector2 position, start;
		public bool down, began, ended, swiping;
	}

	public static class Input {
		static readonly Dictionary<int, Vector2?> placed = new Dictionary<int, Vector2?>();
		internal static readonly List<Finger> fingers = new List<Finger>();

		/// <summary>Host side: a finger on the screen at a pixel position, or lifted with null; seen from the next frame.</summary>
		public static void SetTouch(int fingerIndex, Vector2? position) {
			placed[fingerIndex] = position;
		}

		internal static void BeginFrame() {
			fingers.RemoveAll(f => f.ended);
			foreach (KeyValuePair<int, Vector2?> touch in placed) {
				Finger f = fingers.FirstOrDefault(x => x.index == touch.Key);
				bool down = touch.Value.HasValue;
				if (f == null && down) {
					f = new Finger { index = touch.Key, start = touch.Value.Value, down = true, began = true };
					fingers.Add(f);
				} else if (f != null) {
					f.began = false;
					f.ended = !down;
					f.down = down;
				}
				if (f != null && down) f.position = touch.Value.Value;
			}
			placed.Clear();
			foreach (Finger f in fingers) if (f.down) placed[f.index] = f.position;
			fingers.Sort((a, b) => a.index.CompareTo(b.index));
		}

		internal static void Reset() {
			placed.Clear();
			fingers.Clear();
		}

		internal static Finger First { get { return fingers.FirstOrDefault(f => f.index == 0); } }

		public static int touchCount { get { return fingers.Count(f => f.down); } }

		public static bool GetMouseButton(int button) {
			return First != null && First.down;
		}

		public static bool GetMouseButtonDown(int button) {
			return First != null && First.began;
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;

		/// <summary>The device's pixel density; 0 when unknown.</summary>
		public static float dpi;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class GUI {
		/// <summary>Pressed when a touch begins inside it this frame (GUI rows count from the top).</summary>
		public static bool Button(Rect position, string text) {
			Finger f = Input.First;
			if (f == null || !f.began) return false;
			float y = Screen.height - f.position.y;
			return f.position.x >= position.x && f.position.x <= position.x + position.width && y >= position.y && y <= position.y + position.height;
		}
	}

	public static class Gizmos {
		public static Color color;

		public static void DrawWireCube(Vector3 center, Vector3 size) {
			Debug.Log("Gizmo: wire cube " + size + " at " + center + " in " + color);
		}
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class Texture2D : Object {
		public int width, height;
	}

	public class AudioClip : Object {
	}

	/// <summary>The device's Java side: each call says its method and arguments.</summary>
	public class AndroidJavaObject {
		readonly string className;

		public AndroidJavaObject(string className) {
			this.className = className;
		}

		static string Show(object arg) {
			string[] list = arg as string[];
			return list != null ? "[" + string.Join(", ", list) + "]" : "\"" + arg + "\"";
		}

		public void Call(string methodName, params object[] args) {
			Debug.Log("Device: " + className + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")");
		}

		public T Call<T>(string methodName, params object[] args) {
			return (T)(object)new AndroidJavaObject(methodName);
		}

		public T GetStatic<T>(string fieldName) {
			return (T)(object)new AndroidJavaObject(fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread() {
			return 0;
		}
	}
}
