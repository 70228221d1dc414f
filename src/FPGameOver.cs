/*
 * Runs the win screen for the current level. Start finds the text meshes by object name, the level
 * data by loaded scene name, FPEverplayManager on the object tagged Menu and FPLevelManager on the
 * object tagged Scripts. ShowGameOver must come after that. It writes both scores, then starts
 * timed coroutines that play named tween groups, stop the recording, show the replay view and
 * reveal the stars earned.
 */
using UnityEngine;
using System.Collections;

public class FPGameOver : MonoBehaviour {
	private FPLevelData levelData;
	private FPLevelManager levelManager;
	private tk2dTextMesh textHighScore, textScore, textGetAllStarsEnter;
	private FPEverplayManager everplayManager;
	private AudioClip sfxStarWin;
	private float pitch = 1f;

	/// <summary>
	/// The clip is loaded on the first call only. Pitch rises by 0.3 on each call and this class
	/// never resets it, so successive stars play at 1.3, 1.6 and 1.9.
	/// </summary>
	void PlaySFXStar(){
		if (sfxStarWin == null) {
			sfxStarWin = SoundManager.LoadFromGroup("winStar");
		}

		pitch += 0.3f;
		SoundManager.PlaySFX(sfxStarWin, 1f, pitch);
	}

	// Use this for initialization
	void Start () {
		textHighScore = GameObject.Find("TextMeshHighScore2").GetComponent<tk2dTextMesh>();
		textScore = GameObject.Find("TextMeshScore2").GetComponent<tk2dTextMesh>();
		textGetAllStarsEnter = GameObject.Find("TextGetAllStars").GetComponent<tk2dTextMesh>();

		levelData = FPSceneManager.GetLevelDataByName (Application.loadedLevelName);
		everplayManager = GameObject.FindGameObjectWithTag("Menu").GetComponent<FPEverplayManager>();
		GameObject scripts = GameObject.FindGameObjectWithTag("Scripts");
		levelManager = scripts.GetComponent<FPLevelManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowGameOver()
	{
		textHighScore.text = "" + levelData.highScore;
		textScore.text = "" + levelManager.CurrentScore;
		// These coroutines all start at once, and their delays set the order: panel at 0, stars
		// from 0.3, score texts at 0.4, recording stop at 0.7, replay view at 0.8, and button
		// background and buttons at 1 and 1.3 seconds.
		StartCoroutine(FPCommonUtil.RunTweensWithName("EnterGameOver", 0));
		StartCoroutine(StopRecording(0.7f));
		StartCoroutine(ShowReplayView(0.8f));
		StartCoroutine(AnimateStars(0.3f));
		StartCoroutine(FPCommonUtil.RunTweensWithName("TextScoreEnter", 0.4f));
		StartCoroutine(FPCommonUtil.RunTweensWithName("TextHighScoreEnter", 0.4f));
		StartCoroutine(FPCommonUtil.RunTweensWithName("GameOverButtonBGEnter", 1f));
		StartCoroutine(FPCommonUtil.RunTweensWithName("GameOverButtonEnter", 1.3f));
	}

	IEnumerator StopRecording(float delay)
	{
		yield return new WaitForSeconds(delay);
		everplayManager.StopRecording();
	}

	IEnumerator ShowReplayView(float delay)
	{
		yield return new WaitForSeconds(delay);
		everplayManager.ShowShareReplay();
	}

	IEnumerator AnimateStars(float delay)
	{
		var score = levelManager.CurrentScore;
		bool animateStar1 = false;
		bool animateStar2 = false;
		bool animateStar3 = false;

		// Each threshold is tested on its own with >=, so a score exactly equal to a star score
		// earns that star.
		if(score >= levelData.star1Score)
		{
			animateStar1 = true;
		}

		if(score >= levelData.star2Score)
		{
			animateStar2 = true;
		}

		if(score >= levelData.star3Score)
		{
			animateStar3 = true;
		}
		
		// First, run animation for the star background
		yield return new WaitForSeconds(delay);
		StartCoroutine(FPCommonUtil.RunTweensWithName("StarBGEnter", 0));

		if(animateStar1)
		{
			PlaySFXStar();

			StartCoroutine(FPCommonUtil.RunTweensWithName("StarEnter1", 0));
		}
		
		if(animateStar2)
		{
			// Each further star waits 0.4 s after the one before it, so with delay 0.3 the three
			// stars enter at 0.3, 0.7 and 1.1 seconds.
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(FPCommonUtil.RunTweensWithName("StarEnter2", 0));
			PlaySFXStar();
		}
		
		if(animateStar3)
		{
			yield return new WaitForSeconds(0.4f);
			PlaySFXStar();
			StartCoroutine(FPCommonUtil.RunTweensWithName("StarEnter3", 0));
		}
		else
		{
			// if not all star, then show how many more points is needed
			int scoreNeeded = levelData.star3Score - score;
			// For example, star3Score 500 and score 420 give "You need 80 more points to get all
			// stars".
			string text = "You need " + scoreNeeded + " more points to get all stars";
			textGetAllStarsEnter.text = text;
			StartCoroutine(FPCommonUtil.RunTweensWithName("textGetAllStarsEnter", 0.2f));
		}
	}
}
