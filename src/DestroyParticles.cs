/*
 * Destroys its own game object once the particle system's start lifetime plus grace seconds have
 * passed after Start; for example, 2 + 0.5 gives 2.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class DestroyParticles : MonoBehaviour {

    public float grace;
    public ParticleSystem particles;

    void Start()
    {
        float timeToDie = particles.startLifetime;
        StartCoroutine(DestroyIn(timeToDie+grace));
    }

    IEnumerator DestroyIn(float timeToDie)
    {
        yield return new WaitForSeconds(timeToDie);
        Destroy(gameObject);
    }
}
