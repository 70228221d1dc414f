/*
 * Empty component whose text-change handler and lifecycle methods do nothing.
 */
using UnityEngine;

public class FPTextInputInviteCode : MonoBehaviour {
    
    public FPTextInputInviteCode()
	{
	}

	void Start () {
	}
	
	void Update () {
	}

    public void OnTextInputChange(tk2dUITextInput textInput) {
    }
}
