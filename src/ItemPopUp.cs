/*
 * Makes a pickup item appear, keeps it attached to the floor piece under it, and removes it when
 * the player collects it or it fails. Show plays a spawn clip and marks the item showing after
 * 0.15 s. ShowInstant shows it at once and runs Correct2, which each frame calls CheckGrip to
 * raycast toward the z axis, align the item to the floor it hits and reparent it there while tiles
 * rotate. Trigger contacts lead to Menu.AddGem, Fail or SilentFail, and every removal ends in
 * StaticManager.TryToDestroy. The Alive, showing and Failed flags keep Hide, FailHide and Fail
 * from acting twice per use, and OnFastDestroy clears them all for the next use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ItemPopUp : MonoBehaviour, IFastPoolItem
{

    public PoolDing poolItem;
    /// <summary>
    /// Cleared when Hide or FailHide starts. While it is false, trigger contacts are ignored and
    /// the Correct2 loop ends.
    /// </summary>
    public bool Alive = true;
    public GameObject Model;

    public Menu MenuScript;

    public GameObject Parasite;
	public bool ParasiteSpawn = false;
	public ParticleSystem ZerberstParticle;

    public GameObject Shadow;
	public string HideAnimation = "Inplosion";
    public Transform MyCube;

    public Animation MyAnimationModel;


    public GameObject ForceTrigger;

    public Transform RootBone;

	/// <summary>
	/// When set, touching a layer-8 floor collider removes the item silently.
	/// </summary>
	public bool isBrokenCube = false;
	public enum ItemTypes {Gama, Evil, ItemForce, Sandwich,Rain, GreenItem, FireSuit, Normalo,TankSuit,AirSuit, BlackMesa, Blue, Red, Rocket, TimeSuit , FillUp_Red, FillUp_Blue, FillUp_Gold, FillUp_Yellow, FillUp_Violett}
	/// <summary>
	/// Becomes true 0.15 s after Show, or at once in ShowInstant. Fail, Hide and FailHide do
	/// nothing while it is false.
	/// </summary>
	public bool showing = false;

    public GameObject PickUpNote_ParticleObject;
    public Hinzieh HinziehScript;
    public Tile mTileScript = null;
    public ItemTypes ItemType;

	public bool Colorieren;

	public ParticleSystem Effect1;
	public ParticleSystem Effect2;
	public ParticleSystem Effect3;
	public ParticleSystem ParticleStopOnHide;

	/// <summary>
	/// Fill-up items are hidden by CheckForContainer, and Show removes them unless
	/// globalPlayerScript.isVerwandelt is set.
	/// </summary>
	public bool isFillUp = false;
	/// <summary>
	/// While set, Fail only sets Failed, Fail-tagged contacts are ignored and the Correct2 loop
	/// stops.
	/// </summary>
	public bool isHinzieh = false;
	public bool showedInstant = false;
    public float angle = 0;

	private bool FailSoundPlayed = false;
	public bool Failed = false;
	/// <summary>
	/// Set by Fail for the types that take the FailHide path, so the HideNow path is skipped. It is
	/// cleared only in OnFastDestroy.
	/// </summary>
	public bool nichtnormalitem = false;
    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    /// <summary>
    /// Ends coroutines left over from the previous use and re-arms the one-time fail sound.
    /// </summary>
    public void OnFastInstantiate()
    {
        StopAllCoroutines();
        FailSoundPlayed = false;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }

    IEnumerator CheckTopCoroutine()
    {
        yield return new WaitForSeconds(0.3f);
        CheckTop(1);
        CheckTop(0.5f);

    }

    /// <summary>
    /// Finds an item sitting inside a floor cube: a layer-8 Boden collider whose transform is at
    /// the item's position (Unity's Vector3 == allows a tiny tolerance). The first such match
    /// removes the item and returns true.
    /// </summary>
    private bool CheckTop(float radius)
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.CompareTag("Boden") && hit.gameObject.layer == 8)

                if (hit.transform.position == transform.position)
                {

                    SilentFail();
                    return true;


                }


        }
        return false;
    }

	/// <summary>
	/// Builds a Slot from the local position and the instance id. If the tile lists an item at that
	/// position but not this slot, another item holds the spot and this one is removed. A null tile
	/// skips the check.
	/// </summary>
	public void CheckPosition(){

		Slot s = new Slot ();
		s.pos = transform.localPosition;
		s.id = gameObject.GetInstanceID ();
		if  ((mTileScript != null) && mTileScript.ContainsItemVector (s.pos) && !mTileScript.ContainsItemSlot(s)) {
			SilentFail ();
		
		}
	}

	/// <summary>
	/// Rewind, Play, Sample and Stop pose the model at the clip's first frame and leave it stopped.
	/// A clip missing from the Animation is skipped.
	/// </summary>
	void ResetAnimation(string ani)
	{
		if (MyAnimationModel[ani] == null)
			return;
		
		MyAnimationModel.Rewind();
		MyAnimationModel.Play(ani);
		MyAnimationModel.Sample();
		MyAnimationModel.Stop();
	}

    public void ShowInstant()
    {

		// An item whose rounded world height is 0 is removed without being shown. For example, y =
		// 0.4 rounds to 0 and is removed, while y = 0.6 rounds to 1 and is shown.
		if (Mathf.RoundToInt (transform.position.y) == 0) {
			SilentFail ();
			return;
		}
		ResetAllAnimations ();
		showedInstant = true;
		showing = true;
        Model.SetActive(true);
        MyAnimationModel.Play("Idle");
        Shadow.SetActive(true);
        if (gameObject.activeInHierarchy)
            StartCoroutine(Correct2());

        CheckGrip();
        CorrectInstantPos();
    }

    /// <summary>
    /// Snaps the item to one of four points on a unit cross around its parent's origin, keeping z,
    /// and turns it so its up points away from the centre. For example, local (0.8, 0.2, 5) has x
    /// rounding to 1 and y to 0, so it becomes (1, 0, 5) with a z angle of -90. The second block
    /// then sees y = 0 and skips. Positions where both x and y, or neither, round to non-zero are
    /// left unchanged.
    /// </summary>
    void CorrectInstantPos()
    {

        if (Mathf.Round(transform.localPosition.x) != 0)
            if (Mathf.Round(transform.localPosition.y) == 0)
            {
                if (transform.localPosition.x > 0)
                {
                    transform.localPosition = new Vector3(1, 0, transform.localPosition.z);
                    transform.localEulerAngles = new Vector3(0, 0, -90);
                }
                else
                {
                    transform.localPosition = new Vector3(-1, 0, transform.localPosition.z);
                    transform.localEulerAngles = new Vector3(0, 0, 90);
                }
            }


        if (Mathf.Round(transform.localPosition.y) != 0)
            if (Mathf.Round(transform.localPosition.x) == 0)
            {
                if (transform.localPosition.y > 0)
                {
                    transform.localPosition = new Vector3(0, 1, transform.localPosition.z);
                    transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(0, -1, transform.localPosition.z);
                    transform.localEulerAngles = new Vector3(0, 0, 180);
                }
            }
    }

    /// <summary>
    /// Applies the turn that carries the current up onto the hit normal and keeps the rest of the
    /// orientation.
    /// </summary>
    void Ausrichten(RaycastHit hit)
	{
        transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
	}


	/// <summary>
	/// Snaps once after the frame ends. It then re-grips every frame while the global tile rotation
	/// component is active or the z angle fails HelperClass.EulerInRange, and stops once the item
	/// dies or isHinzieh is set.
	/// </summary>
	IEnumerator Correct2()
	{
        yield return new WaitForEndOfFrame();
        CorrectInstantPos();

        while ((StaticManager.globalTileRotation.isActiveAndEnabled || (!HelperClass.EulerInRange(transform.localEulerAngles.z))) && Alive && !isHinzieh)
        {
            CheckGrip();
            yield return new WaitForEndOfFrame();
        }

        yield return null;
	}

    /// <summary>
    /// Returns the point on the world z axis at the item's depth, so a ray from the item to it runs
    /// inward at right angles to z.
    /// </summary>
    Vector3 getMiddle()
    {
        Vector3 v = Vector3.zero;
        v.z = transform.position.z;
        return v;
    }

    /// <summary>
    /// The inward ray's first hit decides the item's fate: a Boden collider on layer 18 aligns the
    /// item's up to that surface, zeroes its local y angle and parents it to the hit's parent so it
    /// follows that piece, while any other first hit removes it. Any Boden hit on the outward ray
    /// means floor lies beyond the item, so it is removed. An item left without a parent is removed
    /// too, and the rest are snapped by CorrectInstantPos.
    /// </summary>
    void CheckGrip()
    {
        Vector3 dir = getMiddle() - transform.position;
        Ray middleRay = new Ray(transform.position, dir);
        Ray outwardRay = new Ray(transform.position, dir * -1);

        RaycastHit rayCastHit;

        if (Physics.Raycast(middleRay, out rayCastHit))
        {
            if (rayCastHit.transform.CompareTag("Boden") && rayCastHit.transform.gameObject.layer == 18)
            {       
                transform.rotation = Quaternion.FromToRotation(transform.up, rayCastHit.normal) * transform.rotation;
                Vector3 clamp = transform.localEulerAngles;
                clamp.y = 0;
                transform.localEulerAngles = clamp;

                if (StaticManager.printsEnabled)
                    Debug.DrawLine(middleRay.origin, rayCastHit.point, Color.cyan);

                transform.parent = rayCastHit.transform.parent;
            }
            else
            {
                StaticManager.TryToDestroy(gameObject, poolItem.myId);
            }

        }





        if (Physics.Raycast(outwardRay, out rayCastHit))
        {
            if (rayCastHit.transform.CompareTag("Boden"))
            {
                StaticManager.TryToDestroy(gameObject, poolItem.myId);
                return;
            }
        }
        if (transform.parent == null)
        {
            StaticManager.TryToDestroy(gameObject, poolItem.myId);
        }
        CorrectInstantPos();
    }

	/// <summary>
	/// Re-aligns to the same hit 30 times, 0.1 s apart, about 3 s in all.
	/// </summary>
	IEnumerator Correct(RaycastHit hit)
	{
		int i = 0;
		while (i < 30)
		{
			Ausrichten(hit);
			yield return new WaitForSeconds(0.1f);
				i++;
		}
	}

	/// <summary>
	/// Walks the clip states in enumeration order and returns the clip at that position. It returns
	/// null when the index is out of range.
	/// </summary>
	AnimationClip GetClipByIndex(int index)
	{
		int i = 0;
		foreach(AnimationState state in MyAnimationModel)
		{
			if(i == index)
			{
				return state.clip;
			}
			i++;
		}

		return null;
	}

	/// <summary>
	/// Sandwich items use their own clip set. Each reset leaves the first-frame pose of its clip,
	/// so the last clip present wins (SandwichSpawn or Idle), and the final Stop leaves nothing
	/// playing.
	/// </summary>
	void ResetAllAnimations()
	{
		MyAnimationModel.Stop();
		if (ItemType == ItemTypes.Sandwich) {


            ResetAnimation("PickUp");
            ResetAnimation("Die");
            ResetAnimation("Idle");
			ResetAnimation("SandwichSpawn");



		} else {
			ResetAnimation("Die");
			ResetAnimation("Inplosion");
			ResetAnimation("Active");
			ResetAnimation("Spawn");
			ResetAnimation("Idle");

		}

		MyAnimationModel.Stop();

	}

    /// <summary>
    /// Prepares the instance for reuse. Particle effects are switched back on, every flag returns
    /// to its start value and HinziehScript is destroyed. The item is hidden and moved to the
    /// origin under the pool parent, with its animations reset.
    /// </summary>
    public void OnFastDestroy()
    {

		StopAllCoroutines();



		if (ParticleStopOnHide != null)
			ParticleStopOnHide.gameObject.SetActive(true);

		if (Effect1 != null)
			Effect1.Play ();

		if (Effect2 != null)
			Effect2.Play ();

		if (Effect3 != null)
			Effect3.Play ();
        ForceTrigger.SetActive(true);
        Shadow.gameObject.SetActive(false);
        Alive = true;
		ParasiteSpawn = false;
		isBrokenCube = false;
		isFillUp = false;
		isHinzieh = false;
		Failed = false;
		nichtnormalitem = false;
		showing = false;
		mTileScript = null;
		showedInstant = false;

        if (HinziehScript != null)
        {
            Destroy(HinziehScript);
            HinziehScript = null;
        }
        Model.SetActive(false);

        transform.parent = StaticManager.globalPoolParent;
        transform.position = Vector3.zero;

        ResetAllAnimations();

    }

	/// <summary>
	/// Contacts count only while Alive. A Fail-tagged contact fails the item only when it is ahead
	/// of the player on z. A Player contact passes this item and its type to Menu.AddGem.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (Alive) {

			if (isBrokenCube && other.CompareTag ("Boden") && other.gameObject.layer == 8) {
				SilentFail ();	
			}

			if (!isHinzieh && other.CompareTag ("Fail")) {

				if (transform.position.z > StaticManager.globalPlayerTransform.position.z) {
					Fail (true);
				}
			}

			if (other.CompareTag ("Player")) {
				MenuScript = Camera.main.GetComponent<Menu> ();

				if (Colorieren) {
					MenuScript.Colorieren = true;
				}

				MenuScript.AddGem (ItemType, this);
			}

		}

	}



    public void PlayPickUpNote()
    {
		if (PickUpNote_ParticleObject != null && RootBone != null) 
		{
		}
        
    }

    public void DestroyMe(GameObject from)
    {
        StaticManager.TryToDestroy(gameObject, poolItem.myId);
    }

    /// <summary>
    /// Runs only while alive and showing. It bursts the particle, plays the fail sound once, hides
    /// the shadow and model, and removes the item one second later.
    /// </summary>
    public IEnumerator FailHide()
    {
        if (!Alive || !showing)
            yield break;

        Alive = false;

		if (ZerberstParticle != null)
			ZerberstParticle.Play ();


		// Cleared in OnFastInstantiate, so each use of an instance plays the fail sound at most once.
		if (!FailSoundPlayed)
		{
			MenuScript = Camera.main.GetComponent<Menu>();
			MenuScript.PlayFailSound ();
			FailSoundPlayed = true;
		}
        Shadow.SetActive(false);
        Model.SetActive(false);

        yield return new WaitForSeconds(1);

        SilentFail();
    }

    /// <summary>
    /// Removes the item at once, with no animation, sound or delay.
    /// </summary>
    public void SilentFail()
    {
        StaticManager.TryToDestroy(gameObject, poolItem.myId);
    }

    /// <summary>
    /// Failed is set first, so repeat calls return at once. Blue, Red, GreenItem, ItemForce and
    /// Gama items burst through FailHide. Every other type plays the hide clip and, if playgemsound
    /// is true, the gem sound. With isHinzieh set, only the flag changes.
    /// </summary>
    public void Fail(bool playgemsound)
    {

		if (Failed || !showing)
			return;
		
		Failed = true;

        if (!isHinzieh)
        {
            if (HinziehScript != null)
                HinziehScript.enabled = false;

			if (ItemType == ItemTypes.Blue || ItemType == ItemTypes.Red || ItemType == ItemTypes.GreenItem || ItemType == ItemTypes.ItemForce ||
			ItemType == ItemTypes.Gama) {		

				if(gameObject.activeInHierarchy)
		            	StartCoroutine("FailHide");
				
				nichtnormalitem = true;
            }
            
			if (!nichtnormalitem) 
			{
				HideNow ();
				if (playgemsound) 
				{
					MenuScript = Camera.main.GetComponent<Menu> ();
					MenuScript.PlayGemSound ();
				}
						
			}
        }
    }

	public void CheckForContainer(){
		
		if (isFillUp)
			HideNow ();
		
	}

    public void HideNow()
    {
		if (gameObject.activeInHierarchy)
        	StartCoroutine("Hide");
    }


    /// <summary>
    /// At 0 s the hide clip cross-fades in over 1 s and the force trigger turns off, at 0.5 s the
    /// particle effects stop, and at 1 s the item is removed. It does nothing unless the item is
    /// alive and showing, so a second start has no effect.
    /// </summary>
    public IEnumerator Hide()
    {
        if (Alive && showing)
        {
            Alive = false;
            Shadow.SetActive(false);

            MyAnimationModel.CrossFade(HideAnimation, 1);
            ForceTrigger.SetActive(false);

            yield return new WaitForSeconds(0.5f);

			if (ParticleStopOnHide != null)
				ParticleStopOnHide.gameObject.SetActive(false);

			if (Effect1 != null)
				Effect1.Stop ();

			if (Effect2 != null)
				Effect2.Stop ();

			if (Effect3 != null)
				Effect3.Stop ();

            yield return new WaitForSeconds(0.5f);
            StaticManager.TryToDestroy(gameObject, poolItem.myId);
        }
    }

	/// <summary>
	/// Because of this delay, contacts during the first 0.15 s of the spawn cannot fail or hide the
	/// item.
	/// </summary>
	IEnumerator ShowCycle()
	{
		yield return new WaitForSeconds(0.15f);
		showing = true;

    }

    

    /// <summary>
    /// Fill-up types pick their mesh by index: Red 0, Blue 1, Yellow 2, Gold 3, Violett 4, so
    /// FillUpModels needs five entries. Alive items then get their shadow, model and Effect3. The
    /// spawn clip and ShowCycle run only if ShowInstant did not already show the item.
    /// </summary>
    public void Show()
    {

		if (isFillUp && !StaticManager.globalPlayerScript.isVerwandelt)
			StaticManager.TryToDestroy (this.gameObject, poolItem.myId);

        if (ItemType == ItemTypes.FillUp_Red)
        {
            FillUpMeshRenderer.sharedMesh = FillUpModels[0];
        }

        if (ItemType == ItemTypes.FillUp_Blue)
        {
            FillUpMeshRenderer.sharedMesh = FillUpModels[1];
        }

        if (ItemType == ItemTypes.FillUp_Yellow)
        {
            FillUpMeshRenderer.sharedMesh = FillUpModels[2];
        }

        if (ItemType == ItemTypes.FillUp_Gold)
        {
            FillUpMeshRenderer.sharedMesh = FillUpModels[3];
        }

        if (ItemType == ItemTypes.FillUp_Violett)
        {
            FillUpMeshRenderer.sharedMesh = FillUpModels[4];
        }

        if (Alive)
        {

			if (Effect3 != null)
				Effect3.Play ();

            Shadow.SetActive(true);
			Model.SetActive(true);
			if (!showedInstant) 
			{
				if (gameObject.activeInHierarchy)
					StartCoroutine (ShowCycle ());

				if (ItemType == ItemTypes.Sandwich) {
					MyAnimationModel.Play ("SandwichSpawn");
				} else {
					MyAnimationModel.Play ("Spawn");
				}
			}
                
			if (ParasiteSpawn && gameObject.activeInHierarchy)
				StartCoroutine ("WaitForParasiteSpawn");
        }
    }

    /// <summary>
    /// Waits for the length of the Spawn clip, spawns a parasite from the pool at the model's pose,
    /// then fails this item without the gem sound.
    /// </summary>
    public IEnumerator WaitForParasiteSpawn()
    {
        yield return new WaitForSeconds(MyAnimationModel["Spawn"].length);
        {
			StaticManager.parasitePool.FastInstantiate(Model.transform.position, Model.transform.rotation, null);
            Fail(false);
        }
    }


    public Mesh[] FillUpModels;
    public SkinnedMeshRenderer FillUpMeshRenderer;
}
