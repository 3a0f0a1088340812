/*
 * Handles the bug's trigger zones, with what happens on contact chosen by EbugTriggerType. It runs
 * on every physics step while the overlap lasts, so branches that don't deactivate this object can
 * fire again on later steps. Land, Zerberster and Hide zones shatter or hide the bug when they
 * meet the player's vehicle, bullets, hide zones or a big player. Zerberster zones also break
 * visible, non-static floor cubes into broken-cube effects, and HelpTrigger zones react to
 * hazards, player attacks and help tags. Several branches clear HitedByPlayer or PlayHitEffect
 * before BugeZerberst, which marks how the death counts.
 */
using UnityEngine;

public class EBugTrigger : MonoBehaviour
{
    public enum EbugTriggerTypes
    {
        Hide = 0,
        Land = 1,
        HelpTrigger = 2,
        Zerberster = 3
    }

    public BugE BugScript;
    public bool CanInteract;
    public GameObject BrokenCube;
    public EbugTriggerTypes EbugTriggerType = EbugTriggerTypes.Land;

    private void OnTriggerStay(Collider other)
    {
        if (this.EbugTriggerType == EbugTriggerTypes.Land && other.CompareTag("Copter"))
        {
            this.BugScript.PlayHitEffect = false;
            this.BugScript.HitedByPlayer = false;
            
            this.BugScript.BugeZerberst();
        }
        if (this.EbugTriggerType == EbugTriggerTypes.Zerberster)
        {
            if (other.CompareTag("Kugel"))
            {
                this.BugScript.HitedByPlayer = false;
              
                this.BugScript.BugeZerberst();
                gameObject.SetActive(false);
            }
            if (other.CompareTag("EbugAbschüttelNicht"))
            {
            }
            // Breaks a floor cube: the cube above is released first, a broken-cube effect spawns
            // at its place, and then the cube is removed through DeleteInstant.
            if (other.CompareTag("Boden") && !other.name.Contains("PressCube") && other.gameObject.layer == 8)
            {
                CubeScript cube = other.GetComponent<CubeScript>();
                if (cube == null || cube.isStaticCube || !cube.isVisible || !other.gameObject.activeInHierarchy)
                {
                    return;
                }
                cube.CheckForGravity();
                StaticManager.brokenCubePool.FastInstantiate(other.transform.position, other.transform.rotation, null);

                cube.DeleteInstant();
            }
        }
        if (this.EbugTriggerType == EbugTriggerTypes.Hide)
        {
            if (other.CompareTag("HideTrigger"))
            {
                this.BugScript.Hide();
                gameObject.SetActive(false);
            }
            else if (other.CompareTag("Worker") || other.CompareTag("Player"))
            {
                if (StaticManager.globalPlayerScript.isBig)
                {
                    this.BugScript.BugeZerberst();
                    gameObject.SetActive(false);
                }
            }
        }
        if (this.EbugTriggerType == EbugTriggerTypes.HelpTrigger)
        {
            if (other.CompareTag("EbugKaputt"))
            {
                print("Kaputt");
                this.BugScript.HitedByPlayer = false;
                this.BugScript.BugeZerberst();
            }
            if (other.CompareTag("EbugGap"))
            {
                this.BugScript.StartCoroutine("Plums");
                gameObject.SetActive(false);
            }
        }
        if (this.EbugTriggerType == EbugTriggerTypes.HelpTrigger)
        {
            if (other.CompareTag("EbugAbschüttel"))
            {
                this.BugScript.CanAbschüttel = true;
            }
            // Player attacks shatter the bug. The tank trigger also kills the player, rockets skip
            // the hit effect, and bullets remove themselves. If the bug survives BugeZerberst, the
            // attack's ZerberstLaser is told through SubmitVerreckt.
            if (other.CompareTag("PlayerZerberst") || other.CompareTag("Fire"))
            {
                if (other.CompareTag("PlayerZerberst") && other.name.Contains("TankTrigger"))
                {
                    this.BugScript.HitedByPlayer = false;
                    other.GetComponent<ZerberstLaser>().PlayerScript.Verreckt();
                }
                if(other.name.Contains("Rocket"))
                {
                    this.BugScript.PlayHitEffect = false;
                }
                this.BugScript.BugeZerberst();
                if (other.CompareTag("Fire"))
                {
                    other.GetComponent<BulletScript>().SelfDestruct();
                }
                if (!this.BugScript.isDead)
                {
                    other.GetComponent<ZerberstLaser>().SubmitVerreckt();
                }
                gameObject.SetActive(false);
            }
            // Help tags and supporting floor cubes start the bug's Switch routine; EbugHelpOben
            // and a cube with HasTop set mark the bug as having a top.
            if (this.CanInteract)
            {
                if (other.CompareTag("EbugHelp"))
                {
                    this.BugScript.StartCoroutine("Switch");
                }
                if (other.CompareTag("EbugHelpOben"))
                {
                    this.BugScript.HasTop = true;
                    this.BugScript.IsOben = true;
                    this.BugScript.StartCoroutine("Switch");
                }
                if (other.gameObject.layer == 8 && other.CompareTag("Boden"))
                {
                    if (other.GetComponent<CubeScript>().HasTop)
                    {
                        this.BugScript.HasTop = true;
                    }
                    this.BugScript.StartCoroutine("Switch");
                }
            }
        }
    }
}
