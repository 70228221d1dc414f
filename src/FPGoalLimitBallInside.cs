using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using go.CleanDebug;
using I2.Loc;

/// <summary>
/// Counts balls in the goal and shows how many remain until minBallComplete.
/// </summary>
public class FPGoalLimitBallInside : MonoBehaviour {
	
	public int ballsInGoalCount;
	
	public tk2dTextMesh textLeft;
	
	private List<Transform> myBalls = new List<Transform>();
	
	public int maxBalls = 60;
	public int minBallComplete = 20;
	
	// Use this for initialization
	void Start () {
		
		
		textLeft.text = string.Empty + (minBallComplete - ballsInGoalCount);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnBallEnter(Transform ball){
		
		ballsInGoalCount++;
		
		// Once maxBalls are kept, later balls are deactivated to cap active objects but still count
		// toward completion.
		if(myBalls.Count >= maxBalls){
			ball.gameObject.SetActive(false);
		} else {
			myBalls.Add(ball);	
		}
		
		int textValue = minBallComplete - ballsInGoalCount;
		
		if(textValue < 1){
			textLeft.text = string.Empty;
		} else {
			textLeft.text = string.Empty + textValue;
		}
		
	}
	
	public float GetPercentFill(){
		Debug.Log("GetPercentFill" + ballsInGoalCount/(float)minBallComplete);
		// Can exceed 1 once more than minBallComplete balls enter.
		return ballsInGoalCount/(float)minBallComplete;
	}
	
}
