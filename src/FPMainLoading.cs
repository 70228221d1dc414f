using UnityEngine;
using System.Collections;

public class FPMainLoading : MonoBehaviour {

	void Start () {
		StartCoroutine(LoadMain());
	}

	IEnumerator LoadMain()
	{
		// Keeps this loading scene up one second before Main loads.
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("Main");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
