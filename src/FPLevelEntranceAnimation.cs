using UnityEngine;

public class FPLevelEntranceAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Empty entry point.
	/// </summary>
	public void PlayEnterAnimation(){

	}
}
