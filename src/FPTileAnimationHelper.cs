/*
 * Gives a tile one entrance animation chosen by animationType. Start puts the tile in its starting
 * state, either shifted by a share of the screen, scaled to sizeVector or fully transparent, and
 * saves what it needs to undo that. Play then tweens the tile back over 0.6 seconds with HOTween,
 * so it relies on Start having run first.
 */
using UnityEngine;
using Holoville.HOTween;


public class FPTileAnimationHelper : MonoBehaviour {
	public enum FPTileAnimationType {
		move,
		scale,
		opacity
	}


	Vector2 sizeScreenRes = new Vector2(0, 0);
	Vector3 originalScale = new Vector3(1f, 1f, 1f);
	Color originalColor = Color.white;
	tk2dSprite sprite;
	float duration = 0.6f;
	public Vector3 moveVector = new Vector3(0f, 0f, 0f); //vector used when moving
	public Vector3 sizeVector = new Vector3(1f, 1f, 1f); //vector used when scaling
	public FPTileAnimationType animationType = FPTileAnimationType.scale;
	
	void Start () {
		Setup();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Setup()
	{
		if (animationType == FPTileAnimationType.move)
		{
			SetupMove();
		}
		else if(animationType == FPTileAnimationType.scale)
		{
			SetupScale();
		}
		else if (animationType == FPTileAnimationType.opacity)
		{
			SetupOpacity();
		}
	}

	public void Play()
	{
		if(animationType == FPTileAnimationType.move)
		{
			PlayMove();
		}
		else if (animationType == FPTileAnimationType.scale)
		{
			PlayScale();
		}
		else if (animationType == FPTileAnimationType.opacity)
		{
			PlayOpacity();
		}
	}

	void SetupOpacity()
	{
		sprite = GetComponent<tk2dSprite>();
		// Without a tk2dSprite, sprite stays null and the tile is left visible.
		if(sprite == null) {
			return;
		}

		originalColor = sprite.color;

		Color color = sprite.color;
		color.a = 0;
		sprite.color = color;
	}

	void PlayOpacity()
	{
		HOTween.To(sprite, duration, "color", originalColor);
	}

	void SetupScale()
	{
		Vector3 currentScale = transform.localScale;
		originalScale = currentScale;
		// Only x and y take sizeVector; z keeps its value, and PlayScale restores just x and y in
		// the same way.
		currentScale.x = sizeVector.x;
		currentScale.y = sizeVector.y;
		transform.localScale = currentScale;

	}

	void PlayScale()
	{
		Vector3 currentScale = transform.localScale;

		currentScale.x = originalScale.x;
		currentScale.y = originalScale.y;

		HOTween.To(transform, duration, "localScale", currentScale);
	}

	void SetupMove()
	{
		sizeScreenRes = new Vector2(tk2dCamera.Instance.ScreenExtents.width, tk2dCamera.Instance.ScreenExtents.height);

		Vector3 currentPos = transform.position;
		// moveVector is a fraction of the screen extents: with an extents width of 10 and
		// moveVector.x of 0.5, the tile starts 5 units to the right.
		currentPos.x += sizeScreenRes.x * moveVector.x; 
		currentPos.y += sizeScreenRes.y * moveVector.y; 

		transform.position = currentPos;
	}

	void PlayMove()
	{
		Debug.Log("Play Move");
		Vector3 currentPos = transform.position;
		// Subtracts the same offset SetupMove added, using the extents saved then, so the tile
		// ends where it was first placed.
		currentPos.x -= sizeScreenRes.x * moveVector.x; 
		currentPos.y -= sizeScreenRes.y * moveVector.y; 
		
		HOTween.To(transform, duration, "position", currentPos);
	}
}
