/*
 * Runs a trap cube that, while enabled, detaches its main object from the cube, tags it Trapbox
 * and plays its laser animations. Swipes or the A and D keys turn the lasers through LaserRotator.
 * StartLaser and StopLaser show or hide the two beam objects and start or fade the alert sound.
 * Die awards points and shatters the cube, and NormalOver returns the main object to the cube as
 * floor (Boden, layer 8). isDead gates most actions, and OnEnable and OnDisable subscribe and
 * unsubscribe the swipe handler.
 */
using UnityEngine;
using System.Collections;

public class LaserCube : MonoBehaviour
{
    
    public float RotationX;
    public Animation MyAnimation;
    public GameObject MainObj;
	public GameObject NormalCube;
	public Transform MyParent;
	public CubeScript MyCubeScript;
	Vector3 normalCubeRotation = new Vector3(90, 0, 0);

	public Animation Ani1;
	public Animation Ani2;
	public GameObject BrokenCube;

	public AudioSource MyAudio;

	public Transform Root;
	public float RotationEuler;
	public float ShouldRotationEuler;


	float anispeed = 1;
	float pendelspeed = 0.3f;
	public AudioClip Alert;

	public LaserRotator rotateScript;

	bool fadeout = false;
	public bool isDead;




	void Update()
	{
		if (isDead)
			return;

		if (Input.GetKeyDown (KeyCode.A)) {
			SwipeRight ();
		}

		if (Input.GetKeyDown (KeyCode.D)) {
			SwipeLeft ();
		}

	}


	public ItemGravityZerberst zerberstScript;
	float last;

    /// <summary>
    /// isDead is set only after StopLaser, which returns early on a dead cube, so the beams and
    /// sound still stop. The guard keeps the points from being added twice.
    /// </summary>
    public void Die()
    {

        if (isDead)
            return;


		StaticManager.globalPlayerScript.AddPlus25 ();
		MyAnimation.Stop ("AllLaser");
		StopLaser ();
		zerberstScript.DieNow ();
		isDead = true;

    }
    

  
    /// <summary>
    /// Lerps the volume over about length seconds; with 0.2, i grows by deltaTime × 5 each frame.
    /// The loop can end short of 1, so end is set afterward.
    /// </summary>
    IEnumerator FadeVolumeOut(float start, float end, float length)
	{
		float i = 0.0f;
		while (i <= 1.0f)
		{
			MyAudio.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForEndOfFrame();
			i += Time.deltaTime*(1.0f/length);
		}
		MyAudio.volume = end;
	}


    /// <summary>
    /// Ignored once the player is dead. StopAllCoroutines ends any volume fade here, while the turn
    /// runs in LaserRotator's own coroutine and is unaffected.
    /// </summary>
    public void SwipeRight()
    {
		if (StaticManager.globalPlayerScript.isDead)
			return;

        StopAllCoroutines();
		rotateScript.RotateRight ();
    }


	public void SwipeLeft()
	{
		if (StaticManager.globalPlayerScript.isDead)
			return;
		StopAllCoroutines();
		rotateScript.RotateLeft ();
	}

	void On_SwipeEnd(Gesture gesture){
		if (gesture.swipe == EasyTouch.SwipeType.Right) {
			SwipeRight ();
		}

		if (gesture.swipe == EasyTouch.SwipeType.Left) {
			SwipeLeft ();
		}

	}

    void Start()
    {
        MyAnimation["AllLaser"].speed = anispeed;
        Ani1["Laser"].speed = anispeed;
        Ani2["Laser"].speed = anispeed;
    }

    void PlayLasers()
    {
        Ani1["Laser"].speed = anispeed;
        Ani2["Laser"].speed = anispeed;
        Ani1.Play("Laser");
        Ani2.Play("Laser");
    }

	public void StartLaser()
	{
        if (isDead)
            return;
        // A fade left by an earlier StopLaser is ended and the volume restored. Stopping and
        // unmuting before Play restarts the alert sound from the beginning even if it was already
        // playing.
        StopAllCoroutines();
        MyAudio.volume = 1;
        MyAudio.Stop();
        MyAudio.mute = false;
		MyAudio.enabled = true;
        MyAudio.Stop();
		MyAudio.Play ();

		Ani1.gameObject.SetActive (true);
		Ani2.gameObject.SetActive (true);
		PlayLasers ();
    }
    
    /// <summary>
    /// Fades the sound over 0.2 s, hides both beams and turns the rotator back to its base angle.
    /// </summary>
    public void StopLaser()
    {
        if (isDead)
            return;
        StartCoroutine (FadeVolumeOut (1, 0, 0.2f));

        Ani1.gameObject.SetActive (false);
		Ani2.gameObject.SetActive (false);
		rotateScript.Reset ();
	}

	public void Normal()
	{
		NormalOver (true);
	}

	public void ResetAnis()
	{
		ResetAnimation1 ("Laser");
		ResetAnimation2 ("Laser");
		ResetAnimation ("AllLaser");
	}

	void ResetAnimation(string ani)
	{
		if (MyAnimation == null || MyAnimation[ani] == null)
			return;
		MyAnimation.Rewind();
		MyAnimation.Play(ani);
		MyAnimation.Sample();
		MyAnimation.Stop();
	}

	void ResetAnimation1(string ani)
	{
		if (Ani1 == null || Ani1[ani] == null)
			return;
		Ani1.Rewind();
		Ani1.Play(ani);
		Ani1.Sample();
		Ani1.Stop();
	}

	void ResetAnimation2(string ani)
	{
		if (Ani2 == null || Ani2[ani] == null)
			return;
		Ani2.Rewind();
		Ani2.Play(ani);
		Ani2.Sample();
		Ani2.Stop();
	}

	public void ReplaceNow(){
		MyCubeScript.ReplaceWithTileCube ();
	}

	public void NormalOver(bool replace)
	{
        if (isDead)
            return;
        // True means the cube is replaced by a tile cube and then deleted. The pool reset passes
        // false, which only restores the floor tag and layer.
        if (replace)
        {
            MyCubeScript.ReplaceWithTileCube();
        }

        MainObj.transform.parent = MyParent;

		MainObj.tag = "Boden";
		MainObj.layer = 8;
        isDead = true;

        gameObject.SetActive(false);
        if(replace)
            MyCubeScript.DeleteInstant();
    }

    /// <summary>
    /// Each enable starts a fresh trap. The main object is taken off the cube, turned to y -180 and
    /// retagged Trapbox on layer 0, so it no longer counts as floor. The sound stays disabled until
    /// StartLaser, and the swipe handler is subscribed.
    /// </summary>
    void OnEnable()
	{
        isDead = false;
        ResetAnis ();
        StaticManager.globalPlayerScript.PlayCaution ();
        MyParent = MyCubeScript.MainObject;

		MainObj.transform.parent = null;

        MainObj.transform.rotation = Quaternion.Euler(new Vector3(0, -180, 0));

        MainObj.tag = "Trapbox";
		MainObj.layer = 0;
		MyAudio.enabled = false;
		MyAnimation.Play ("AllLaser");
        MyAudio.volume = 1;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;

}
	void UnsubscribeEvent() {
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;

	}

	/// <summary>
	/// Unsubscribing here stops a disabled cube from reacting to swipes. Removing an absent handler
	/// from a C# event is harmless, so OnDestroy can repeat it.
	/// </summary>
	void OnDisable()
	{
        isDead = true;
        MyAudio.enabled = false;
        UnsubscribeEvent ();
	}

	void OnDestroy(){
		UnsubscribeEvent ();
	}
}
