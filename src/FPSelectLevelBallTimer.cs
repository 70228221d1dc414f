using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FullInspector;

public class FPSelectLevelBallTimer : BaseBehavior {
	public List<Rigidbody2D> spritesBody;
	float delayStart = 0f; // time before the first sprite drops;
	float interval = 0.1f; // the interval between each sprite dropping

	// Use this for initialization
	void Start () {
		StartCoroutine(DropSpritesInOrder());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DropSpritesInOrder()
	{
		yield return new WaitForSeconds(delayStart);

		// Bodies are released in list order. With a 0.1 second interval, the fifth starts falling
		// at 0.4 seconds.
		for(int i = 0; i < spritesBody.Count; i++)
		{
			var body = spritesBody[i];
			body.isKinematic = false;
			yield return new WaitForSeconds(interval);
		}

	}
}
