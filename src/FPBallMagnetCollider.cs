/*
 * Trigger callbacks test for the Goal tag on entering and the FingerMagnet tag on leaving, but
 * both branches have empty bodies.
 */
using UnityEngine;

public class FPBallMagnetCollider : MonoBehaviour
{
	void Start ()
	{
    }
    
    void Update ()
	{
    }
	
    private void OnTriggerEnter2D(Collider2D other)
    {
		if(other.transform.CompareTag("Goal"))
		{
		}
    }
	
	private void OnTriggerExit2D(Collider2D other)
    {
		if(other.transform.CompareTag("FingerMagnet"))
		{
		}
    }
}
