/*
 * Destroys its own object once its ParticleSystem is no longer alive, or on the first Update if it
 * has none.
 */
using UnityEngine;

public class BirdHitParticleController : MonoBehaviour {

    private ParticleSystem _particleSystem;

    void Start()
    {
        _particleSystem = this.gameObject.GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (_particleSystem == null || !_particleSystem.IsAlive())
        {
            Destroy(this.gameObject);
        }
    }
}
