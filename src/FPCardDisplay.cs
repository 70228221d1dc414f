/*
 * Base for card panels with physics-driven buttons. Awake collects each button's Rigidbody2D, Show
 * makes them non-kinematic so physics moves them, and Hide pushes each one upward with a force.
 * Subclasses override these and read isReady, which the base sets on the first Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPCardDisplay : MonoBehaviour
{
	public bool isReady = false;
	public List<Transform> buttons = new List<Transform>();
	public List<Rigidbody2D> buttonBodies = new List<Rigidbody2D>();
	
	// Initialization method
	virtual public void Awake()
	{
		GetButtonBodies();
	}
	
	// Update method
	virtual public void Update()
	{
		if(!isReady)
		{
			isReady = true;
		}
	}

	void GetButtonBodies()
	{
		for(int i=0; i<buttons.Count; i++)
		{
			Rigidbody2D body = buttons[i].GetComponent<Rigidbody2D>();
			buttonBodies.Add(body);
		}
	}
	
	// Show and hide
	virtual public void Show()
	{
		Debug.Log("Show");
		for(int i=0; i<buttonBodies.Count; i++)
		{
			buttonBodies[i].isKinematic = false;
		}
		Debug.Log("Show 2");
	}
	
	virtual public void Hide()
	{
		Debug.Log("Hide");
		for(int i=0; i<buttonBodies.Count; i++)
		{
			// The force is added on every call, so repeated Hide calls push harder.
			buttonBodies[i].AddForce(new Vector2(0f, 1800f));
		}
	}
}
