// Stand-ins for the small plug-ins: FullInspector's BaseBehavior (a plain stand-in), Profile (a
// working replacement that times each tag with a Stopwatch), and the logging and messaging plug-ins'
// namespaces (placeholders, named only in using lines).
using System.Collections.Generic;
using System.Diagnostics;

namespace FullInspector {

	public class BaseBehavior : UnityEngine.MonoBehaviour {
		protected virtual void Awake() {
		}
	}
}

namespace go.CleanDebug {

	internal static class Placeholder {
	}
}

namespace com.ootii.Messages {

	internal static class Placeholder {
	}
}

public static class Profile {
	static readonly Dictionary<string, Stopwatch> watches = new Dictionary<string, Stopwatch>();
	static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

	public static void StartProfile(string tag) {
		if (!watches.ContainsKey(tag)) {
			watches[tag] = new Stopwatch();
			counts[tag] = 0;
		}
		watches[tag].Start();
	}

	public static void EndProfile(string tag) {
		watches[tag].Stop();
		counts[tag]++;
	}

	public static void PrintResults() {
		foreach (KeyValuePair<string, Stopwatch> watch in watches) {
			UnityEngine.Debug.Log("Profile: " + watch.Key + " ran " + counts[watch.Key] + " times in " + watch.Value.Elapsed.TotalMilliseconds.ToString("F3") + " ms");
		}
	}
}
