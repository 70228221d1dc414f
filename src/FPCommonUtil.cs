using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Screen, tween, time and invite-code helpers shared by the game's scripts.
/// </summary>
public static class FPCommonUtil
{
	/// <summary>
	/// The camera's pixels per world unit: the 1024 x 768 native frame is 10.24 x 7.68 units.
	/// </summary>
	public static float pixelPerMeter = 100f;

	/// <summary>
	/// Native pixels per screen pixel, as the camera fits the native height to the screen.
	/// </summary>
	public static float GetScreenScale()
	{
		tk2dCamera cam = tk2dCamera.Instance;
		return cam.nativeResolutionHeight / cam.TargetResolution.y;
	}

	/// <summary>
	/// A screen pixel in world units from the lower left corner; callers take half the screen
	/// extents off to centre it.
	/// </summary>
	public static Vector3 ScreenPixelToWorldPoint(Vector3 pixel)
	{
		float unit = GetScreenScale() / pixelPerMeter;
		return new Vector3(pixel.x * unit, pixel.y * unit, pixel.z);
	}

	/// <summary>
	/// After the delay, restarts and plays every tween that has this id.
	/// </summary>
	public static IEnumerator RunTweensWithName(string name, float delay)
	{
		yield return new WaitForSeconds(delay);
		List<IHOTweenComponent> tweens = HOTween.GetTweensById(name, true);
		for (int i = 0; i < tweens.Count; i++) {
			tweens[i].Restart();
			tweens[i].Play();
		}
	}

	public static double DateTimeToUnixTimestamp(DateTime dateTime)
	{
		return (dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	/// <summary>
	/// Lower-case hex of the SHA1 of the text's UTF-8 bytes.
	/// </summary>
	public static string SHA1(string text)
	{
		byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(text));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	/// <summary>
	/// Rewrites a number from one base to another; digits past 9 are lower-case letters, up to
	/// base 36.
	/// </summary>
	public static string BaseConvert(string number, int fromBase, int toBase)
	{
		const string digits = "0123456789abcdefghijklmnopqrstuvwxyz";
		System.Numerics.BigInteger value = 0;
		foreach (char c in number.ToLowerInvariant()) {
			value = value * fromBase + digits.IndexOf(c);
		}
		string result = string.Empty;
		do {
			result = digits[(int)(value % toBase)] + result;
			value /= toBase;
		} while (value > 0);
		return result;
	}
}
