/*
 * Plays a particle system whenever its object is enabled and deactivates the object once no
 * particles remain, so it can be re-enabled later for another burst.
 */
using UnityEngine;

public class DisableParticlesAtEnd : MonoBehaviour {
    ParticleSystem particles;

	public void SetColours(Color colour) {
		particles.GetComponent<Renderer>().material.color = colour;
	}

	void Awake() {
		particles = GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        if (!particles)
        {
            particles = GetComponent<ParticleSystem>();
        }

        particles.Play();
    }

	void Update() {
        if (particles.IsAlive() == false)
        {
            particles.Stop();
            gameObject.SetActive(false);
        }
	}
}
