/*
 * Spawns a hit effect under HitEffectParent and plays the hit sound once.
 */
using UnityEngine;

public class worker : MonoBehaviour
{
    public Transform HitEffect;
    public Transform HitEffectParent;
    public AudioClip MobHit;
    public AudioSource CamSource;

    public void PlayParticle()
    {
        Transform hitEffect = Instantiate(HitEffect, HitEffectParent.position, Quaternion.identity);
        hitEffect.parent = HitEffectParent;

        CamSource.PlayOneShot(MobHit);
        // Removes only this component, so PlayParticle runs once per instance.
        Destroy(this);
    }
}
