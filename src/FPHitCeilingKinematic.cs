using UnityEngine;

public class FPHitCeilingKinematic : MonoBehaviour {

	private Rigidbody2D body;

	// Use this for initialization
	void Start () {
		body = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// On leaving the top wall the body is frozen in place as kinematic with zero velocity.
	/// </summary>
	void OnCollisionExit2D(Collision2D coll) {
		
		if(coll.transform.CompareTag("WallAnimateTop")){
			body.isKinematic = true;
			
			body.velocity = new Vector2(0f,0f);
		}
		
	}

}
