/*
 * Fades a spawner's circle sprites in with HOTween. Start records the colors of the arrow and the
 * arrow fill. PlayEnterAnimation later tweens the circle and the circle fill to that recorded
 * arrow color at full alpha, so it needs Start to have run first.
 */
using UnityEngine;
using Holoville.HOTween;

public class FPAnimateSpawner : MonoBehaviour {
	public Transform arrow;
	public Transform arrowFill;
	public Transform circle;
	public Transform circleFill;
	public Color originalColor;
	public Color originalFillColor;

	private float timeCircleIn = 0f;
	private float timeCircleDuration = 0.6f;
	
	// Use this for initialization
	void Start () {
		SetTransparent();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void SetTransparent()
	{
		originalColor = arrow.GetComponent<tk2dSprite>().color;
		originalFillColor = arrowFill.GetComponent<tk2dSprite>().color;
	}

	public void PlayEnterAnimation(float delay)
	{
		Sequence ballEnter = new Sequence(new SequenceParms().UpdateType(UpdateType.Update));
		var arrowSprite = arrow.GetComponent<tk2dSprite>();
		var arrowFillSprite = arrowFill.GetComponent<tk2dSprite>();
		var circleSprite = circle.GetComponent<tk2dSprite>();
		var circleFillSprite = circleFill.GetComponent<tk2dSprite>();


		// Both tweens are inserted at the same offset, timeCircleIn plus delay, so they run in
		// parallel: with delay 0.5 each starts at 0.5 s and ends at 1.1 s.
		ballEnter.Insert(timeCircleIn + delay, HOTween.To(circleSprite, timeCircleDuration, new TweenParms().Prop("color", new Color(originalColor.r,originalColor.g, originalColor.b, 1)).Ease(EaseType.EaseOutQuad)));
		ballEnter.Insert(timeCircleIn + delay, HOTween.To(circleFillSprite, timeCircleDuration, new TweenParms().Prop("color", new Color(originalColor.r,originalColor.g, originalColor.b, 1)).Ease(EaseType.EaseOutQuad)));
		ballEnter.Play();
	}
}
