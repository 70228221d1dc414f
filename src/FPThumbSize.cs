/*
 * Caches this object's tk2dSprite at Start and exposes a size in meters.
 */
using UnityEngine;

public class FPThumbSize : MonoBehaviour {

	private tk2dSprite sprite;
	public float sizeInMeter = 2f;

	void Start () {	
		sprite = GetComponent<tk2dSprite> ();
	}
	
	void Update () {
	
	}
}
