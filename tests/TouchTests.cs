/*
 * Builds sprite buttons, finger objects and finger sizers in an empty scene and feeds them touches
 * through Input.SetTouch and Tap. The assertions imply 100 screen pixels per world unit around the
 * point (512, 384): x 212, 512 and 812 land on the buttons at -3, 0 and 3.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Buttons and finger colliders driven by touches on the screen.</summary>
public class TouchTests : GameTest {

	/// <summary>
	/// Target for the buttons' messages: Plain records "plain", and WithValue records whatever
	/// argument it receives.
	/// </summary>
	public class Receiver : MonoBehaviour {
		public List<object> got = new List<object>();

		void Plain() {
			got.Add("plain");
		}

		void WithValue(object value) {
			got.Add(value);
		}
	}

	/// <summary>
	/// With sendSelf set, the receiver gets the button's own GameObject instead of messageParam.
	/// </summary>
	static FPSpriteButton Button(float x, Receiver target, string message, string param, bool sendSelf) {
		FPSpriteButton button = Make<FPSpriteButton>("Button");
		button.transform.position = new Vector3(x, 0f, 0f);
		button.gameObject.AddComponent<CircleCollider2D>();
		button.gameObject.AddComponent<tk2dSprite>();
		button.messageTarget = target.gameObject;
		button.messageString = message;
		button.messageParam = param;
		button.sendSelf = sendSelf;
		return button;
	}

	[Fact]
	public void APressInsideGrowsTheButtonAndAReleaseInsideSendsItsMessageInEachForm() {
		Receiver target = Make<Receiver>("Target");
		FPSpriteButton plain = Button(-3f, target, "Plain", null, false);
		Button(0f, target, "WithValue", "Card2", false);
		FPSpriteButton self = Button(3f, target, "WithValue", "ignored", true);
		Engine.Frame();

		Input.SetTouch(0, new Vector2(212f, 384f));
		Engine.Run(0.1f);
		Assert.Equal(1.2f, plain.GetComponent<tk2dSprite>().scale.x, 3);
		Input.SetTouch(0, null);
		Engine.Run(0.3f);
		Assert.Equal(1f, plain.GetComponent<tk2dSprite>().scale.x, 3);
		Tap(512f, 384f);
		Engine.Run(0.3f);
		Tap(812f, 384f);
		Engine.Run(0.3f);
		Assert.Equal(new object[] { "plain", "Card2", self.gameObject }, target.got);

		// A press on a button that is dragged up to y 600 and released there, off the button,
		// sends no message, and the button's scale returns to 1.
		Input.SetTouch(0, new Vector2(212f, 384f));
		Engine.Frame();
		Input.SetTouch(0, new Vector2(212f, 600f));
		Engine.Frame();
		Input.SetTouch(0, null);
		Engine.Run(0.3f);
		Assert.Equal(3, target.got.Count);
		Assert.Equal(1f, plain.GetComponent<tk2dSprite>().scale.x, 3);
	}

	[Fact]
	public void FingerCollidersFollowTheFirstTwoTouchesAndLeaveOnRelease() {
		Make<FPTouchPhysics>("TouchPhysics");
		Transform finger0 = Make<Transform>("Finger0", "fingers");
		Transform finger1 = Make<Transform>("Finger1", "fingers");
		Engine.Frame();

		Input.SetTouch(0, new Vector2(612f, 384f));
		Input.SetTouch(1, new Vector2(412f, 484f));
		Engine.Frame();
		// Touch 0 at (612, 384) maps to (1, 0), and touch 1 at (412, 484) maps to (-1, 1).
		Assert.Equal(new Vector3(1f, 0f, 0f), finger0.position);
		Assert.Equal(new Vector3(-1f, 1f, 0f), finger1.position);

		Input.SetTouch(0, new Vector2(712f, 384f));
		Engine.Frame();
		Assert.Equal(new Vector3(2f, 0f, 0f), finger0.position);

		Input.SetTouch(0, null);
		Input.SetTouch(1, null);
		Engine.Frame();
		// After release, both fingers move to the same point, (3.88, 5.16).
		Assert.Equal(new Vector3(3.88f, 5.16f, 0f), finger0.position);
		Assert.Equal(new Vector3(3.88f, 5.16f, 0f), finger1.position);
	}

	[Fact]
	public void TheFingerCoversAboutSevenTenthsOfAnInchButNoLessThanOneAndAHalfUnits() {
		Screen.dpi = 326f;
		FPFingerAdjustSize large = Make<FPFingerAdjustSize>("Finger");
		Engine.Frame();
		// 0.7 inch at 326 dpi is 228.2 pixels, which is 2.282 units at 100 pixels per unit. A dpi
		// of 0 would give a size of 0, so the 1.5 floor applies.
		Assert.Equal(2.282f, large.transform.localScale.x, 3);

		Screen.dpi = 0f;
		FPFingerAdjustSize small = Make<FPFingerAdjustSize>("Finger");
		Engine.Frame();
		Assert.Equal(1.5f, small.transform.localScale.y, 3);
	}
}
