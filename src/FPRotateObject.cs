using UnityEngine;

public class FPRotateObject : MonoBehaviour {
	public Vector3 rpmXYZ = new Vector3(0, 0, 0);
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Revolutions per minute times 6 gives degrees per second, so 10 rpm turns 60° a second.
		transform.Rotate(rpmXYZ.x * 6 * Time.deltaTime, rpmXYZ.y * 6 * Time.deltaTime, rpmXYZ.z * 6 * Time.deltaTime);
	}
}
