// Stand-in for the AdMob ads plug-in: a plain stand-in of the ad service. It says what it shows; an
// interstitial request delivers a blank ad in the next frame.
using System;
using UnityEngine;

public enum AdMobBanner {
	BANNER
}

public enum AdMobLocation {
	Top,
	Bottom
}

public static class AdMob {
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	public static void init(string bannerUnitId1, string bannerUnitId2) {
		Debug.Log("Ads: set up");
	}

	public static void requestInterstital(string unitId1, string unitId2) {
		Debug.Log("Ads: interstitial requested");
		Engine.Later(() => {
			if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent();
		});
	}

	public static void createBanner(AdMobBanner size, AdMobLocation location) {
		Debug.Log("Ads: banner shown at " + location);
	}

	public static void destroyBanner() {
		Debug.Log("Ads: banner hidden");
	}

	public static void displayInterstital() {
		Debug.Log("Ads: interstitial shown");
	}

	internal static void Reset() {
		receivedAdEvent = interstitialReceivedAdEvent = null;
		failedToReceiveAdEvent = interstitialFailedToReceiveAdEvent = null;
	}
}
