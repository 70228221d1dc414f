/*
 * Stretches four bound objects and places them just outside the visible screen edges, once at
 * start. The top and bottom bounds are scaled to the screen width and the side bounds to its
 * height, using the bound sprite's size. Each is then moved off its edge by half the sprite's
 * thickness, so its inner face lines up with the edge.
 */
using UnityEngine;

public class FPBounds : MonoBehaviour
{
	public Transform transformBoundsBtm;
	public Transform transformBoundsTop;
	public Transform transformBoundsLeft;
	public Transform transformBoundsRight;
	public tk2dSprite spriteBound;
    
    void Start ()
	{
		SetupBounds();
    }
    
    void Update ()
	{
    }
	
	void SetupBounds()
	{
		Vector2 sizeScreenRes = new Vector2(tk2dCamera.Instance.ScreenExtents.width, tk2dCamera.Instance.ScreenExtents.height);
		Vector2 sizeBound = spriteBound.GetBounds().size;
		
		Vector3 boundScaleHorizontal = new Vector3(sizeScreenRes.x / sizeBound.x, 1, 1);
		Vector3 boundScaleVertical = new Vector3(1, sizeScreenRes.y / sizeBound.y, 1);
		
		// Example: a 10 by 6 screen with a 1 by 1 sprite scales top and bottom by (10, 1, 1) and
		// puts the bottom at y = -3 - 0.5 = -3.5, so its inner face sits at -3.
		Vector3 boundPosBtm = new Vector3(0, sizeScreenRes.y / -2f - sizeBound.y / 2f, 0);
		transformBoundsBtm.localScale = boundScaleHorizontal;
		transformBoundsBtm.position = boundPosBtm;
		
		Vector3 boundPosTop = new Vector3(0, sizeScreenRes.y / 2f + sizeBound.y / 2f, 0);
		transformBoundsTop.localScale = boundScaleHorizontal;
		transformBoundsTop.position = boundPosTop;
		
		Vector3 boundPosLeft = new Vector3(sizeScreenRes.x / -2f - sizeBound.x / 2f, 0, 0);
		transformBoundsLeft.localScale = boundScaleVertical;
		transformBoundsLeft.position = boundPosLeft;
		
		Vector3 boundPosRight = new Vector3(sizeScreenRes.x / 2f + sizeBound.x / 2f, 0, 0);
		transformBoundsRight.localScale = boundScaleVertical;
		transformBoundsRight.position = boundPosRight;
	}
	
}
