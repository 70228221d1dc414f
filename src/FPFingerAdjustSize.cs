/*
 * Scales this object's x and y to about 0.7 inch of screen (inches × DPI, then pixels to world
 * units), never below 1.5 units.
 */
using UnityEngine;

public class FPFingerAdjustSize : MonoBehaviour {
	
	private float pixelSize;
	public float unitSize;
	private float touchSizeInch = 0.7f;
	public float dpi = 72;
	
	private float minUnitSize = 1.5f;
	

	// Use this for initialization
	void Start () {
		
		dpi = GetDeviceDPI();
		
		pixelSize = touchSizeInch * GetDeviceDPI();
		
		unitSize = pixelSize/FPCommonUtil.pixelPerMeter * FPCommonUtil.GetScreenScale();
		
		if(unitSize < minUnitSize){
			
			unitSize = minUnitSize;
			
		}
		
		Vector3 newScale = transform.localScale;
		
		newScale.x = unitSize;
		newScale.y = unitSize;
		
		transform.localScale = newScale;
	}
	
	public float GetDeviceDPI(){
		
		// DPI readings of 50 or below count as unknown, giving 109 in the editor and 72 otherwise.
		if(Screen.dpi > 50){
			return Screen.dpi;
		} else if(Application.isEditor){
			return 109;
		}
		
		return 72;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
