using UnityEngine;
using PathologicalGames;

public class FPSpawnerView : MonoBehaviour {

    /// <summary>
    /// arrow shown on front of spawners
    /// </summary>
    public Transform arrowPivot = null;

    /// <summary>
    /// the location of spawn
    /// </summary>
    public Transform spawnLocation = null;

    /// <summary>
    /// the direction of spawn
    /// </summary>
    public Transform spawnLocationDirection = null;


	void Start () {      
        // atan(y2-y1, x2-x1)
        double angle = Mathf.Atan2(spawnLocationDirection.localPosition.y - spawnLocation.localPosition.y, spawnLocationDirection.localPosition.x - spawnLocation.localPosition.x) * 180 / System.Math.PI;
        Debug.Log("Angle: " + angle);

        arrowPivot.localEulerAngles = new Vector3(0f, 0f, (float)angle);
	}

    void Update()
    {
        
    }


}
