using UnityEngine;

/// <summary>
/// Only holds inspector references to the Everyplay objects.
/// </summary>
public class FPEnable : MonoBehaviour {
	public Everyplay everyplayScript;
	public EveryplayThumbnailPool everyplaypool;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
