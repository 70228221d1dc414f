/*
 * Runs one level's play session. Start gathers spawners and UI by tag. Update lets the first touch
 * start every spawner once FPLevelEnterAnimation has reported the intro finished, and after all
 * spawners are done a polling coroutine decides when play is over. GameOver then shows the win
 * screen only if every goal is full, and saves the score on a win. Goal and star hits reported by
 * other components add to the score and play sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json;
using Parse;


public class FPLevelManager : MonoBehaviour {
	public int _currentScore = 0;
	public tk2dTextMesh textScore;
	public List<FPSpawnBalls> fpSpawnBallScript = new List<FPSpawnBalls> ();
	FPGameOver gameOverWinScript;
	FPGameOverLose gameOverLoseScript;

	int ballEnterGoalScore = 1;
	int starScore = 10;
	bool isEnterAnimationCompleted = false;
	public bool isBallSpawned = false;
	bool isFingerOnScreen = false;

	public List<Transform> ballsInGoal = new List<Transform>();
	FPMenu menu;

	bool isCheckingGameEnded = false;
	float screenTouchlessDuration = 0.0f;
	public bool isGameEnded = false;
	float gameOverDelay = 1.0f;
	float gameOverTouchDelay = 2.0f;

	AudioClip sfxStar = null;
	AudioClip sfxGoal = null;
	AudioClip sfxWin = null;

	float pitch = 1.0f;

	GameObject[] balls = null;

	public int CurrentScore {
		get {
			return _currentScore;
		}
		// Setting the score also rewrites the label when one was found.
		set {
			_currentScore = value;
			if(textScore != null) {
				textScore.text = _currentScore + string.Empty;
			}
		}
	}

	// Use this for initialization
	void Start () {
		SingletonMonoBehaviour<FPProgressManager>.singleton.HideAdBanner();
		Application.targetFrameRate = 50;
		gameOverWinScript = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPGameOver>();
		gameOverLoseScript = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPGameOverLose>();

		textScore = GameObject.FindGameObjectWithTag("TextScoreInGame").GetComponent<tk2dTextMesh>();
		menu = GameObject.FindGameObjectWithTag("Menu").GetComponent<FPMenu>();
		CurrentScore = 0;

		GameObject[] spawners = GameObject.FindGameObjectsWithTag("Spawner");
		// Appends to any spawners already assigned in the inspector.
		for(int i=0; i<spawners.Length; i++) {
			FPSpawnBalls spawnScript = spawners[i].GetComponent<FPSpawnBalls>();
			fpSpawnBallScript.Add(spawnScript);
		}

		Analytics.gua.sendEventHit("Level","Start");
	}

	// Update is called once per frame
	void Update () {
		CheckTouchToStart ();

		// isCheckingGameEnded keeps this from starting more than one polling coroutine.
		if(IsSpawnEnded () && !isGameEnded && !isCheckingGameEnded) {
			isCheckingGameEnded = true;
			StartCoroutine(CheckIfGameEndedByActiveBalls());
		}
		
		CheckIfTouching ();
	}

	/// <summary>
	/// Tracks how long the screen has gone untouched; the end check in
	/// CheckIfGameEndedByActiveBalls reads this.
	/// </summary>
	void CheckIfTouching() {
		if (Input.touchCount > 0 || Input.GetMouseButton (0)) {
			isFingerOnScreen = true;
			screenTouchlessDuration = 0.0f;
		} else {
			isFingerOnScreen = false;
			screenTouchlessDuration += Time.deltaTime;
		}
	}

	void CheckTouchToStart() {
		if (Input.touchCount > 0 ||
				Input.GetMouseButtonDown (0)) {
			// isBallSpawned latches, so spawning starts only once, and only after
			// EnterAnimationCompleted.
			if (!isBallSpawned && isEnterAnimationCompleted) {
				isBallSpawned = true;

				for(int i=0; i<fpSpawnBallScript.Count; i++) {
					fpSpawnBallScript[i].shouldSpawn = true;
				}
			}
		}
	}

	/// <summary>
	/// True only when every spawner reports it has ended; also true when there are no spawners.
	/// </summary>
	bool IsSpawnEnded() {
		bool isEnded = true;
		for(int i=0; i<fpSpawnBallScript.Count; i++) {
			if(!fpSpawnBallScript[i].IsSpawnEnded()) {
				isEnded = false;
			}
		}
		return isEnded;
	}

	void CheckIfGameEnded() {
		if (IsSpawnEnded () && !isGameEnded) {
			GameObject[] balls = GameObject.FindGameObjectsWithTag ("Ball");
			bool isEnded = true;
			for (int i = 0; i < balls.Length; i++) {
				GameObject ball = balls [i];
				FPBallCheckIdle ballScript = ball.GetComponent<FPBallCheckIdle> ();
				if (!ballScript.IsInGoalOrNotMoving ()) {
					isEnded = false;
				}
				if (!isEnded) {
					break;
				}
			}
			
			if (isEnded) {
				isGameEnded = true;	
				StartCoroutine(GameOver());
			} 
		}
	}

	/// <summary>
	/// Polls every 0.3 s. When no balls are active, play ends after a 1.5 s pause. Play also ends
	/// when spawning is over, the screen has been untouched for over 15 s and fewer than 5 balls
	/// are active, e.g. 3 balls after 16 s idle.
	/// </summary>
	IEnumerator CheckIfGameEndedByActiveBalls() {
		while(!isGameEnded) {
			int activeBalls = ActiveBallsCount();
			if(activeBalls == 0) {
				isGameEnded = true;
				yield return new WaitForSeconds(1.5f);
				break;
			} else if(activeBalls < 1 && screenTouchlessDuration > 2.0f) {
				isGameEnded = true;
				break;
			} else if(IsSpawnEnded () && screenTouchlessDuration > 15.0f && activeBalls < 5) {
				isGameEnded = true;
				break;
			}
			yield return new WaitForSeconds(0.3f);
		}
		StartCoroutine(GameOver());
	}

	/// <summary>
	/// The Ball array is found on the first call and reused, so later counts see only those
	/// objects. A ball counts when it is active and on layer 25.
	/// </summary>
	int ActiveBallsCount() {
		int activeBalls = 0;
		if (balls == null) {
			 balls = GameObject.FindGameObjectsWithTag ("Ball");
		}
		
		for (int i = 0; i < balls.Length; i++) {
			GameObject ball = balls [i];
			if (ball.activeSelf && ball.layer == 25) {
				activeBalls++;
			}
		}
		return activeBalls;
	}

	IEnumerator GameOver() {
		Debug.Log ("IsGameOver");
		// Waits 1 s, or 3 s if a finger is down when the first wait ends, before judging the
		// goals.
		yield return new WaitForSeconds (gameOverDelay);
		if (isFingerOnScreen) {
			yield return new WaitForSeconds (gameOverTouchDelay);
		}
		GameObject[] goals = GameObject.FindGameObjectsWithTag ("Goal");
		bool isAllGoalsFilled = true;

		// Any goal below full fill means a loss; with no goals at all, the level is a win.
		for (int i = 0; i < goals.Length; i++) {
			FPGoalLimitBallInside goalScript = goals [i].GetComponent<FPGoalLimitBallInside>();
			if(goalScript.GetPercentFill() < 1.0f) {
				isAllGoalsFilled = false;
			}
		}

		if(!isAllGoalsFilled) {
			ShowGameOverLose();
		}
		else {
			ShowGameOverWin();
		}
	}
	
	void ShowGameOverLose() {
		menu.EnableLoseButtons ();
		gameOverLoseScript.ShowGameOverLose ();
		Analytics.gua.sendEventHit("Level","Lose");
	}

	void ShowGameOverWin() {
		PlaySFXWin ();
		Everyplay.SharedInstance.SetMetadata("score", CurrentScore);
		menu.EnableWinButtons ();
		FPProgressManager.SetLevelCompletedWithScore (Application.loadedLevelName, CurrentScore);
		gameOverWinScript.ShowGameOver ();
		Analytics.gua.sendEventHit("Level","Win");
	}

	/// <summary>
	/// Each ball scores only once, however often it re-enters.
	/// </summary>
	public void BallDidEnterGoal(Transform ball) {
		if (ballsInGoal.Contains (ball)) {
			return;
		}
		ballsInGoal.Add (ball);

		CurrentScore += ballEnterGoalScore;
		PlaySFXBallEnterGoal ();
	}
	public void BallDidHitStar() {
		CurrentScore += starScore;
		PlaySFXBallHitStar ();
	}

	void PlaySFXBallHitStar() {
		if (sfxStar == null) {
		sfxStar = SoundManager.LoadFromGroup("starGet");
		}
		SoundManager.PlaySFX(sfxStar);
	}

	void PlaySFXWin() {
		if (sfxWin == null) {
			sfxWin = SoundManager.LoadFromGroup("levelWin");
		}
		SoundManager.PlaySFX(sfxWin);
	}

	void PlaySFXBallEnterGoal() {
		if (sfxGoal == null) {
			sfxGoal = SoundManager.LoadFromGroup("ballEnterGoal");
		}
		if (pitch > 4.0f) {
			pitch = 4.0f;
		}
		SoundManager.PlaySFX(sfxGoal, 1f, pitch);
	}

	/// <summary>
	/// Called by FPLevelEnterAnimation when its intro ends; until then, touches do not start
	/// spawning.
	/// </summary>
	public void EnterAnimationCompleted() {
		isEnterAnimationCompleted = true;
	}
}
