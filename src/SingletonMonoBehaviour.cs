using UnityEngine;

/// <summary>
/// Base of the managers that live for the whole run. Ensure, called from SingletonEnsure.Awake,
/// puts every manager of the scene in place before any Start reads one, and keeps it across scene
/// loads.
/// </summary>
public abstract class SingletonMonoBehaviour : MonoBehaviour {

	public static void Ensure() {
		foreach (SingletonMonoBehaviour manager in FindObjectsOfType<SingletonMonoBehaviour>()) {
			manager.Register();
		}
	}

	protected abstract void Register();
}

public abstract class SingletonMonoBehaviour<T> : SingletonMonoBehaviour where T : SingletonMonoBehaviour<T> {
	public static T singleton;

	protected override void Register() {
		if (singleton == null) {
			singleton = (T)this;
		}
		DontDestroyOnLoad(gameObject);
	}
}
