using UnityEngine;

public class ParticleCollisionHandler : MonoBehaviour
{
    ParticleSystem particleSystem;
    void Start()
    {
        // The ParticleSystem must be on the same GameObject.
        particleSystem = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Any particle collision stops the system; the colliding object is not checked.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        // Stop the particle system when a collision with the ground occurs
        particleSystem.Stop();
    }
}
