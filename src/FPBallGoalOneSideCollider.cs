/*
 * Sits on a trigger collider of a ball and reports goal contact to the ball's
 * FPBallChangeLayerOnEnterGoal. Any trigger entry counts as touching. Leaving a Goal-tagged
 * trigger counts as entering the goal if this object's position still lies in the goal's circle,
 * and otherwise as no longer touching.
 */
using UnityEngine;

public class FPBallGoalOneSideCollider : MonoBehaviour
{
	public FPBallChangeLayerOnEnterGoal ball;
	
	Collider2D ballCollider;
	FPLevelManager levelManager;
    
    void Start ()
	{
		ballCollider = GetComponent<Collider2D>();
		levelManager = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>();
    }
    
    void Update ()
	{
    }
	
    private void OnTriggerEnter2D(Collider2D other)
    {
		ball.OnTouchingGoal(other.transform);
    }
	
	private void OnTriggerExit2D(Collider2D other)
    {
		if(other.transform.CompareTag("Goal"))
		{
			Vector2 pos = new Vector2(transform.position.x, transform.position.y);
			CircleCollider2D goalCollider = other.GetComponent<CircleCollider2D>();
			// If the center is inside the circle while the edge is leaving it, the object has
			// passed inward; the level manager is told too.
			if(goalCollider.OverlapPoint(pos))
			{
				ball.OnEnterGoal(other.transform);
				levelManager.BallDidEnterGoal(transform);
			}
			else
			{
				ball.OnUnTouchingGoal(other.transform);
			}
		}
    }
}
