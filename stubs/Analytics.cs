// Stand-in for the analytics plug-in: a plain stand-in of the service that says the hit it would send.
using UnityEngine;

public class Analytics {
	public static readonly Analytics gua = new Analytics();

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel = null, int eventValue = -1) {
		Debug.Log("Analytics: " + eventCategory + "/" + eventAction + (eventLabel == null ? string.Empty : "/" + eventLabel));
	}
}
