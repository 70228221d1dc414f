/*
 * Moves a tile vertically by setting its Rigidbody2D velocity, and flips direction whenever the
 * next tick would reach the current target's height.
 */
using UnityEngine;

public class FPMovingTileVel : MonoBehaviour {
	
	public Transform wayPoint1;
	public Transform wayPoint2;
	public Transform movingTile;
	Rigidbody2D movingTileBody;
	public float speed = 5.0f;
	
	Vector3 point1 = new Vector3 (0.0f, 0.0f, 0.0f);
	Vector3 point2 = new Vector3 (0.0f, 0.0f, 0.0f);
	Vector3 targetPoint = new Vector3 (0.0f, 0.0f, 0.0f);
	
	// Use this for initialization
	void Start () {
		point1 = wayPoint1.position;
		point2 = wayPoint2.position;
		targetPoint = point1; 
		movingTileBody = movingTile.GetComponent<Rigidbody2D>();
		// Starts moving at +speed on y, whichever side point1 is on; each swap negates speed, so
		// the direction alternates.
		movingTileBody.velocity = new Vector2(0.0f, speed);
	}
	
	void SwapTargetPoint() {
		if (targetPoint == point1) {
			targetPoint = point2;
		} else {
			targetPoint = point1;
		}
		speed = -speed;
	}
	
	void FixedUpdate() {
		float distance = Mathf.Abs (movingTile.position.y - targetPoint.y);
		// Only the vertical gap counts; with speed 5 and a 0.02 s tick, the swap happens once the
		// gap is 0.1 or less.
		float step = speed * Time.deltaTime / distance;
		
		// Reversal triggers once this step reaches the point, so no speed passes it.
		if(Mathf.Abs(step) >= 1f) {
			SwapTargetPoint();
			movingTileBody.velocity = new Vector2(0.0f, speed);
		}	
	}
}
