using UnityEngine;

public class HelperClass {

    /// <summary>
    /// Rounds to the nearest degree and accepts only multiples of 90 between -270 and 270; 360 and
    /// values like 89.4 are rejected.
    /// </summary>
    public static bool EulerInRange(float zAngle)
    {
        int FloatValue = Mathf.RoundToInt(zAngle);

        if (FloatValue == 0|| FloatValue == 90 || FloatValue == -90 || FloatValue == -180 || FloatValue == 180 || FloatValue == 270 || FloatValue == -270)
        {
            return true;
        }
        return false;
    }
}
