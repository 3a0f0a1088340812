/*
 * Turns its transform about local z by 90 degrees per swipe, with the sign flipped when inverse is
 * set, by lerping the angle in a coroutine. ready blocks new turns until the current one ends.
 * Reset cuts any turn short and returns to the base rotation in 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class LaserRotator : MonoBehaviour {


    Transform mTransform;

   public bool inverse;

    int inverseHelper = 1;

    public float lenghtRotation = 0.5f;

    Vector3 normalCubeRotation = new Vector3(0, -180, 0);

	bool ready = true;

    void Awake()
    {
        mTransform = transform;
        if (inverse)
        {
            inverseHelper = -1;
        }
    }
    
    public void RotateRight()
    {
		if (!ready)
			return;

        StopAllCoroutines();
		StartCoroutine(FadeRotation(transform.localEulerAngles.z, transform.localEulerAngles.z + 90 * inverseHelper, 1.0f, false));
    }



	
    public void RotateLeft()
    {

		if (!ready)
			return;

         StopAllCoroutines();
        StartCoroutine(FadeRotation(transform.localEulerAngles.z, transform.localEulerAngles.z - 90 * inverseHelper,1.0f, false));
    }


	public void Reset()
	{
		StopAllCoroutines();
		StartCoroutine (FadeRotation (transform.localEulerAngles.z, normalCubeRotation.z, 0.1f, true));
	}

    IEnumerator FadeRotation(float start, float end, float length = 1, bool reset = false)
    {

		// A length of exactly 1, the default, is replaced by lenghtRotation (0.5 s unless set), so
		// swipe turns take that long.
		if(length == 1)
			length = lenghtRotation;


		ready = false;


		Vector3 euler =mTransform.localEulerAngles;
        float i = 0.0f;

        while (i <= 1.0f)
        {

            euler.z = Mathf.Lerp(start, end, i);
            mTransform.localEulerAngles = euler;
            yield return null;
            i += Time.deltaTime * (1.0f / length);
        }
        
        euler.z = end;
		// A reset writes the whole base rotation (0, -180, 0), not just z.
		if (!reset) {
			mTransform.localEulerAngles = euler;
		} else {
			mTransform.localEulerAngles = normalCubeRotation;
		}

		ready = true;
    }
}
