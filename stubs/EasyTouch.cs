// Stand-in for the EasyTouch gesture plug-in: a working replacement. Each frame it turns the
// touches that the host put on the screen (Input.SetTouch) into touch start, down and up events,
// and a horizontal move of more than 30 pixels into a Left or Right swipe.
using System;
using UnityEngine;

public class Gesture {
	public int fingerIndex;
	public Vector2 position;
	public EasyTouch.SwipeType swipe;
}

public static class EasyTouch {
	public enum SwipeType {
		None,
		Left,
		Right
	}

	public delegate void GestureHandler(Gesture gesture);

	public static event GestureHandler On_TouchStart;
	public static event GestureHandler On_TouchDown;
	public static event GestureHandler On_TouchUp;
	public static event GestureHandler On_SwipeStart;
	public static event GestureHandler On_Swipe;
	public static event GestureHandler On_SwipeEnd;

	const float swipeDistance = 30f;

	internal static void Frame() {
		foreach (Finger f in Input.fingers.ToArray()) {
			float dx = f.position.x - f.start.x;
			Gesture g = new Gesture { fingerIndex = f.index, position = f.position };
			if (Math.Abs(dx) > swipeDistance) g.swipe = dx < 0 ? SwipeType.Left : SwipeType.Right;
			if (f.began) {
				Raise(On_TouchStart, g);
			} else if (f.down) {
				Raise(On_TouchDown, g);
			}
			if (!f.began && g.swipe != SwipeType.None) {
				if (!f.swiping) Raise(On_SwipeStart, g);
				f.swiping = true;
				if (f.down) Raise(On_Swipe, g);
			}
			if (f.ended) {
				Raise(On_TouchUp, g);
				if (f.swiping) Raise(On_SwipeEnd, g);
			}
		}
	}

	static void Raise(GestureHandler handler, Gesture gesture) {
		if (handler == null) return;
		foreach (GestureHandler h in handler.GetInvocationList()) {
			try {
				h(gesture);
			} catch (Exception e) {
				Debug.LogError(e);
			}
		}
	}

	internal static void Reset() {
		On_TouchStart = On_TouchDown = On_TouchUp = On_SwipeStart = On_Swipe = On_SwipeEnd = null;
	}
}
