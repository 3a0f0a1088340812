/*
 * When a collider tagged Player enters, plays the named clip at the set speed and any particle
 * effect; with DeleteCollider set it also disables the trigger and detaches the animated object,
 * and with MissingCube also set it turns MainObject round and gives it a Rigidbody with drag 10.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
    public Animation Anim;
    public string AnimationString;
    public float animationspeed = 1f;
    public BoxCollider Collider1;
    public bool DeleteCollider;

    public Transform MainObject;

    public bool MissingCube;
    public ParticleSystem ParticleEffect;

    private void OnEnable()
    {
        // Re-enables the trigger on each enable, undoing the disable done after a hit.
        Collider1.enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Anim[AnimationString].speed = animationspeed;
            Anim.Play(AnimationString);
            if (ParticleEffect != null)
            {
                ParticleEffect.Play();
            }
            if (DeleteCollider)
            {
                Collider1.enabled = false;
                Anim.transform.parent = null;

                if (MissingCube)
                {
                    MainObject.rotation = Quaternion.Euler(0, -180, 0);
                    if (MainObject.GetComponent<Rigidbody>() == null)
                    {
                        MainObject.gameObject.AddComponent<Rigidbody>();
                    }
                    MainObject.GetComponent<Rigidbody>().drag = 10;
                }
            }
        }
    }
}
