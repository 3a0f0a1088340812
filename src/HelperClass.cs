/*
 * Rounds an angle to whole degrees and returns true only for multiples of 90 from -270 to 270. For
 * example, 89.6 passes and 360 does not.
 */
using UnityEngine;

public class HelperClass {

    public static bool EulerInRange(float zAngle)
    {
        int rounded = Mathf.RoundToInt(zAngle);

        if (rounded == 0|| rounded == 90 || rounded == -90 || rounded == -180 || rounded == 180 || rounded == 270 || rounded == -270)
        {
            return true;
        }
        return false;
    }
}
