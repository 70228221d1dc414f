/*
 * Sets the velocity of each 2D rigidbody entering this trigger to velocityVector after a 0.01
 * second delay, replacing its motion instead of adding to it.
 */
using UnityEngine;
using System.Collections;

public class FPForceField : MonoBehaviour {

	public Vector3 velocityVector = new Vector2(0f,0f);

	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other){
		
		Rigidbody2D otherBody = other.GetComponent<Rigidbody2D>();
		if(otherBody != null){
		
			StartCoroutine(ApplyForceDelay(otherBody));
			
		}
		
	}
	
	IEnumerator ApplyForceDelay(Rigidbody2D body){
		yield return new WaitForSeconds(0.01f);
		body.velocity = velocityVector;
	}
	
}
