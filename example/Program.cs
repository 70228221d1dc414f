// The host: plays the engine's part for one run of the game. It builds the first scene's managers,
// loads Level01, touches the screen, moves each ball into the goal as the physics engine would, and
// prints what the game computed.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Host {

	public static string LevelData { get { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "LevelData.json")); } }

	/// <summary>The first scene's boot object, kept across scenes, run until progress is ready.</summary>
	public static GameObject Boot(string levelData) {
		GameObject boot = BootScene(levelData);
		RunUntilReady();
		return boot;
	}

	/// <summary>The boot object as the first scene holds it, before it runs.</summary>
	public static GameObject BootScene(string levelData) {
		GameObject boot = new GameObject("Boot");
		boot.AddComponent<SingletonEnsure>();
		boot.AddComponent<FPAppManager>();
		SceneData(boot.AddComponent<FPSceneManager>(), levelData);
		boot.AddComponent<FPProgressManager>().supportedLanguages = new List<string> { "English", "Japanese", "Russian", "Chinese" };
		boot.AddComponent<FPInviteData>();
		boot.AddComponent<FPIAP>();
		return boot;
	}

	public static void RunUntilReady() {
		while (!FPProgressManager.singleton || !FPProgressManager.singleton.isReady) Engine.Frame();
	}

	/// <summary>What the scene holds for the scene manager: the level data, read as the engine loads it, and the overlay.</summary>
	public static void SceneData(FPSceneManager sceneManager, string levelData) {
		JObject data = JObject.Parse(levelData);
		sceneManager.levelOrders = data["levelOrders"].ToObject<List<string>>();
		sceneManager.levelDataDict = data["levelDataDict"].ToObject<Dictionary<string, FPLevelData>>();
		sceneManager.groupDatas = data["groupDatas"].ToObject<List<FPGroupData>>();
		sceneManager.whiteOverlay = Child<tk2dTiledSprite>(sceneManager.gameObject, "WhiteOverlay");
		sceneManager.whiteOverlay.color = new Color(1f, 1f, 1f, 0f);
		Engine.scenes.AddRange(sceneManager.levelOrders);
	}

	public static T Child<T>(GameObject parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static GameObject Tagged(string name, string tag) {
		GameObject go = new GameObject(name);
		go.tag = tag;
		return go;
	}

	/// <summary>A level's objects that its scripts look up: managers, texts, one spawner and one goal.</summary>
	public static void Level(string levelName) {
		GameObject scripts = Tagged("Scripts", "Scripts");
		scripts.AddComponent<FPLevelManager>();
		scripts.AddComponent<FPGameOver>();
		scripts.AddComponent<FPGameOverLose>();
		scripts.AddComponent<FPPauseGame>();
		scripts.AddComponent<FPLevelEnterAnimation>();
		GameObject menu = Tagged("Menu", "Menu");
		menu.AddComponent<FPMenu>();
		menu.AddComponent<FPEverplayManager>();
		Tagged("TextScoreInGame", "TextScoreInGame").AddComponent<tk2dTextMesh>();
		Child<tk2dTextMesh>(null, "TextMeshHighScore2");
		Child<tk2dTextMesh>(null, "TextMeshScore2");
		Child<tk2dTextMesh>(null, "TextGetAllStars");
		Child<BoxCollider>(null, "BtnPause");

		Spawner().maxSpawn = 12;

		GameObject goal = Tagged("Goal", "Goal");
		goal.transform.position = new Vector3(2f, -2f, 0f);
		goal.AddComponent<CircleCollider2D>().radius = 1f;
		FPGoalLimitBallInside limit = goal.AddComponent<FPGoalLimitBallInside>();
		limit.textLeft = Child<tk2dTextMesh>(goal, "TextLeft");
		limit.minBallComplete = 10;
	}

	/// <summary>A spawner with its location, direction, progress mask and ball prefab.</summary>
	public static FPSpawnBalls Spawner() {
		GameObject spawner = Tagged("Spawner", "Spawner");
		FPSpawnBalls spawn = spawner.AddComponent<FPSpawnBalls>();
		spawn.transformSpawnLocation = Child<Transform>(spawner, "SpawnLocation");
		spawn.transformSpawnLocation.position = new Vector3(-3f, 2f, 0f);
		spawn.transformSpawnDirection = Child<Transform>(spawner, "SpawnDirection");
		spawn.transformSpawnDirection.position = new Vector3(-2f, 2f, 0f);
		spawn.maskProgress = Child<FPMaskProgress>(spawner, "Mask");
		spawn.maskProgress.endLocalPos = new Vector3(0f, -1f, 0f);
		spawn.transformPrefabBall = Ball();
		return spawn;
	}

	/// <summary>The ball prefab, with its explosion.</summary>
	static Transform Ball() {
		GameObject ball = Tagged("Ball", "Ball");
		ball.layer = LayerMask.NameToLayer("Ball");
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<FPBallCheckIdle>();
		FPBallChangeLayerOnEnterGoal changeLayer = ball.AddComponent<FPBallChangeLayerOnEnterGoal>();
		FPBallHitHazard hazard = ball.AddComponent<FPBallHitHazard>();
		hazard.explosionParticle = Engine.Prefab(new GameObject("Explosion"));
		ball.AddComponent<FPBallTimeOut>();
		ball.AddComponent<tk2dSprite>();
		FPBallGoalOneSideCollider sensor = Child<FPBallGoalOneSideCollider>(ball, "GoalSensor");
		sensor.ball = changeLayer;
		sensor.gameObject.AddComponent<CircleCollider2D>().radius = 0.1f;
		return Engine.Prefab(ball);
	}

	/// <summary>
	/// The physics engine's part until the win shows: each ball that spawned is moved into the goal
	/// and leaves its trigger there, a frame later, once its scripts have started.
	/// </summary>
	public static void PlayBallsIntoGoal(float seconds) {
		List<GameObject> seen = new List<GameObject>();
		Collider2D goal = GameObject.FindGameObjectWithTag("Goal").GetComponent<Collider2D>();
		for (float t = 0f; t < seconds && !WinShown(); t += 0.02f) {
			List<GameObject> started = new List<GameObject>(seen);
			Engine.Frame();
			foreach (GameObject ball in started) {
				ball.transform.position = goal.transform.position;
				ball.GetComponentsInChildren<FPBallGoalOneSideCollider>()[0].SendMessage("OnTriggerExit2D", goal);
			}
			seen.Clear();
			foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Ball")) {
				if (ball.layer == LayerMask.NameToLayer("Ball") && !started.Contains(ball)) seen.Add(ball);
			}
		}
	}

	/// <summary>Only the win screen fills in the score text.</summary>
	static bool WinShown() {
		return !string.IsNullOrEmpty(GameObject.Find("TextMeshScore2").GetComponent<tk2dTextMesh>().text);
	}

	public static void Main() {
		Boot(LevelData);
		FPProgressManager progress = FPProgressManager.singleton;
		Console.WriteLine("== Session " + progress.sessionCount + ": Level02 is " + FPSceneManager.GetLevelDataByName("Level02").status);

		Engine.loader = Level;
		Application.LoadLevel("Level01");
		Engine.Run(3f);
		Input.SetTouch(0, new Vector2(512f, 384f));
		Engine.Frame();
		Input.SetTouch(0, null);
		PlayBallsIntoGoal(30f);
		Engine.Run(2f);

		FPLevelData level = FPSceneManager.GetLevelDataByName("Level01");
		Console.WriteLine("== Level01 result: " + (WinShown() ? "win" : "lose"));
		Console.WriteLine("== Score: " + GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>().CurrentScore
			+ ", stars: " + level.StarsAcquired() + ", high score: " + level.highScore);
		Console.WriteLine("== " + GameObject.Find("TextGetAllStars").GetComponent<tk2dTextMesh>().text);
		Console.WriteLine("== Level02 is " + FPSceneManager.GetLevelDataByName("Level02").status);
		Console.WriteLine("== Total stars: " + FPProgressManager.GetTotalStarsEarned());
		Console.WriteLine("== My invite code: " + FPInviteData.GetInviteCode());
		Console.WriteLine("== Progress saved in " + Application.persistentDataPath);
		Application.Quit();
	}
}
