using UnityEngine;

public class FPAutoAdjust : MonoBehaviour {
	public bool fitWidth = false;	//auto scale to width
	public bool fitHeight = false;	// auto scale to height
	public bool anchorMidScreen = false; //set position at absolute middle
	public bool anchorLeftScreen = false; // set position at left most
	public bool shouldOffsetX = false; // set position according to camera width
	public float offsetXPercent = 0f; //use in combination with shouldOffsetX
	public bool shouldOffsetY = false; //set position according to camera height
	public float offsetYPercent = 0f; //use in combination with shouldOffsetY

	tk2dBaseSprite baseSprite;
	tk2dTiledSprite tiledSprite;
	Vector2 sizeScreenRes = new Vector2(0,0);
	float anchorLeftOffset = 0f;


	void Start () {
		baseSprite = GetComponent<tk2dBaseSprite>();
		tiledSprite = GetComponent<tk2dTiledSprite>();

		// Screen extents are read once here, so later resolution changes are not followed.
		sizeScreenRes = new Vector2(tk2dCamera.Instance.ScreenExtents.width, tk2dCamera.Instance.ScreenExtents.height);

		// Order matters: fitting comes first, then mid-screen anchoring, then offsets add to the
		// resulting position.
		if(fitWidth)
		{
			FitWidth();
		}

		if(fitHeight)
		{
			FitHeight();
		}

		if(anchorMidScreen)
		{
			SetPosMidScreen();
		}

		if(anchorLeftScreen)
		{
			AnchorLeft();
		}

		// Always runs; with both offset flags false, the offset is zero.
		SetPosOffset();
	}

	// Update is called once per frame
	void Update () {
	}


	void AnchorLeft()
	{
	}

	void FitWidth()
	{
		// Tiled sprites take their width from the target resolution times the screen scale; other
		// sprites use the screen extents width.
		if(tiledSprite)
		{
			Vector2 dimensions = tk2dCamera.Instance.TargetResolution;
			dimensions.x *= FPCommonUtil.GetScreenScale();
			
					
			Vector2 dim = tiledSprite.dimensions;
			dim.x = dimensions.x;
			tiledSprite.dimensions = dim;
		}
		else if(baseSprite)
		{
			
			// Scale x becomes the screen width, so the sprite spans the screen only if it is one
			// unit wide at scale 1.
			Vector2 scale = baseSprite.scale;
			scale.x = sizeScreenRes.x;
			baseSprite.scale = scale;
		}
		else
		{
			return;
		}
	}
	
	void FitHeight()
	{
		if(tiledSprite)
		{
			Vector2 dim = tiledSprite.dimensions;
			dim.y = tk2dCamera.Instance.nativeResolutionHeight;
			tiledSprite.dimensions = dim;
		}
		else if (baseSprite)
		{
			Vector2 scale = baseSprite.scale;
			scale.y = sizeScreenRes.y;
			baseSprite.scale = scale;
		}
	}

	void SetPosMidScreen()
	{
		transform.position = new Vector3(0f, 0f, 0f);
	}

	void SetPosOffset()
	{
		var cameraSize = tk2dCamera.Instance.ScaledResolution;
		Vector3 newPos = transform.position;
		Vector3 offset = new Vector3(0f, 0f, 0f);

		if(shouldOffsetX)
		{
			// Offsets are fractions of the scaled camera size: 0.25 on a 640-wide camera moves the
			// object 160 right.
			offset.x = cameraSize.x * offsetXPercent;
		}

		// shouldOffsetY
		if(shouldOffsetY)
		{
			offset.y = cameraSize.y * offsetYPercent;
		}

		newPos.x += offset.x;
		newPos.y += offset.y;
		
		transform.position = newPos;
	}
}
