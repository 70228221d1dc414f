/*
 * Draws editor gizmos for a tk2dCamera on the same object: its screen extents as a wire box in the
 * chosen color, and a fixed-size wire box in red.
 */
using UnityEngine;

[AddComponentMenu("M8/tk2D/CameraViewportClipGizmo")]
public class tk2dCameraViewportClipGizmo : MonoBehaviour
{
	public Color color = Color.white;
	
	void OnDrawGizmos() {
		tk2dCamera camera = GetComponent<tk2dCamera>();
		if (camera != null)
		{
			Gizmos.color = color;
			Gizmos.DrawWireCube(camera.transform.position, new Vector3(camera.ScreenExtents.width, camera.ScreenExtents.height, 1f));
			
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(camera.transform.position, new Vector3(10.24f, 7.68f, 1.0f));
		}
	}
}
