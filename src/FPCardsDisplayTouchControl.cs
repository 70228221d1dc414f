/*
 * Slides a row of cards sideways in response to first-finger swipes and keeps only the current
 * card shown. Cards sit 8 units apart, so reaching card i tweens this transform's local x to -8
 * times i. Update waits until the last card reports ready, then jumps to the card chosen by the
 * scene parameter. After that, each swipe moves one card through SwipePack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using go.CleanDebug;

public class FPCardsDisplayTouchControl : MonoBehaviour {
	
	private Vector3 deltaPosition;
	
	public List<FPCardDisplay> displayCards = new List<FPCardDisplay>();
	public int currentCardIndex;
	
	private bool isReady;
	private string levelParam = string.Empty;
	
	
	private bool hasParamToShowEnterCode = false;
	
	// Use this for initialization
	void Start () {
		levelParam = FPSceneManager.GetParamForLevel(Application.loadedLevelName);
	}
	
	// Update is called once per frame
	void Update () {
		// Card1 and Card2 select cards 1 and 2, and any other parameter, empty included, selects
		// card 0. The list must hold at least one card.
		if(!isReady && displayCards[displayCards.Count-1].isReady){
			if(levelParam.Equals("Card1")){
				SwipeToIndex(1);
			} else if(levelParam.Equals("Card2")){
				SwipeToIndex(2);
			} else {
				SwipeToIndex(0);
			}
			
			isReady = true;
		}
	}
	
	void OnEnable() {
			EasyTouch.On_SwipeStart += On_SwipeStart;
			EasyTouch.On_Swipe += On_Swipe;
			EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}
	
	void OnDisable() {
		UnsubscribeEvent();
	}
	
	void OnDestroy() {
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent() {
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}
	
	/// <summary>
	/// Set once a gesture has moved the row, so one gesture moves it at most one card. It is
	/// cleared at the start and end of each gesture.
	/// </summary>
	private bool didSwipe;
	void On_SwipeStart(Gesture gesture) {
		if(gesture.fingerIndex > 0){
			return;
		}
		
		didSwipe = false;
	}
	
	void On_Swipe(Gesture gesture) {
		if(gesture.fingerIndex > 0){
			return;
		}
		
		if(!didSwipe){
			if(gesture.swipe == EasyTouch.SwipeType.Left){
				didSwipe = true;
				SwipePack(false);
			} else if(gesture.swipe == EasyTouch.SwipeType.Right){
				didSwipe = true;
				SwipePack(true);
			}
		}
		
	}
	
	void On_SwipeEnd(Gesture gesture) {
		if(gesture.fingerIndex > 0){
			return;
		}
		
		// Handles a swipe whose direction became known only when it ended.
		if(!didSwipe){
			if(gesture.swipe == EasyTouch.SwipeType.Left){
				didSwipe = true;
				SwipePack(false);
			} else if(gesture.swipe == EasyTouch.SwipeType.Right){
				didSwipe = true;
				SwipePack(true);
			}
		}
		
		didSwipe = false;
		
	}
	
	/// <summary>
	/// True steps back to the previous card on a right swipe, and false steps forward. At either
	/// end of the list nothing happens.
	/// </summary>
	private void SwipePack(bool isLeft){
		
		//swipe left
		int newIndex = currentCardIndex + 1;
		
		//swipe right
		if(isLeft){
			if(currentCardIndex == 0){
				return;
			}
			
			newIndex = currentCardIndex - 1;
		}
		
		if(!isLeft){
			if(currentCardIndex == displayCards.Count-1){
				return;
			}
		}
		
		
		if(newIndex < 0){
			newIndex = 0;
		} else if(newIndex > displayCards.Count-1){
			newIndex = displayCards.Count-1;
		}
		
		HOTween.To(transform,0.6f,new TweenParms().Prop("localPosition", new PlugVector3X(newIndex*-8f, EaseType.EaseOutBack, false)));
		
		if(currentCardIndex >= 0 && currentCardIndex < displayCards.Count){
			displayCards[currentCardIndex].Hide();
		}
		
		if(newIndex >= 0 && newIndex < displayCards.Count){
			displayCards[newIndex].Show();
		}
		
		currentCardIndex = newIndex;
	}
	
	private void SwipeToIndex(int index){
	
		int newIndex = index;
		
		int howFar = newIndex - currentCardIndex;
		
		if(howFar < 0){
			howFar *= -1;
		}
		// The duration grows with distance: going from card 0 to card 2 takes 0.6 × 2 = 1.2
		// seconds.
		HOTween.To(transform,0.6f * howFar,new TweenParms().Prop("localPosition", new PlugVector3X(newIndex*-8f, EaseType.EaseOutBack, false)));
		
		if(currentCardIndex >= 0 && currentCardIndex < displayCards.Count){
			displayCards[currentCardIndex].Hide();
		}
		
		if(newIndex >= 0 && newIndex < displayCards.Count){
			displayCards[newIndex].Show();
		}
		
		currentCardIndex = newIndex;
	}
	
}
