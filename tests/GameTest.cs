using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh program on a fresh save folder; what the stand-ins say on the console is
/// kept for the test to read.
/// </summary>
public abstract class GameTest : IDisposable {
	readonly StringWriter console = new StringWriter();
	readonly TextWriter original = Console.Out;

	protected GameTest() {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Restart();
		Console.SetOut(console);
	}

	public void Dispose() {
		Console.SetOut(original);
		Engine.Reset();
		if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
	}

	/// <summary>A new run of the program on the same save folder: the game's static fields start again too.</summary>
	protected static void Restart() {
		Engine.Reset();
		foreach (Type type in typeof(FPMenu).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && t.TypeInitializer != null)) {
			type.TypeInitializer.Invoke(null, null);
		}
	}

	protected string Said { get { return console.ToString(); } }
}
