/*
 * Bridges to Android Java code through JNI. AndroidNativeInit looks up the current activity from
 * UnityPlayer and stores the dialog, progress and share handler objects it returns. The show and
 * hide, alert and share methods call AndroidNativeInit when the init flag is false, then call
 * named Java methods on these handlers. The remaining members return fixed values such as "en" or
 * empty strings.
 */
using System;

using UnityEngine;

public class NativeApple : MonoBehaviour {

	private static AndroidJavaObject curActivity = null;
	private static AndroidJavaObject dialogHandler = null;
	private static AndroidJavaObject progressHandler = null;
	private static AndroidJavaObject shareHandler = null;
	private static string[] emptyString = new string[0];

	private static bool isAndroidNativeInit = false;

	private static int Pow2(int x){
		return 0;
	}

	private static string HelloWorldString(){
		return string.Empty;
	}

	public static string GetDevicePrefferedLang(){
		return "en";
	}

	private static string CombineStrings(string string1, string string2){
		return string.Empty;
	}

	public static void ShareText(string text) {

		if (!isAndroidNativeInit) AndroidNativeInit();
		// The Java method gets the text followed by two fixed strings.
		shareHandler.Call("shareText", new object[] { text, "Bounsy", "Share Invite Code"});
	}
	public static void AndroidNativeInit (){
		// Attaching the calling thread to the JVM lets the JNI calls that follow work from threads
		// other than Unity's main one. The other methods attach again before each call.
		AndroidJNI.AttachCurrentThread();
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		curActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		dialogHandler = curActivity.Call<AndroidJavaObject> ("getDialog");
		progressHandler = curActivity.Call<AndroidJavaObject>("getProgressDialog");
		shareHandler = curActivity.Call<AndroidJavaObject>("getShareIntent");
	}

	public static void SetKeychainInviteCode (string inviteCode){

	}

	public static string GetKeychainInviteCode (){
		return string.Empty;
	}
	public static void ShowLoadingView (){
		if (!isAndroidNativeInit) AndroidNativeInit();
		AndroidJNI.AttachCurrentThread();
		progressHandler.Call ("ShowSpinnerDialog", new object[]{
			string.Empty , //title
			string.Empty //msg
		});
	}

	public static void HideLoadingView (){
		if (!isAndroidNativeInit) AndroidNativeInit();
		AndroidJNI.AttachCurrentThread();
		progressHandler.Call ("HideNativeProgressDialog", new object[]{
			string.Empty , //title
			string.Empty //msg
		});
	}

	public static void ShowAlertView (String title, string msg, string okString, string cancelString, string gameObjectName, string yesCBName, string cancelCBName){
		if (!isAndroidNativeInit) AndroidNativeInit();
		AndroidJNI.AttachCurrentThread();

		// Each button is passed as an array of label, callback method name and GameObject name, so
		// the Java side can message that object back. Cancel is listed first and OK second,
		// followed by an empty array.
		dialogHandler.Call ("showDialog", new object[]{
			msg , //message
			new string[]{
				cancelString,// get button(text, func, gameobj) first button from right
				cancelCBName, 
				gameObjectName
			},
			new string[]{		
				okString,//get button(text, func, gameobj) second button from right
				yesCBName, 
				gameObjectName
			},
			emptyString
		});
	}
}
