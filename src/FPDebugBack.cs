using UnityEngine;

public class FPDebugBack : MonoBehaviour
{
	public FPDebugBack()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
		
	/// <summary>
	/// Loading by name needs DebugLevelSelect to be listed in the build settings.
	/// </summary>
	void OnGUI()
	{
		if( GUI.Button( new Rect( 10, 70, 50, 30 ), "Back" ) )
		{
			Application.LoadLevel ("DebugLevelSelect");
		}
	}
}
