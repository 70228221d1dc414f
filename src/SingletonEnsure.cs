using UnityEngine;

/// <summary>
/// Singleton ensure.
/// 
/// </summary>
/// <remarks>
/// Fix medoth of initialization for Android Platform
/// </remarks>
public class SingletonEnsure : MonoBehaviour {
	
	/// <summary>
	/// Runs in Awake, so the singleton setup happens before any Start that reads a singleton.
	/// </summary>
	void Awake() {
		SingletonMonoBehaviour.Ensure();
	}
}
