/*
 * A component whose start and per-frame callbacks have empty bodies.
 */
using UnityEngine;

public class FPBallPhysicsCombine : MonoBehaviour
{
	void Start () {
    }
    
    void Update () {
    }
}
