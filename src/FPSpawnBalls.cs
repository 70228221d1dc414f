/*
 * Fires pooled balls from a spawn point toward a direction marker, spawnPerSecond times a second,
 * until maxSpawn balls have spawned. Each spawn updates the progress mask. One coroutine started
 * in Start does all the work; while shouldSpawn is false it waits at the same rate without
 * counting, so other scripts such as the tutorial runner control when balls flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class FPSpawnBalls : MonoBehaviour {

    /// <summary>
    /// ball prefab
    /// </summary>
    public Transform transformPrefabBall = null;

    /// <summary>
    /// the location of spawn
    /// </summary>
    public Transform transformSpawnLocation = null;

    /// <summary>
    /// the direction of spawn
    /// </summary>
    public Transform transformSpawnDirection = null;

    public int maxSpawn = 600;
    private int currSpawn = 0;

    private float spawnForce = 500f;
    private float force = 0;
    private Vector2 spawnDirection = new Vector2(0, 0);


    public float spawnPerSecond = 5f;

    public FPMaskProgress maskProgress = null;

    public bool shouldSpawn = false;
    private AudioClip sfxSpawn;


	void Start () {      
        sfxSpawn = SoundManager.LoadFromGroup("ballSpawn");

        Vector3 diff = transformSpawnDirection.position - transformSpawnLocation.position;
        spawnDirection =  new Vector2(diff.x, diff.y);
        // Force grows with the distance between the two markers before the direction is
        // normalized. For example, markers 2 units apart give 500 × 2 = 1000 along a unit vector.
        force = spawnForce * spawnDirection.magnitude;
        spawnDirection = spawnDirection / spawnDirection.magnitude;

        StartCoroutine(SpawnBalls());
	}

    void Update()
    {
        
    }

    IEnumerator SpawnBalls()
    {
        // The loop condition is checked after each pass, so the loop ends once currSpawn reaches
        // maxSpawn; idle passes do not add to the count.
        do
        {
            if (!shouldSpawn) {
                yield return new WaitForSeconds(1f / spawnPerSecond);
                continue;
            }

            // In the editor, direction and force are recomputed for every ball, so moving the
            // markers during play takes effect; builds keep the values from Start.
            if (Application.isEditor)
            {
                Vector3 direction = transformSpawnDirection.position - transformSpawnLocation.position;
                spawnDirection =  new Vector2(direction.x, direction.y);
                force = spawnForce * spawnDirection.magnitude;
                spawnDirection = spawnDirection / spawnDirection.magnitude;
            }

            Transform ball = PoolManager.Pools["Balls"].Spawn(transformPrefabBall);
            ball.position = transformSpawnLocation.position;
            ball.parent = transformSpawnLocation;

            ball.GetComponent<Rigidbody2D>().AddForce(spawnDirection * force);

            currSpawn++;

            // Fraction spawned so far, e.g. 150 of 600 gives 0.25.
            maskProgress.SetProgress((float)currSpawn / (float)maxSpawn);

            if (sfxSpawn != null) {
                SoundManager.PlaySFX(sfxSpawn, 0.35f);
            }

            yield return new WaitForSeconds(1f / spawnPerSecond);
        }
        while (currSpawn < maxSpawn);
    }

    public bool IsSpawnEnded()
    {
        // True only once the counter equals maxSpawn.
        return currSpawn == maxSpawn;
    }

    void OnDrawGizmos()
    {
    }


}
