using UnityEngine;

/// <summary>
/// No fields or behaviour; adding it has no effect.
/// </summary>
public class FPDebugBaseBehavior : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
