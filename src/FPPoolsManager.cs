/*
 * Creates poolsPrefab at start unless an object tagged "Pools" already exists.
 */
using UnityEngine;

public class FPPoolsManager : MonoBehaviour
{
	public GameObject poolsPrefab;

	void Start ()
	{
		GameObject poolObj = GameObject.FindGameObjectWithTag ("Pools");
		if (poolObj == null) {
			Instantiate (poolsPrefab);
		}
	}

	void Update ()
	{
	
	}
}
