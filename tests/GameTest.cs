using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh program on a fresh folder holding the save folder and the server's file;
/// what the stand-ins say on the console is kept for the test to read.
/// </summary>
public abstract class GameTest : IDisposable {
	readonly StringWriter console = new StringWriter();
	readonly TextWriter original = Console.Out;

	readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest() {
		Application.persistentDataPath = Path.Combine(folder, "save");
		Parse.ParseServer.path = Path.Combine(folder, "server.json");
		Restart();
		Console.SetOut(console);
	}

	public void Dispose() {
		Console.SetOut(original);
		Engine.Reset();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	/// <summary>The game's static fields as the program starts, taken before any test runs the game.</summary>
	static readonly Dictionary<FieldInfo, object> firstStatics = typeof(FPMenu).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null));

	/// <summary>A new run of the program on the same save folder: the game's static fields start again too.</summary>
	protected static void Restart() {
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> field in firstStatics) field.Key.SetValue(null, field.Value);
	}

	protected string Said { get { return console.ToString(); } }

	protected static void Boot() {
		Host.Boot(Host.LevelData);
	}

	/// <summary>Loads a scene whose objects the loader puts in place, and runs its first frame.</summary>
	protected static void Load(string scene, Action<string> loader) {
		Engine.loader = loader;
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	/// <summary>A finger down at a pixel of the screen for one frame, then up.</summary>
	protected static void Tap(float x = 512f, float y = 384f) {
		Input.SetTouch(0, new Vector2(x, y));
		Engine.Frame();
		Input.SetTouch(0, null);
		Engine.Frame();
	}

	/// <summary>A finger moved across the screen over several frames, then lifted.</summary>
	protected static void Swipe(float dx) {
		for (int step = 0; step <= 4; step++) {
			Input.SetTouch(0, new Vector2(512f + dx * step / 2f, 384f));
			Engine.Frame();
		}
		Input.SetTouch(0, null);
		Engine.Frame();
	}

	protected static T Find<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static T Make<T>(string name, string tag = "Untagged") where T : Component {
		T component = Host.Child<T>(null, name);
		component.tag = tag;
		return component;
	}

	/// <summary>The main menu and the loading scene it passes through.</summary>
	protected static void MenuScenes(string name) {
		if (name == "Main") {
			FPScreenMain main = Make<FPScreenMain>("Scripts", "Scripts");
			main.titleSprite = Make<tk2dSprite>("Title");
			main.titleSprite.color = new Color(1f, 1f, 1f, 0f);
		} else if (name == "MainLoading") {
			Make<FPMainLoading>("Loading");
		}
	}

	/// <summary>A card with an object for each of its texts, groups, locks and its text input.</summary>
	protected static T Card<T>() where T : FPCardDisplay {
		T card = Make<T>(typeof(T).Name);
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			if (field.FieldType == typeof(Transform)) field.SetValue(card, Make<Transform>(field.Name));
			if (field.FieldType == typeof(GameObject)) field.SetValue(card, new GameObject(field.Name));
			if (field.FieldType == typeof(tk2dTextMesh)) field.SetValue(card, Make<tk2dTextMesh>(field.Name));
			if (field.FieldType == typeof(tk2dUITextInput)) field.SetValue(card, Make<tk2dUITextInput>(field.Name));
		}
		return card;
	}
}
