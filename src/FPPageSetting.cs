using UnityEngine;

public class FPPageSetting : MonoBehaviour {

	void Start () {
		// Shows the top ad banner once, when this page starts.
		SingletonMonoBehaviour<FPProgressManager>.singleton.ShowAdBannerTop();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void BackBtnPressed()
	{
		FPSceneManager.TransitionToLevel("Main");
	}
}
