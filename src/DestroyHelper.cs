/*
 * Sends a kill request to whichever script is assigned and reports whether one handled it. Pop-up
 * items fail without the flag; otherwise the laser dies first and the bug shatters only when no
 * laser is assigned.
 */
using UnityEngine;

public class DestroyHelper : MonoBehaviour
{

    public ItemPopUp popUpScript;
    public LaserCube laserScript;
    public BugE bugeScript;

    public bool DieItem()
    {
        if (this.popUpScript != null)
        {
            this.popUpScript.Fail(false);
            return true;
        }
        return false;
    }

    public bool DieElse()
    {
        if (this.laserScript != null)
        {
            this.laserScript.Die();
            return true;
        }
        if (this.bugeScript != null)
        {
            this.bugeScript.BugeZerberst();
            return true;
        }
        return false;
    }
}
