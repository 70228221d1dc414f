/*
 * Plays the levels built by Host.Level, with balls driven either by Host.PlayBallsIntoGoal or by
 * contact messages sent straight to a ball. The tests check the in-game texts and mask, goal and
 * star scoring, hazards, bounce pads and the screen edge. They also check the results screen,
 * pause, and the scene loads with the interstitial ad count. Start boots, loads, runs 2.7 s and
 * taps once, so play has begun when a test body starts.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>Playing Level01 as the example's scene holds it: spawning, scoring, results and the menu.</summary>
public class PlayTests : GameTest {
	/// <summary>
	/// Looked up by tag on each use, so after a reload it returns the new scene's manager, which
	/// the NotSame check relies on.
	/// </summary>
	static FPLevelManager LevelManager { get { return GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>(); } }
	static FPMenu Menu { get { return GameObject.FindGameObjectWithTag("Menu").GetComponent<FPMenu>(); } }
	static GameObject[] Balls { get { return GameObject.FindGameObjectsWithTag("Ball"); } }

	/// <summary>The level with its menu's title text and buttons, as the scene holds them.</summary>
	static void LevelWithMenu(string levelName) {
		Host.Level(levelName);
		FPMenu menu = Menu;
		menu.textLevels.Add(Make<tk2dTextMesh>("TextLevel"));
		menu.pauseButtons.Add(Make<BoxCollider>("BtnResume"));
		menu.WinButtons.Add(Make<BoxCollider>("BtnNext"));
		menu.LoseButtons.Add(Make<BoxCollider>("BtnRetry"));
		// Every box collider, the new buttons included, starts disabled, so an enabled button
		// shows that the menu turned it on.
		foreach (BoxCollider button in Object.FindObjectsOfType<BoxCollider>()) button.enabled = false;
	}

	static void Start(string levelName, System.Action<string> loader) {
		Boot();
		Load(levelName, loader);
		// In the first test, a tap after only 2 s starts no spawning.
		Engine.Run(2.7f);
		Tap();
	}

	/// <summary>
	/// Sends a trigger message with a bare collider, or a collision message whose single contact is
	/// at (1, 1) with the given relative velocity. The other collider gets the tag as both of
	/// Make's arguments.
	/// </summary>
	static void Send(GameObject ball, string message, string tag, Vector2 velocity = new Vector2()) {
		Collider2D other = Make<CircleCollider2D>(tag, tag);
		ball.SendMessage(message, message.StartsWith("OnTrigger") ? (object)other
			: new Collision2D { collider = other, relativeVelocity = velocity, contacts = new[] { new ContactPoint2D { point = new Vector2(1f, 1f) } } });
	}

	[Fact]
	public void ATouchAfterTheIntroSpawnsBallsThatFillTheGoalForAWin() {
		Boot();
		Load("Level01", Host.Level);
		Engine.Run(2f);
		Tap();
		Engine.Run(1f);
		// The tap at 2 s is ignored, so no balls exist yet.
		Assert.Empty(Balls);

		Tap();
		Engine.Run(1f);
		int spawned = Balls.Length;
		Assert.InRange(spawned, 4, 6);
		// The mask drops 1/12 per spawned ball: with 6 balls it is expected at y = -0.5.
		Assert.Equal(-spawned / 12f, Find<FPMaskProgress>("Mask").transform.localPosition.y, 4);

		Host.PlayBallsIntoGoal(30f);
		Assert.Equal(12, LevelManager.CurrentScore);
		Assert.Equal("12", Find<tk2dTextMesh>("TextScoreInGame").text);
		// Once the goal has filled, the left-count text is expected to be blank.
		Assert.Equal(string.Empty, Find<tk2dTextMesh>("TextLeft").text);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_Completed, FPSceneManager.GetLevelDataByName("Level01").status);
	}

	[Fact]
	public void BallsScoreOnceStarsCountOnceAndHazardsBouncePadsAndTheScreenEdgeActOnBalls() {
		Start("Level01", name => {
			Host.Level(name);
			// A copy of the spawner is added, and every spawner is expected to have spawn
			// locations.
			Object.Instantiate(GameObject.FindGameObjectWithTag("Spawner"));
			FPStarCollect star = Make<FPStarCollect>("Star");
			star.gameObject.AddComponent<tk2dSprite>();
			star.gameObject.AddComponent<CircleCollider2D>();
			star.collectStarParticlePrefab = Engine.Prefab(new GameObject("StarParticles"));
		});
		Engine.Run(0.5f);
		Assert.All(GameObject.FindGameObjectsWithTag("Spawner"), s => Assert.NotEmpty(s.GetComponent<FPSpawnBalls>().transformSpawnLocation.Cast<Transform>()));
		FPSpawnBalls[] spawners = Object.FindObjectsOfType<FPSpawnBalls>();
		// Spawning is stopped, so the ball array stays fixed while single balls are moved below.
		foreach (FPSpawnBalls spawner in spawners) spawner.shouldSpawn = false;
		GameObject[] balls = Balls;

		GameObject scored = balls[0];
		Collider2D goal = GameObject.FindGameObjectWithTag("Goal").GetComponent<Collider2D>();
		scored.transform.position = goal.transform.position;
		// The exit is sent twice but scores only once: the score is 1, the left text reads 9, and
		// the ball moves to the BallInsideGoal layer.
		for (int i = 0; i < 2; i++) scored.GetComponentsInChildren<FPBallGoalOneSideCollider>()[0].SendMessage("OnTriggerExit2D", goal);
		Assert.Equal(1, LevelManager.CurrentScore);
		Assert.Equal("9", Find<tk2dTextMesh>("TextLeft").text);
		Assert.Equal(LayerMask.NameToLayer("BallInsideGoal"), scored.layer);

		Collider2D ballCollider = scored.AddComponent<CircleCollider2D>();
		Collider2D starCollider = Find<Collider2D>("Star");
		// The star is expected to disable its collider, hide its sprite and add 10, taking the
		// score from 1 to 11.
		starCollider.SendMessage("OnTriggerEnter2D", ballCollider);
		Assert.False(starCollider.enabled);
		Assert.Equal(0f, starCollider.GetComponent<tk2dSprite>().color.a);
		Assert.Equal(11, LevelManager.CurrentScore);

		GameObject hit = balls[1];
		// A hazard hit at relative speed 3 is expected to deactivate the ball and place an
		// explosion at the contact point (1, 1), with z set to -1.
		Send(hit, "OnCollisionEnter2D", "platformHazard", new Vector2(3f, 0f));
		Assert.False(hit.activeSelf);
		Transform explosion = GameObject.Find("Explosion(Clone)").transform;
		Assert.Equal(new Vector3(1f, 1f, -1f), explosion.position);

		GameObject bounced = balls[2];
		bounced.GetComponent<Rigidbody2D>().velocity = new Vector2(1f, 2f);
		// On leaving the bounce pad, the ball's y velocity goes from 2 to 5.
		Send(bounced, "OnCollisionExit2D", "platformMultiply");
		Assert.Equal(5f, bounced.GetComponent<Rigidbody2D>().velocity.y);

		GameObject lost = balls[3];
		// A ball at x = 6 that leaves the screen bounds is expected to be inactive 0.7 s later.
		lost.transform.position = new Vector3(6f, 0f, 0f);
		Send(lost, "OnTriggerExit2D", "ScreenBounds");
		Engine.Run(0.7f);
		Assert.False(lost.activeSelf);

		foreach (FPSpawnBalls spawner in spawners) spawner.shouldSpawn = true;
		Engine.Run(0.5f);
		// FindGameObjectsWithTag returns only active objects, so finding both balls again means
		// spawning brought back the deactivated balls.
		Assert.Contains(hit, Balls);
		Assert.Contains(lost, Balls);
	}

	[Fact]
	public void AWinShowsScoresStarsAndWhatIsMissingSavesProgressAndEnablesTheWinButtons() {
		Start("Level01", LevelWithMenu);
		Host.PlayBallsIntoGoal(30f);
		Engine.Run(2f);

		Assert.Equal("12", Find<tk2dTextMesh>("TextMeshScore2").text);
		Assert.Equal("12", Find<tk2dTextMesh>("TextMeshHighScore2").text);
		// A score of 12 is reported as 3 points short of all stars.
		Assert.Equal("You need 3 more points to get all stars", Find<tk2dTextMesh>("TextGetAllStars").text);
		// Only two star sounds are logged; the last number on each line, rounded, is 1.3 and then
		// 1.6.
		Assert.Equal(new[] { 1.3, 1.6 }, Said.Split('\n').Where(l => l.StartsWith("Sound: winStar")).Select(l => System.Math.Round(double.Parse(l.Substring(l.LastIndexOf(' ') + 1)), 2)));
		Assert.True(Find<BoxCollider>("BtnNext").enabled);
		Assert.False(Find<BoxCollider>("BtnRetry").enabled);

		Restart();
		Boot();
		// The high score is read back after a restart, so the win saved it.
		Assert.Equal(12, FPSceneManager.GetLevelDataByName("Level01").highScore);
	}

	[Fact]
	public void TooFewBallsInTheGoalLoseAndEnableTheLoseButtons() {
		Start("Level01", name => {
			LevelWithMenu(name);
			// Requiring 13 balls makes this play end as a loss, and the level status stays
			// NotPlayed.
			GameObject.FindGameObjectWithTag("Goal").GetComponent<FPGoalLimitBallInside>().minBallComplete = 13;
		});
		Host.PlayBallsIntoGoal(10f);
		Engine.Run(3f);

		Assert.True(Find<BoxCollider>("BtnRetry").enabled);
		Assert.False(Find<BoxCollider>("BtnNext").enabled);
		Assert.Equal(FPLevelData.FPStageStatus.Unlocked_NotPlayed, FPSceneManager.GetLevelDataByName("Level01").status);
	}

	[Theory]
	[InlineData("Level05", "2-2")]
	[InlineData("Level14", "S-2")]
	public void TheMenuTitlesTheLevelByPackAndNumber(string level, string title) {
		Boot();
		Load(level, LevelWithMenu);
		Assert.Equal(title, Find<tk2dTextMesh>("TextLevel").text);
	}

	[Fact]
	public void PauseFreezesTimeUntilTheResumeAnimationEndsAndIsRefusedOnceTheLevelEnded() {
		Start("Level01", LevelWithMenu);
		Menu.PauseLevel();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Find<BoxCollider>("BtnResume").enabled);
		Assert.False(Find<BoxCollider>("BtnPause").enabled);
		Assert.Contains("Ads: banner shown", Said);

		Menu.ResumeLevel();
		Engine.Run(1f);
		// Asking to resume keeps time frozen, and only the animation's completion handler restores
		// it.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Find<BoxCollider>("BtnResume").enabled);
		Menu.ResumeGameAnimationCompleted();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Find<BoxCollider>("BtnPause").enabled);

		Host.PlayBallsIntoGoal(30f);
		// Once the level has ended, a pause request is expected to leave time running.
		Menu.PauseLevel();
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RestartNextAndExitLoadTheirScenesAndEverySeventhShowsAnAd() {
		Start("Level02", LevelWithMenu);
		// Six restarts show no interstitial; the next-level move after them, the seventh action,
		// shows one.
		for (int i = 0; i < 6; i++) {
			FPLevelManager before = LevelManager;
			Menu.RestartLevel();
			Engine.Frame();
			Assert.Equal("Level02", Application.loadedLevelName);
			Assert.NotSame(before, LevelManager);
		}
		Assert.DoesNotContain("Ads: interstitial shown", Said);
		Menu.GoNextLevel();
		Engine.Run(1f);
		Assert.Equal("Level03", Application.loadedLevelName);
		Assert.Contains("Ads: interstitial shown", Said);

		// Next from Level03 goes to pack select with Pack1 as its parameter.
		Menu.GoNextLevel();
		Engine.Run(1f);
		Assert.Equal("Main_Packs_Select", Application.loadedLevelName);
		Assert.Equal("Pack1", FPSceneManager.GetParamForLevel("Main_Packs_Select"));

		Load("Level01", LevelWithMenu);
		// Five restarts and an exit, then one more restart after reloading, come to seven actions
		// again. Exactly one interstitial line is expected in the log at that point.
		for (int i = 0; i < 5; i++) {
			Menu.RestartLevel();
			Engine.Frame();
		}
		Menu.ExitLevel();
		Engine.Run(1f);
		Assert.Equal("Main", Application.loadedLevelName);
		Load("Level01", LevelWithMenu);
		Menu.RestartLevel();
		Engine.Run(1f);
		Assert.Single(Said.Split('\n'), l => l.StartsWith("Ads: interstitial shown"));
	}
}
