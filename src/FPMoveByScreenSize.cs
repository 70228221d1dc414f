/*
 * Each frame sets x and y, unless ignored, to a fraction of the tk2d camera's scaled resolution,
 * which is read once in Start; e.g. 0.5 on a 1024-wide resolution gives x 512.
 */
using UnityEngine;

public class FPMoveByScreenSize : MonoBehaviour {

	Vector2 scaledRes;
	public bool ignoreX = true;
	public bool ignoreY = true;
	public Vector3 posRelativeToScreen = new Vector3(0.0f, 0.0f, 0.0f);

	// Use this for initialization
	void Start () {
		scaledRes = tk2dCamera.Instance.ScaledResolution;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		if(!ignoreX) {
			pos.x = scaledRes.x * posRelativeToScreen.x;
		}
		if(!ignoreY) {
			pos.y = scaledRes.y * posRelativeToScreen.y;
		}
		transform.position = pos;
	}
}
