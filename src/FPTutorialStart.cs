using UnityEngine;

public class FPTutorialStart : MonoBehaviour {
	bool isTransitioning = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(  Input.touchCount > 0 ||Input.GetMouseButtonDown(0)) {
			// A held touch is seen every frame, so this guard allows only one transition.
			if(!isTransitioning)
			{
				isTransitioning = true;
				FPSceneManager.TransitionToLevel("LevelTutorial");
			}
		}
	}
}
