/*
 * Stops the sibling ParticleSystem on Awake with play-on-awake switched off, then puts the saved
 * play-on-awake setting back when this component is disabled; without a ParticleSystem it does
 * nothing.
 */
using UnityEngine;

public class PrewarmParticle : MonoBehaviour
{
    private ParticleSystem mParticleSystem;
    private bool savedState;

    void Awake ()
    {
        mParticleSystem = gameObject.GetComponent<ParticleSystem>();
        if (mParticleSystem == null)
        {
            return;
        }
        savedState = mParticleSystem.playOnAwake;
        mParticleSystem.playOnAwake = false;
        mParticleSystem.Stop();
    }

    void OnDisable()
    {
        if (mParticleSystem != null)
            mParticleSystem.playOnAwake = savedState;
    }
}
