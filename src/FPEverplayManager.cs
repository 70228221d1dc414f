using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Net.Sockets;
using Holoville.HOTween;
using I2.Loc;

#if UNITY_IPHONE
#endif

public static class StringExt {
	
	public static string Truncate(this string value, int maxLength){
		if(string.IsNullOrEmpty(value)){
			return value;
		}
		
		return value.Substring(0, Math.Min(value.Length, maxLength));
	}
	
}

public class FPEverplayManager : MonoBehaviour {

	private bool isRecording;
	private bool isPaused;
	private bool isRecordingFinished;
	
	private Texture2D previousThumbnail;
	
	private FPLevelManager levelManager;
	
	private float nextRandomShotTime;
	private bool firstShotTaken;
	
	public Transform shareReplayTransform;
	
	private string thumbnailPath = string.Empty;
	
	void Start(){
		
		if(!SingletonMonoBehaviour<FPProgressManager>.singleton.everplayEnabled){
			return;
		}
		
		Debug.Log("everplaymanager: 1");
		
		if(Everyplay.SharedInstance != null){
			Debug.Log("everplaymanager: 2");
			Everyplay.SharedInstance.RecordingStarted += RecordingStarted;
			Everyplay.SharedInstance.RecordingStopped += RecordingStopped;
			Everyplay.SharedInstance.ThumbnailReadyAtFilePath += ThumbnailReadyAtFilePath;
			Everyplay.SharedInstance.SetThumbnailWidth(160);
			
			levelManager = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>();
			
			Debug.Log("everplaymanager: 3");
			
			StartRecording();
		}
	}
	
	void OnDestroy(){
		
		if(!SingletonMonoBehaviour<FPProgressManager>.singleton.everplayEnabled){
			return;
		}
		
		if(Everyplay.SharedInstance != null){
			Everyplay.SharedInstance.RecordingStarted -= RecordingStarted;
			Everyplay.SharedInstance.RecordingStopped -= RecordingStopped;
			Everyplay.SharedInstance.ThumbnailReadyAtFilePath -= ThumbnailReadyAtFilePath;
			
			if(isRecording){
				StopRecording();
			}
			
		}
	}
	
	void RecordingStarted () {
		Debug.Log("Recording started");
		isRecording = true;
		isPaused = false;
		isRecordingFinished = false;
	}
	
	void RecordingStopped () {
		Debug.Log("Recording stopped");
		
		isRecording = false;
		isRecordingFinished = true;
	}
	
	void ThumbnailReadyAtFilePath(string path) {
		thumbnailPath = path;
		
		Debug.Log("ThumbnailReadyAtFilePath");
	}
	
	void ThumbnailSuccess(Texture2D texture) {
	
		if(texture != null){
			previousThumbnail = texture;
			Debug.Log("texture: " + texture.width + " ," + texture.height);
			
			tk2dSpriteCollectionSize scSize = tk2dSpriteCollectionSize.ForTk2dCamera();
			GameObject go = tk2dSprite.CreateFromTexture(texture, scSize, new Rect(0.0f, 0f, texture.width, texture.height),new Vector2(texture.width/2f, texture.height/2f));
			
			go.transform.localPosition = new Vector3(0.1056449f,-3.035149f,-10);
			
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			
			Debug.Log("sprite: " + sprite.scale);
			
			sprite.scale = new Vector3(0.01f,0.01f,0.01f);
			sprite.SortingOrder = 30;

			
		}
		
	}
	
	void ThumbnailError(string error) {
		Debug.Log("Thumbnail loading failed: " + error);
	}
	
	void Update () {
		if(isRecording){
			
			if(levelManager.isBallSpawned){
				if(!firstShotTaken){
					Everyplay.SharedInstance.TakeThumbnail();
					nextRandomShotTime = Time.time + UnityEngine.Random.Range(1f,5f);
					firstShotTaken = true;
				} else {
					if(Time.time > nextRandomShotTime){
						Everyplay.SharedInstance.TakeThumbnail();
						nextRandomShotTime = Time.time + UnityEngine.Random.Range(1f,5f);
					}
				}
				
			}
			
		}
	}
	
	public void StartRecording(){
		
		if(!Everyplay.SharedInstance.IsRecordingSupported()){
			return;
		}
		
		if(!SingletonMonoBehaviour<FPProgressManager>.singleton.everplayEnabled){
			return;
		}
	
		Everyplay.SharedInstance.StartRecording();
	}
	
	public void StopRecording(){
		
		if(!isRecording){
			return;
		}
		
		Everyplay.SharedInstance.StopRecording();
	}
	
	
	public void ShowShareReplay(){
		
		if(isRecordingFinished || isRecording){
			
			Vector3 newPos = shareReplayTransform.localPosition;
			newPos.y = -3.126245f;
			HOTween.To(shareReplayTransform,1.2f,"localPosition",newPos);
			
		}
		
	}
	
	public void PlayLastRecording(){
		
		Everyplay.SharedInstance.PlayLastRecording();
	}
	
	public void ShareLastRecording(){
		
		Everyplay.SharedInstance.ShowSharingModal();
		
	}

	
}
