/*
 * Each frame, spins this object about the z axis around rotatePoint, at rotateSpeed degrees per
 * second.
 */
using UnityEngine;

public class FPTileRotate : MonoBehaviour {

    public Transform rotatePoint;
    public float rotateSpeed = 1f;

	void Start () {
        
	}

    void Update()
    {
        transform.RotateAround(rotatePoint.position, new Vector3(0, 0, 1), rotateSpeed * Time.deltaTime);
    }
}
