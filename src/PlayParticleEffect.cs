/*
 * Plays particles with a one-shot sound, or starts the Rocket's Die coroutine.
 */
using UnityEngine;

public class PlayParticleEffect : MonoBehaviour {

    public ParticleSystem ParticleMe;
    public AudioClip PiepPiep;
    public AudioSource AudioSource1;
    public Rocket RocketScript;

	public void PlayParticle () {
        ParticleMe.Play();
        AudioSource1.PlayOneShot(PiepPiep);
    }

    public void TötlicheFracht()
    {
        // Started by name, so Rocket needs a coroutine named Die.
        RocketScript.StartCoroutine("Die");
    }
}
