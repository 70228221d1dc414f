/*
 * Runs a horizontal carousel of five pack displays, indexed 0 to 4. Swipes from the first finger
 * move this transform's local x to index * -8 with a tween, call Hide on the old pack and Show on
 * the new one. On the first frame that displayPacks[3] is ready, it jumps to the pack named by the
 * level parameter ("Pack1" to "Pack3"), or otherwise steps one pack back from currentPackIndex.
 * didSwipe limits each gesture to a single step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;

public class FPPacksDisplayTouchControl : MonoBehaviour
{
	private Vector3 deltaPosition;
	public List<FPPackDisplay> displayPacks = new List<FPPackDisplay> ();
	/// <summary>
	/// Kept within 0 to 4 by SwipePack; displayPacks must hold at least five entries.
	/// </summary>
	public int currentPackIndex;
	
	private bool isReady;
	private string levelParam;
	
	/// <summary>
	/// Set by the first recognised direction of a gesture and cleared at swipe start and end, so
	/// one drag moves at most one pack.
	/// </summary>
	private bool didSwipe;

	void Start ()
	{
		levelParam = FPSceneManager.GetParamForLevel (Application.loadedLevelName);
	}

	void Update ()
	{
		// Only pack 3's readiness is checked; every pack waits on the same FPProgressManager flag.
		if (!isReady && displayPacks[3].isReady) {
			isReady = true;
			
			if (levelParam.Equals ("Pack1")) {
				SwipeToIndex (1);
			} else if (levelParam.Equals ("Pack2")) {
				SwipeToIndex (2);
			} else if (levelParam.Equals ("Pack3")) {
				SwipeToIndex (3);
			} else {
				// SwipePack(true) runs as soon as the coroutine starts, before its yield; at index
				// 0 it does nothing.
				StartCoroutine (StartSwipeDelay ());
			}
		}
	}
	
	IEnumerator StartSwipeDelay ()
	{
		SwipePack (true);
		yield return null;
	}

	void OnEnable ()
	{
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}

	void OnDisable ()
	{
		UnsubscribeEvent ();
	}

	void OnDestroy ()
	{
		UnsubscribeEvent ();
	}

	/// <summary>
	/// Called from both OnDisable and OnDestroy; removing a handler that is not attached leaves a
	/// C# event unchanged.
	/// </summary>
	void UnsubscribeEvent ()
	{
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}

	void On_SwipeStart (Gesture gesture)
	{
		// Gestures from any finger other than the first are ignored.
		if (gesture.fingerIndex > 0) {
			return;
		}
		
		didSwipe = false;
	}
	
	void On_Swipe (Gesture gesture)
	{
		if (gesture.fingerIndex > 0) {
			return;
		}
		
		// A left swipe calls SwipePack(false), which advances to the next pack.
		if (!didSwipe && gesture.swipe == EasyTouch.SwipeType.Left) {
			didSwipe = true;
			SwipePack (false);
		} else if (!didSwipe && gesture.swipe == EasyTouch.SwipeType.Right) {
			didSwipe = true;
			SwipePack (true);
		}
	}

	void On_SwipeEnd (Gesture gesture)
	{
		if (gesture.fingerIndex > 0) {
			return;
		}
		
		// Covers gestures whose direction is only classified when the swipe ends.
		if (!didSwipe && gesture.swipe == EasyTouch.SwipeType.Left) {
			didSwipe = true;
			SwipePack (false);
		} else if (!didSwipe && gesture.swipe == EasyTouch.SwipeType.Right) {
			didSwipe = true;
			SwipePack (true);
		}
		
		didSwipe = false;
	}
	
	/// <summary>
	/// isLeft moves to the previous pack and otherwise to the next, with no move at either end.
	/// Example: from index 2 with isLeft false, target is 3 and x tweens to -24 over 0.6 s.
	/// </summary>
	void SwipePack (bool isLeft)
	{
		int target = currentPackIndex + 1;
	
		if (isLeft) {
			if (currentPackIndex == 0) {
				return;
			}
	
			target = currentPackIndex - 1;
		}
		
		if (!isLeft) {
			if (currentPackIndex == 4) {
				return;
			}
		}
		
		if (target < 0) {
			target = 0;
		} else if (target > 4) {
			target = 4;
		}
		
		// PlugVector3X tweens only the x component of localPosition, with an EaseOutBack
		// overshoot.
		HOTween.To(transform, 0.6f, new TweenParms().Prop("localPosition", new PlugVector3X(target * -8, EaseType.EaseOutBack, false)));
		
		if (currentPackIndex >= 0 && currentPackIndex <= 4) {
			displayPacks[currentPackIndex].Hide();
		}
		
		if (target >= 0 && target <= 4) {
			displayPacks[target].Show();
		}
		
		currentPackIndex = target;
	}
	
	void SwipeToIndex (int index)
	{
		int target = index;
		
		// Duration grows with distance, e.g. from 0 to 3 gives 1.8 s; the same index gives a
		// zero-length tween.
		int numPacksToSlide = target - currentPackIndex;
		if (numPacksToSlide < 0) {
			numPacksToSlide *= -1;
		}
		
		HOTween.To(transform, 0.6f * numPacksToSlide, new TweenParms().Prop("localPosition", new PlugVector3X(target * -8, EaseType.EaseOutBack, false)));
		
		if (currentPackIndex >= 0 && currentPackIndex < 5) {
			displayPacks[currentPackIndex].Hide();
		}
		
		if (target >= 0 && target < 5) {
			displayPacks[target].Show();
		}
		
		currentPackIndex = target;
	}
	
	/// <summary>
	/// Hide followed by Show re-runs the current pack's button selection and display refresh.
	/// </summary>
	public void ReloadCurrentDisplayPack() {
		Debug.Log ("rcdp 1");
		displayPacks [currentPackIndex].Hide ();
		Debug.Log ("rcdp 2");
		displayPacks [currentPackIndex].Show ();
	}
}
