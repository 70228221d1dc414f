/*
 * Plays a level's intro. If a tagged tutorial sprite exists, it fades in and the intro waits for a
 * touch release; otherwise the intro starts at once in Start. The intro staggers coroutines that
 * either restart HOTween tweens by id or call FPTileAnimationHelper.Play on tiles and stars. Last,
 * it tells FPLevelManager the intro is done, so touches can start spawning. EasyTouch events are
 * subscribed while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class FPLevelEnterAnimation : MonoBehaviour {

	public List<Transform> spawners = new List<Transform> ();
	public List<Transform> goals = new List<Transform> ();
	public List<Transform> tiles = new List<Transform> ();
	/// <summary>
	/// Refilled in Start from every object tagged star, replacing anything set in the inspector;
	/// each one needs an FPTileAnimationHelper.
	/// </summary>
	public GameObject[] stars;

	float delayTiles = 1.0f;
	float delayStars = 0.3f;
	float delayGoal = 1.0f;
	float delayTouchToStart = 0.6f;


	tk2dSprite tutorialSprite;
	bool isShowingTutorial = false;

	// Use this for initialization
	void Start () {
		stars = GameObject.FindGameObjectsWithTag ("star");

		GameObject tutorialSpriteGO = GameObject.FindGameObjectWithTag("TutorialSprite");
		if(tutorialSpriteGO != null) {
			tutorialSprite = tutorialSpriteGO.GetComponent<tk2dSprite>();
			StartCoroutine(ShowTutorial());
		}
		else {
			LevelEnterAnimate();
		}
	}

	/// <summary>
	/// Waits 0.9 s, then fades the sprite in over 0.7 s. Alpha is zeroed first, so the tween always
	/// starts from transparent. The flag is set as the fade begins, so a release during the fade
	/// already hides the sprite.
	/// </summary>
	IEnumerator ShowTutorial() {
		yield return new WaitForSeconds(0.9f);
		Color c = tutorialSprite.color;
		c.a = 0.0f;
		tutorialSprite.color = c;
		c.a = 1.0f;
		HOTween.To(tutorialSprite, 0.7f, "color", c);
		isShowingTutorial = true;
	}

	void HideTutorial() {
		Color c = tutorialSprite.color;
		c.a = 0.0f;
		HOTween.To(tutorialSprite, 0.7f, "color", c);
		isShowingTutorial = false;
		LevelEnterAnimate();
	}

	IEnumerator ShowGUI(float delay){
		yield return new WaitForSeconds(delay);
		List<IHOTweenComponent> tweens = HOTween.GetTweensById("enterGUI", true);
		
		Debug.Log("ShowGUI: " + tweens.Count);
		for(int i=0; i<tweens.Count; i++) {
			IHOTweenComponent tween = tweens[i];
			tween.Restart();	
			tween.Play();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Timeline with tiles: GUI at 0.8 s, tiles 1.0, stars 1.3, goals and spawners 2.3. Without
	/// tiles: stars 0.3, goals and spawners 1.3. TouchToStart always fires at 2.6 s, independent of
	/// currentDelay.
	/// </summary>
	public void LevelEnterAnimate() {
		StartCoroutine(ShowGUI(0.8f));

		float currentDelay = 0.0f;

		if(hasTiles()) {
			currentDelay += delayTiles;
			StartCoroutine(TilesEnterAnimation(currentDelay));
		}

		// star
		currentDelay += delayStars;
		StartCoroutine(StarsEnterAnimation(currentDelay));

		// goal
		currentDelay += delayGoal;
		StartCoroutine(GoalEnterAnimation(currentDelay));

	
		// spawner
		StartCoroutine(SpawnerEnterAnimation(currentDelay));

		// touch to start
		currentDelay += delayTouchToStart;
		StartCoroutine(TouchToStart(2.6f));
	}

	bool hasTiles() {
		if(tiles.Count == 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Looks up FPLevelManager on the object tagged Scripts, which must exist by then.
	/// </summary>
	IEnumerator TouchToStart(float delay) {
		yield return new WaitForSeconds (delay );
		FPLevelManager levelManager = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>();
		levelManager.EnterAnimationCompleted();
	}

	IEnumerator GoalEnterAnimation(float delay) {
		yield return new WaitForSeconds (delay );
		List<IHOTweenComponent> tweens = HOTween.GetTweensById("GoalEnter", true);
		for(int i=0; i<tweens.Count; i++) {
			IHOTweenComponent tween = tweens[i];
			tween.Restart();	
			tween.Play();
		}
	}

	IEnumerator SpawnerEnterAnimation(float delay) {
		yield return new WaitForSeconds (delay );
		
		List<IHOTweenComponent> tweens = HOTween.GetTweensById("SpawnerEnter", true);
		for(int i=0; i<tweens.Count; i++) {
			
			IHOTweenComponent tween = tweens[i];
			tween.Restart();
			tween.Play();
		}
	}

	IEnumerator TilesEnterAnimation(float delay) {
		yield return new WaitForSeconds (delay );
		for(int i=0; i<tiles.Count; i++) {
			FPTileAnimationHelper animHelper = tiles[i].GetComponent<FPTileAnimationHelper>();
			animHelper.Play();
		}
	}
	
	IEnumerator StarsEnterAnimation(float delay) {
		yield return new WaitForSeconds (delay );
		for(int i=0; i<stars.Length; i++) {
			FPTileAnimationHelper animHelper = stars[i].GetComponent<FPTileAnimationHelper>();
			animHelper.Play();
		}
	}

	void HandleOn_TouchStart (Gesture gesture){
	}

	void HandleOn_TouchDown (Gesture gesture){
	}

	/// <summary>
	/// Only a release acts, and only while the tutorial is shown, so the intro is started from here
	/// once.
	/// </summary>
	void HandleOn_TouchUp (Gesture gesture){
		if(isShowingTutorial) {
			HideTutorial();
		}
	}

	#region Unsubscribe
	
	void OnEnable(){
		EasyTouch.On_TouchStart += HandleOn_TouchStart;
		EasyTouch.On_TouchDown += HandleOn_TouchDown;
		EasyTouch.On_TouchUp += HandleOn_TouchUp;
	}
	
	/// <summary>
	/// Called from both OnDisable and OnDestroy; removing a handler that is not subscribed leaves
	/// the event unchanged, so the second call does nothing.
	/// </summary>
	void OnDisable(){
		UnsubscribeEvent ();
	}
	
	void OnDestroy(){
		UnsubscribeEvent ();
	}
	
	void UnsubscribeEvent (){
		EasyTouch.On_TouchStart -= HandleOn_TouchStart;
		EasyTouch.On_TouchDown -= HandleOn_TouchDown;
		EasyTouch.On_TouchUp -= HandleOn_TouchUp;
	}
	
	#endregion
}
