/*
 * Moves a tile back and forth between two waypoint positions captured in Start, swapping targets
 * when it is within 0.05 units.
 */
using UnityEngine;

public class FPMovingTile : MonoBehaviour {
	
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
	}
			
	void SwapTargetPoint() {
		if (targetPoint == point1) {
			targetPoint = point2;
		} else {
			targetPoint = point1;
		}
	}

	void FixedUpdate() {
		float distance = Vector3.Distance (movingTile.position, targetPoint);
		// step is the fraction of the remaining distance covered this tick, so the tile moves
		// speed × deltaTime units; e.g. speed 5, a 0.02 s tick and distance 2 give step 0.05,
		// which is 0.1 units.
		float step = speed * Time.deltaTime / distance;
		
		movingTile.position = Vector3.Lerp (movingTile.position, targetPoint, step);
		if(distance < 0.05f) {
			SwapTargetPoint();
		}	
	}
}
