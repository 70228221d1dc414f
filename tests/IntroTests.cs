using UnityEngine;
using Xunit;

/// <summary>The level intro, its animation helpers and the tutorial.</summary>
public class IntroTests : GameTest {
	/// <summary>
	/// Looked up by the Scripts tag on each read, so it finds the manager of whichever level is
	/// loaded at that moment.
	/// </summary>
	static FPLevelManager LevelManager { get { return GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>(); } }

	/// <summary>
	/// Builds a tile with a sprite to colour, named after its type so the tests can find it. Its
	/// resting scale of 2 lets the scale check tell a restored scale from the default of 1.
	/// </summary>
	static FPTileAnimationHelper Tile(FPTileAnimationHelper.FPTileAnimationType type, string tag = "Untagged") {
		FPTileAnimationHelper tile = Make<FPTileAnimationHelper>(type.ToString(), tag);
		tile.gameObject.AddComponent<tk2dSprite>();
		tile.animationType = type;
		tile.transform.localScale = new Vector3(2f, 2f, 1f);
		tile.moveVector = new Vector3(1f, 0f, 0f);
		tile.sizeVector = new Vector3(0f, 0f, 1f);
		return tile;
	}

	[Fact]
	public void TheTutorialSpriteHoldsTheIntroUntilATouchUpThenTouchToStartComesAt2point6Seconds() {
		Boot();
		Load("Level01", name => {
			Host.Level(name);
			Make<tk2dSprite>("Tutorial", "TutorialSprite");
		});
		Engine.Run(2f);
		Assert.Equal(1f, Find<tk2dSprite>("Tutorial").color.a, 3);
		// A finger held down for 3 s neither hides the sprite nor spawns the ball; only the touch
		// up counts.
		Input.SetTouch(0, new Vector2(512f, 384f));
		Engine.Run(3f);
		Assert.False(LevelManager.isBallSpawned);

		Input.SetTouch(0, null);
		Engine.Run(1f);
		Assert.Equal(0f, Find<tk2dSprite>("Tutorial").color.a, 3);
		// The first tap comes 2.5 s after the touch up, plus the frames Tap itself runs, and must
		// not start the level; a tap 0.1 s later must.
		Engine.Run(1.5f);
		Tap();
		Assert.False(LevelManager.isBallSpawned);
		Engine.Run(0.1f);
		Tap();
		Assert.True(LevelManager.isBallSpawned);
	}

	[Fact]
	public void TilesAndStarsAreSetUpHiddenAndPlayedBack() {
		Boot();
		Load("Level01", name => {
			Host.Level(name);
			FPLevelEnterAnimation intro = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelEnterAnimation>();
			intro.tiles.Add(Tile(FPTileAnimationHelper.FPTileAnimationType.move).transform);
			intro.tiles.Add(Tile(FPTileAnimationHelper.FPTileAnimationType.scale).transform);
			intro.tiles.Add(Tile(FPTileAnimationHelper.FPTileAnimationType.opacity).transform);
			Tile(FPTileAnimationHelper.FPTileAnimationType.opacity, "star").name = "Star";
		});
		Engine.Run(0.5f);
		Assert.Equal(10.24f, GameObject.Find("move").transform.position.x, 3);
		Assert.Equal(0f, GameObject.Find("scale").transform.localScale.x);
		Assert.Equal(0f, Find<tk2dSprite>("opacity").color.a);
		Assert.Equal(0f, Find<tk2dSprite>("Star").color.a);

		// By 2 s every tile is back as set up, and so is the star, which is only tagged and is not
		// in the tile list.
		Engine.Run(1.5f);
		Assert.Equal(0f, GameObject.Find("move").transform.position.x, 3);
		Assert.Equal(new Vector3(2f, 2f, 1f), GameObject.Find("scale").transform.localScale);
		Assert.Equal(1f, Find<tk2dSprite>("opacity").color.a, 3);
		Assert.Equal(1f, Find<tk2dSprite>("Star").color.a, 3);
	}

