/*
 * Places the object along the straight line from startLocalPos to endLocalPos according to a
 * progress value.
 */
using UnityEngine;

public class FPMaskProgress : MonoBehaviour {

	public Vector3 startLocalPos = new Vector3 (0.0f, 0.0f, 0.0f);
	public Vector3 endLocalPos = new Vector3 (0.0f, 0.0f, 0.0f);

	float currentPercent = 100.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// percent is a fraction: 0.5 gives the midpoint, and values outside 0 to 1 extrapolate past
	/// the ends.
	/// </summary>
	public void SetProgress(float percent) {
		Vector3 pos = new Vector3 (
			startLocalPos.x + (endLocalPos.x - startLocalPos.x) * percent,
			startLocalPos.y + (endLocalPos.y - startLocalPos.y) * percent,
			startLocalPos.z + (endLocalPos.z - startLocalPos.z) * percent
			);
		transform.localPosition = pos;
	}
}
