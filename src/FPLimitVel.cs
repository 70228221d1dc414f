using UnityEngine;

/// <summary>
/// Pins the body in place by resetting its velocity to zero every frame.
/// </summary>
public class FPLimitVel : MonoBehaviour {

	Rigidbody2D body;
	Vector2 velocityLimit = new Vector2 (0.0f, 0.0f);

	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody2D> ();
	}
	
	// Update is called once per frame
	void Update () {
		if(body != null) {
			body.velocity = velocityLimit;
		}
	}
}
