/*
 * Copies its public fields onto four sprites every frame, so animating those fields shows on
 * screen: opacityCircle sets both circle alphas, and opactiyArrow sets both arrow alphas.
 */
using UnityEngine;

public class FPSpawnerAnimationHelper : MonoBehaviour {

	public tk2dSprite spriteArrow;
	public tk2dSprite spriteArrowFill;
	public tk2dSprite spriteCircle;
	public tk2dSprite spriteCircleFill;
	public float arrowOffsetX = 0f;
	public float opacityCircle = 1f;
	public float opactiyArrow = 1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Color color = spriteArrow.color;
		color.a = opactiyArrow;
		spriteArrow.color = color;

		color = spriteArrowFill.color;
		color.a = opactiyArrow;
		spriteArrowFill.color = color;

		color = spriteCircle.color;
		color.a = opacityCircle;
		spriteCircle.color = color;

		color = spriteCircleFill.color;
		color.a = opacityCircle;
		spriteCircleFill.color = color;

		// The fill takes the arrow's whole local position, y and z included, and not only
		// arrowOffsetX.
		var localPosX = spriteArrow.transform.localPosition;
		localPosX.x = arrowOffsetX;
		spriteArrow.transform.localPosition = localPosX;
		spriteArrowFill.transform.localPosition = localPosX;

	}
}
