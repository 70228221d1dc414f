using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class FPAnimateBallCollideCenter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		// Any trigger contact freezes the body by making it kinematic.
		this.GetComponent<Rigidbody2D>().isKinematic = true;
	}
}
