/*
 * Loads the tutorial start level when ShowTutorial is invoked.
 */
using UnityEngine;

public class FPCardsDisplayShowTutorial : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void ShowTutorial(){

		FPSceneManager.TransitionToLevel("LevelTutorialStart");
	}
}
