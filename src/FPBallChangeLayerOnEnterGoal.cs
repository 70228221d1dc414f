/*
 * Tracks a ball's goal state. Once every spawner in the scene reports that its spawning has ended,
 * and the ball is not yet inside a goal, a coroutine samples the ball's speed once a second and
 * flags it on FPBallCheckIdle as barely moving. Goal collider scripts call the touching,
 * untouching and entering methods. Entering moves the ball to the BallInsideGoal layer, marks it
 * inside, notifies the goal and may recolor the ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPBallChangeLayerOnEnterGoal : MonoBehaviour {
	
	public bool isTouchingGoal = false;
	public bool isChangeColorOnEnterGoal = false;
	/// <summary>
	/// Filled in Start from every object tagged Spawner; if the list is empty, IsSpawnEnded returns
	/// true at once.
	/// </summary>
	private List<FPSpawnBalls> spawnBallScript = new List<FPSpawnBalls>();
	public List<Color> colorsToRandomize = new List<Color>();
	
	private bool isCheckingInsideGoal = false;
	
	/// <summary>
	/// Compared against squared speed, so the real speed threshold is about 0.447.
	/// </summary>
	private float minSleepVelocity = 0.2f;
    
    void Start () {
		GameObject[] spawners = GameObject.FindGameObjectsWithTag("Spawner");
		foreach(GameObject s in spawners)
		{
			FPSpawnBalls spawnBall = s.GetComponent<FPSpawnBalls>();
			spawnBallScript.Add(spawnBall);
		}
    }
	
	void OnSpawned()
	{
		// Clearing the flag lets Update start the sampling coroutine again after the ball is
		// reused.
		isCheckingInsideGoal = false;
	}
    
    void Update () {
		
		if(IsSpawnEnded())
		{
			bool isInsideGoal = GetComponent<FPBallCheckIdle>().isInsideGoal;
			if(!isInsideGoal && !isCheckingInsideGoal)
			{
				StartCoroutine(CheckInsideGoalAfterSpawnerEnds());
				// Set right after starting, so the coroutine starts once rather than every frame.
				isCheckingInsideGoal = true;
			}
		}
    }
	
	bool IsSpawnEnded()
	{
		bool isSpawnEnded = true;
		// The loop does not stop at the first spawner still running; the result is true only if
		// all of them report ended.
		for(int i=0; i<spawnBallScript.Count; i++)
		{
			if(!spawnBallScript[i].IsSpawnEnded())
			{
				isSpawnEnded = false;
			}
		}
		return isSpawnEnded;
	}
	
	IEnumerator CheckInsideGoalAfterSpawnerEnds()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);
			
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			float speedSquared = (body.velocity.x * body.velocity.x) + (body.velocity.y * body.velocity.y);
			// Example: velocity (0.3, 0.3) gives 0.09 + 0.09 = 0.18, which is below 0.2, so the
			// ball counts as not moving much.
			if(speedSquared < minSleepVelocity)
			{
				GetComponent<FPBallCheckIdle>().isNotMovingMuch = true;
			}
			else
			{
				GetComponent<FPBallCheckIdle>().isNotMovingMuch = false;
			}
		}
	}
	
    public void OnTouchingGoal(Transform goal)
    {
        isTouchingGoal = true;
    }
    
    public void OnUnTouchingGoal(Transform goal)
    {
        isTouchingGoal = false;
    }
    
    public void OnEnterGoal(Transform goal)
    {
        // The layer check makes repeat calls do nothing, so the goal is told once per entry.
        if (transform.gameObject.layer != LayerMask.NameToLayer("BallInsideGoal"))
        {
            transform.gameObject.layer = LayerMask.NameToLayer("BallInsideGoal");
			GetComponent<FPBallCheckIdle>().isInsideGoal = true;
			goal.GetComponent<FPGoalLimitBallInside>().OnBallEnter(transform);
            
            if (isChangeColorOnEnterGoal)
            {
                ChangeColor();
            }
        }
    }
    
    public void ChangeColor()
    {
        tk2dSprite sprite = GetComponent<tk2dSprite>();
        if (sprite == null)
            return;
        
        // The integer Random.Range excludes its upper bound, so the index stays in range; the list
        // needs at least one color.
        int colorIndex = Random.Range(0, colorsToRandomize.Count);
        Color color = colorsToRandomize[colorIndex];
        sprite.color = color;
    }
}
