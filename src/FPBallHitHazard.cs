/*
 * Handles a ball's collisions and triggers. Hard impacts on materials in two friction bands call
 * the bounce sound hook, hazard platforms explode the ball, multiply platforms scale its speed
 * when it leaves them, and goal detectors set FPBallCheckIdle.isTouchingGoal. Leaving the
 * screen-bounds trigger starts a delayed check that returns the ball to the Balls pool if it is
 * still off screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FPBallHitHazard : MonoBehaviour
{
	public Transform explosionParticle;
	
	FPBallCheckIdle ballCheckIdle;
	AudioClip sfxHazard;
	AudioClip clipBounce;
	
	/// <summary>
	/// Applied once per exit from a platformMultiply collider; velocity (1, 2) becomes (2.5, 5).
	/// </summary>
	float bounceMultiplyFactor = 2.5f;
	
    void Start ()
	{
		ballCheckIdle = GetComponent<FPBallCheckIdle>();
		
		clipBounce = SoundManager.LoadFromGroup("ballBounce");
        sfxHazard = SoundManager.LoadFromGroup("ballBreak");
    }
    
    void Update ()
	{
    }
	
    void OnCollisionEnter2D(Collision2D collision)
    {
		// A relative speed above 2 is needed before any bounce sound is considered.
		if(collision.relativeVelocity.magnitude > 2)
		{
			if(collision.collider.sharedMaterial != null)
			{
				// Materials are recognized only by friction, either 0.21 to 0.23 or 0.0005 to
				// 0.002.
				if(collision.collider.sharedMaterial.friction >= 0.21 && collision.collider.sharedMaterial.friction <= 0.23)
				{
					PlaySFXBounce();
				}
				else if(collision.collider.sharedMaterial.friction >= 0.0005 && collision.collider.sharedMaterial.friction <= 0.002)
				{
					PlaySFXBounce();
				}
			}
		}
		
		if(collision.transform.CompareTag("platformHazard"))
		{
			// The first contact point is where the explosion particle is placed.
			ContactPoint2D contact = collision.contacts[0];
			SelfHitHazard(contact.point);
		}
		else if(collision.transform.CompareTag("GoalDetector"))
		{
			ballCheckIdle.isTouchingGoal = true;
		}
    }
	
	void PlaySFXBounce()
	{
	}
	
	void OnCollisionExit2D(Collision2D collision)
    {
		if(collision.transform.CompareTag("platformMultiply"))
		{
			SelfBounceMultiply();
		}
		else if(collision.transform.CompareTag("GoalDetector"))
		{
			ballCheckIdle.isTouchingGoal = false;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
    {
		if(other.transform.CompareTag("GoalDetector"))
		{
			ballCheckIdle.isTouchingGoal = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
    {
		if(other.transform.CompareTag("ScreenBounds"))
		{
			StartCoroutine(SelfOutOfBounds());
		}
		else if(other.transform.CompareTag("GoalDetector"))
		{
			ballCheckIdle.isTouchingGoal = false;
		}
	}
	
	IEnumerator SelfOutOfBounds()
	{
		// Because of the 0.6 second wait, a ball that comes back on screen within that time is not
		// removed.
		yield return new WaitForSeconds(0.6f);
		
		Vector2 sizeScreenRes = new Vector2(tk2dCamera.Instance.ScreenExtents.width, tk2dCamera.Instance.ScreenExtents.height);
		// Bounds are half the screen extents around the world origin; a 10 by 6 screen gives x in
		// -5 to 5 and y in -3 to 3.
		Vector3 posBtmBound = new Vector3(0, sizeScreenRes.y / -2f, 0);
		Vector3 posTopBound = new Vector3(0, sizeScreenRes.y / 2f, 0);
		Vector3 posLeftBound = new Vector3(sizeScreenRes.x / -2f, 0);
		Vector3 posRightBound = new Vector3(sizeScreenRes.x / 2f, 0);
		
		
		if(transform.position.x < posLeftBound.x ||
			transform.position.x > posRightBound.x ||
			transform.position.y > posTopBound.y ||
			transform.position.y < posBtmBound.y)
		{
			PathologicalGames.PoolManager.Pools["Balls"].Despawn(transform);
		}
		
	}
	
	public void SelfHitHazard(Vector2 contact)
	{
		Transform particleExploded = PathologicalGames.PoolManager.Pools["ExplodeParticles"].Spawn(explosionParticle);
		particleExploded.position = new Vector3(contact.x, contact.y, -1);
		// The particle is aimed at the ball while the ball is still in place, before it is
		// despawned.
		particleExploded.LookAt(transform);
		
		PathologicalGames.PoolManager.Pools["Balls"].Despawn(transform);
		SoundManager.PlaySFX(sfxHazard);
	}
	
	void SelfBounceMultiply()
	{
		Rigidbody2D body = GetComponent<Rigidbody2D>();
		body.velocity = body.velocity * bounceMultiplyFactor;
	}
	
	void SelfExitBounds()
	{
	}
}
