/*
 * Zeroes world rotation each LateUpdate, after all Update calls run.
 */
using UnityEngine;

public class FPFixRotation : MonoBehaviour {
	
	void Start () {
		
	}
	
	void LateUpdate(){
		Vector3 e = new Vector3(0,0,0);
		transform.eulerAngles = e;
	}
	
}
