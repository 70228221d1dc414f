using UnityEngine;
using PathologicalGames;

/// <summary>
/// The FPStarCollect class defines physics and logic for stars that start level uncollected / star can be collected by a ball
/// </summary>
public class FPStarCollect : MonoBehaviour {

    /// <summary>
    /// The particles after it has been collected
    /// </summary>
    public Transform collectStarParticlePrefab;

    private FPLevelManager levelManager;

    void Start()
    {
        // Needs an object tagged "Scripts" carrying FPLevelManager.
        levelManager = GameObject.FindGameObjectWithTag("Scripts").GetComponent<FPLevelManager>();
    }

    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.CompareTag("Ball")) {
            SelfCollected();
        }
    }

    void SelfCollected()
    {
        Transform starParticles = PoolManager.Pools["StarCollectParticles"].Spawn(collectStarParticlePrefab);
        // z of -1 puts the particles in front of the star.
        Vector3 endParticlePos = new Vector3(transform.position.x, transform.position.y, -1);
        starParticles.position = endParticlePos;

        // Hidden and its collider disabled instead of destroyed, so one star can only count once.
        GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0f);
        GetComponent<Collider2D>().enabled = false;
        
        levelManager.BallDidHitStar();
    }
}