	[Fact]
	public void TheHelpersCopyTheirAnimatedValuesAndTheArrowPointsAlongTheSpawnDirection() {
		FPGoalAnimationHelper goal = Make<FPGoalAnimationHelper>("Goal");
		goal.goalSprite = goal.gameObject.AddComponent<tk2dSprite>();
		FPGoalAnimationHelper goalText = Make<FPGoalAnimationHelper>("GoalText");
		goalText.textMesh = goalText.gameObject.AddComponent<tk2dTextMesh>();
		FPSpawnerAnimationHelper spawner = Make<FPSpawnerAnimationHelper>("Spawner");
		spawner.spriteArrow = Make<tk2dSprite>("Arrow");
		spawner.spriteArrowFill = Make<tk2dSprite>("ArrowFill");
		spawner.spriteCircle = Make<tk2dSprite>("Circle");
		spawner.spriteCircleFill = Make<tk2dSprite>("CircleFill");
		FPSpawnerView view = Make<FPSpawnerView>("View");
		view.arrowPivot = Make<Transform>("Pivot");
		view.spawnLocation = Make<Transform>("Location");
		view.spawnLocationDirection = Make<Transform>("Direction");
		view.spawnLocationDirection.localPosition = new Vector3(1f, 1f, 0f);
		FPAnimateSpawner animate = Make<FPAnimateSpawner>("Animate");
		animate.arrow = spawner.spriteArrow.transform;
		animate.arrowFill = spawner.spriteArrowFill.transform;
		tk2dSprite circle = Make<tk2dSprite>("AnimateCircle");
		animate.circle = circle.transform;
		animate.circleFill = Make<tk2dSprite>("AnimateCircleFill").transform;
		circle.color = new Color(1f, 1f, 1f, 0f);
		spawner.spriteArrow.color = new Color(0.2f, 0.4f, 0.6f, 1f);

		goal.scale = goalText.scale = 0.5f;
		goal.opacity = goalText.opacity = 0.25f;
		spawner.opacityCircle = 0.3f;
		spawner.opactiyArrow = 0.6f;
		spawner.arrowOffsetX = 1.5f;
		Engine.Frame();

		Assert.Equal(new Vector3(0.5f, 0.5f, 1f), goal.transform.localScale);
		Assert.Equal(0.25f, goal.goalSprite.color.a);
		Assert.Equal(0.25f, goalText.textMesh.color.a);
		Assert.Equal(0.6f, spawner.spriteArrowFill.color.a);
		Assert.Equal(0.3f, spawner.spriteCircleFill.color.a);
		Assert.Equal(1.5f, spawner.spriteArrowFill.transform.localPosition.x);
		// The direction child sits at (1, 1) from the spawn location, so the pivot turns to
		// atan2(1, 1) = 45 degrees.
		Assert.Equal(45f, view.arrowPivot.localEulerAngles.z, 3);
		Assert.Equal(0.4f, animate.originalColor.g);

		// With a 0.2 s delay the circle is still transparent at 0.1 s. By 0.9 s it has taken the
		// arrow's blue of 0.6 and full opacity.
		animate.PlayEnterAnimation(0.2f);
		Engine.Run(0.1f);
		Assert.Equal(0f, circle.color.a);
		Engine.Run(0.8f);
		Assert.Equal(0.6f, circle.color.b, 3);
		Assert.Equal(1f, circle.color.a, 3);
		Assert.Equal(1f, animate.circleFill.GetComponent<tk2dSprite>().color.a, 3);
	}

	[Fact]
	public void TheTutorialStartGoesOnOnceAndTheRunnerGuidesSpawnsSavesAndEnablesItsButtons() {
		Boot();
		Load("LevelTutorialStart", name => {
			if (name == "LevelTutorialStart") Make<FPTutorialStart>("TutorialStart");
		});
		// The finger stays down for the whole second, yet the transition must be logged only once.
		Input.SetTouch(0, new Vector2(512f, 384f));
		Engine.Run(1f);
		Assert.Equal("LevelTutorial", Application.loadedLevelName);
		Assert.Single(Said.Split('\n'), l => l.StartsWith("StartLevelTransition1"));
		Input.SetTouch(0, null);

		FPTutorialRunner runner = null;
		Load("LevelTutorial", name => {
			runner = Make<FPTutorialRunner>("Runner");
			runner.fpSpawnBallScript = Host.Spawner();
			runner.finger = Make<Transform>("Finger");
			runner.fingerAdjustSizeScript = runner.finger.gameObject.AddComponent<FPFingerAdjustSize>();
			runner.btn1 = Make<BoxCollider>("Restart");
			runner.btn2 = Make<BoxCollider>("Exit");
			runner.btn1.enabled = runner.btn2.enabled = false;
		});
		// At 4.1 s spawning is on and the finger is on its guide path: 1.5 × cos(-0.785) × 0.45 +
		// 1.5 ≈ 1.977.
		Engine.Run(4.1f);
		Assert.True(runner.fpSpawnBallScript.shouldSpawn);
		Assert.Equal(1.5f * Mathf.Cos(-0.785f) * 0.45f + 1.5f, runner.finger.position.x, 3);
		// Spawning stops by 16.1 s, but the tutorial is saved as done, and both buttons are
		// enabled, only by 18.1 s.
		Engine.Run(12f);
		Assert.False(runner.fpSpawnBallScript.shouldSpawn);
		Assert.False(FPProgressManager.IsTutorialDone());
		Engine.Run(2f);
		Assert.True(FPProgressManager.IsTutorialDone());
		Assert.True(runner.btn1.enabled && runner.btn2.enabled);

		runner.RestartTutorial();
		Engine.Run(1f);
		Assert.Equal("LevelTutorialStart", Application.loadedLevelName);
		// A fresh runner in the reloaded start scene tests exit on its own, apart from the runner
		// that restarted.
		FPTutorialRunner exit = Make<FPTutorialRunner>("Runner");
		exit.ExitTutorial();
		Engine.Run(1f);
		Assert.Equal("Main", Application.loadedLevelName);
	}
}
