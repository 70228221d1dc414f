using UnityEngine;

public class FPAppManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// vSync is off so the 50 fps target takes effect.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 50;
		FPInviteData.Setup();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnApplicationQuit()
	{
		Profile.PrintResults();
	}
}
