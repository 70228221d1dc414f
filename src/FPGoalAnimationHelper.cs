using UnityEngine;

/// <summary>
/// The animation writes scale and opacity, and Update copies them to the transform and sprite every
/// frame.
/// </summary>
public class FPGoalAnimationHelper : MonoBehaviour {
	public tk2dSprite goalSprite;
	public tk2dTextMesh textMesh;
	public float scale = 1f;
	public float opacity = 1f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 vScale = transform.localScale;
		
		//test if there is actual change in scale caused by the animation.
		if(vScale.x != scale || vScale.y != scale)
		{
			vScale.x = scale;
			vScale.y = scale;
			transform.localScale = vScale;
		}

		// The sprite wins; the text mesh fades only when no sprite is set.
		if (goalSprite != null)
		{
			Color color = goalSprite.color;
			color.a = opacity;
			goalSprite.color = color;
		}
		else if(textMesh != null)
		{
			Color color = textMesh.color;
			color.a = opacity;
			textMesh.color = color;
		}
	}
}
