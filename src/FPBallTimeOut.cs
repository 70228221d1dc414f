/*
 * Holds a per-spawn timer that the pool's OnSpawned message resets. CheckIfShouldDespawn destroys
 * the ball through the hazard path unless it is touching a goal.
 */
using UnityEngine;

public class FPBallTimeOut : MonoBehaviour
{
	float currentTime;
	float timeout = 999f;
	
	FPBallCheckIdle ballCheckIdle;
	FPBallHitHazard ballHitHazard;
	
	void Start ()
	{
		ballCheckIdle = GetComponent<FPBallCheckIdle>();
		ballHitHazard = GetComponent<FPBallHitHazard>();
	}
    
    void Update ()
	{
    }
	
	void CheckIfShouldDespawn()
	{
		if(!ballCheckIdle.isTouchingGoal)
		{
			ballHitHazard.SelfHitHazard(new Vector2(transform.position.x, transform.position.y));
		}
	}
	
	void OnSpawned()
	{
		currentTime = 0;
	}
	
	void OnDespawned()
	{
	}
}
