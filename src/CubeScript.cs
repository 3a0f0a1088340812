/*
 * Drives one pooled floor cube through its life: reset on spawn, showing with a delayed visibility
 * flag, hiding or shattering, and return to the pool or deactivation. A cube with no supporting
 * cube below it steps one unit toward the centre of its ring (x or y toward 0) each time
 * ShouldCheck passes. A raycast toward the centre line decides whether something solid still holds
 * it. Cubes link through TopCube and BottomCube: removing or shattering a cube clears its top
 * neighbour's BottomCube and asks that neighbour to fall. Flags such as isVisible, showedOnce,
 * fading and faded gate which steps may run, and OnFastInstantiate clears them for reuse.
 */
using UnityEngine;
using System.Collections;

public class CubeScript : MonoBehaviour, IFastPoolItem
{
    /// <summary>
    /// Only Normal blocks run the spawn animation in Show and the die sequence in Hide; Trapbox is
    /// skipped in both.
    /// </summary>
    public enum BlockTypes
    {
        Normal = 0,
        Trapbox = 1
    }

    /// <summary>
    /// Set by Visible(true) and never cleared here; DeleteInstant and ResetPos do nothing for a
    /// cube that was never made visible.
    /// </summary>
    public bool showedOnce;
    public bool isFakeCube;
    public int countTest;
    public bool topCubeRoutine;
    public PoolDing poolItem;
    /// <summary>
    /// Index handed to the owning tile by ReplaceWithTileCube; reset to 0 on each pool spawn.
    /// </summary>
    public int replacedWithCube;
    public bool playCaution;
    public bool instiated;
    public bool deleteRigidbody;
    public bool isStaticCube;
    public GameObject MyMesh;
    public Transform Pivot;
    public Animation OldAnimations;
    public Transform MainObject;
    public Transform BallSpawn;
    /// <summary>
    /// The cube stacked on this one; DeleteInstant and CheckForGravity tell it that it lost its
    /// support.
    /// </summary>
    public Vector3 SavedPos;
    public Vector3 SavedRot;
    public bool isTopCube;
    public AudioClip FlashFlieldPopUp;
    public GameObject FlashField;
    public bool ShouldBlitzen;
    /// <summary>
    /// The cube this one rests on; while it is set, ShouldCheck refuses to let this cube fall.
    /// </summary>
    public GameObject BottomCube;
    public GameObject disableOnStart1;
    public BoxCollider MyCollider;
    public GameObject HelpBox1;
    public GameObject HelpBox2;
    public bool isSpikeBox;
    public bool HasTop;
    public BlockTypes BlockType;
    public GameObject TopCube;
    public RocketCube RocketScript;
    public bool isSpawnCube;
    public bool CubeVoraus;
    public bool SearchForCube;
    public GameObject ToDelete;
    public Collider Collider1;
    public Collider Collider2;
    public Animation anis;
    public string deadani;
    public PoolObj mPoolObj;
    public RotateEwig RotateScript;
    public bool CanZerberst;
    public bool zerbersted;
    public bool isShowed;
    public bool isVisible;
    /// <summary>
    /// Limits ShowField to one placement per spawn; cleared on pool spawn and return.
    /// </summary>
    private bool FieldAlreadyActive;
    public Tile mTileScript;
    /// <summary>
    /// Normal collider size; SetZerberstCollider shrinks it to the 100-unit size and
    /// OnFastInstantiate restores this one.
    /// </summary>
    private Vector3 standardBoxColliderSize = new Vector3(150f, 150f, 150f);
    private Vector3 zerberstedBoxColliderSize = new Vector3(100f, 100f, 100f);
    /// <summary>
    /// Sideways force used by Zerberst, applied toward +x or -x at random.
    /// </summary>
    private int sideforce = 355;
    private Rigidbody rig;
    public GameObject[] HelpTriggers;
    /// <summary>
    /// Local rotation applied on every pool spawn.
    /// </summary>
    private Vector3 localRotation = new Vector3(0f, -180f, -90f);
    private Vector3 normalRotation = new Vector3(0f, 180f, -90f);
    public bool fading;
    public bool faded;
    public bool waiting;
    /// <summary>
    /// Stops OnDrawGizmos from logging the same overlap every frame; cleared on pool spawn.
    /// </summary>
    private bool paused;
    public Animation MyAnimationModel;
    public bool hidePlayed;

    /// <summary>
    /// HelpBox2 is switched off only when HelpBox1 is assigned.
    /// </summary>
    public void DestroyHelp()
    {
        if (this.HelpBox1 != null)
        {
            this.HelpBox1.SetActive(false);
            this.HelpBox2.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the flash field under Vorlage, taking x and z from Vorlage's local position but
    /// keeping its own height. Works only while the cube is shown and visible and only once per
    /// spawn; Visible(false) puts the field back under this cube.
    /// </summary>
    public void ShowField(Transform Vorlage)
    {
        if (this.FlashField != null && this.isShowed && this.isVisible && !this.FieldAlreadyActive)
        {
            this.FlashField.transform.parent = Vorlage;
            this.FlashField.transform.localPosition = new Vector3(Vorlage.localPosition.x, this.FlashField.transform.localPosition.y, Vorlage.localPosition.z);
            this.FlashField.transform.localEulerAngles = Vector3.zero;
            this.FlashField.SetActive(true);
            this.FieldAlreadyActive = true;
        }
    }

    /// <summary>
    /// Pool spawn callback. Stops leftover coroutines such as pending fades or DeleteAfterTime,
    /// puts animations back to their first frame, and clears every state flag. The cube comes back
    /// hidden with a trigger collider, so it blocks nothing until Show or ShowInstant. A fake cube
    /// only gets its collider size and Die animation reset and keeps its other state.
    /// </summary>
    public void OnFastInstantiate()
    {
        StopAllCoroutines();
        if (this.MyCollider != null)
        {
            this.MyCollider.size = this.standardBoxColliderSize;
        }
        this.ResetAnimation("Die");
        if (this.isFakeCube)
        {
            return;
        }
        if (this.MyAnimationModel != null)
        {
            this.ResetAnimation(this.MyAnimationModel.clip.name);
        }
        this.topCubeRoutine = false;
        this.replacedWithCube = 0;
        this.DeleteTempTrigger();
        this.faded = false;
        if (this.disableOnStart1 != null)
        {
            this.disableOnStart1.SetActive(false);
        }
        this.FieldAlreadyActive = false;
        this.Visible(false);
        this.isShowed = false;
        this.hidePlayed = false;
        this.zerbersted = false;
        this.fading = false;
        this.paused = false;
        this.instiated = true;
        if (!this.isStaticCube)
        {
            if (this.MyMesh != null)
            {
                this.MyMesh.SetActive(false);
            }
        }
        else if (this.MyMesh != null)
        {
            this.MyMesh.SetActive(false);
        }
        if (this.MyCollider != null)
        {
            this.MyCollider.enabled = true;
            this.MyCollider.isTrigger = true;
        }
        // Scale and rotation are reset because Zerberst and fades may have changed the transform.
        transform.localScale = StaticManager.defaultSize;
        transform.localEulerAngles = this.localRotation;
        // Top cubes start the per-frame watcher that lets them fall once their support goes away.
        this.CheckTopCube();
    }

    /// <summary>
    /// Shows the cube without playing the spawn: the Spawn clip is set to 0.9 s with speed 0, so
    /// the model stays frozen in that pose. Unlike Show, visibility is set at once and there are no
    /// null checks, so MyMesh, MyCollider and a Spawn state must exist.
    /// </summary>
    public void ShowInstant()
    {
        this.Visible(true);
        this.isShowed = true;
        this.MyCollider.isTrigger = false;
        this.MyMesh.SetActive(true);
        transform.localScale = StaticManager.defaultSize;
        this.MyAnimationModel["Spawn"].time = 0.9f;
        this.MyAnimationModel["Spawn"].speed = 0f;
        this.MyAnimationModel.Play("Spawn");
        transform.rotation = StaticManager.globalTestCube.rotation;
    }

    public void ReplaceWithTileCube()
    {
        if (this.mTileScript != null)
        {
            this.mTileScript.ReactiveCube(this.replacedWithCube);
        }
    }

    /// <summary>
    /// Removes the Rigidbody that Zerberst adds, but only on cubes flagged deleteRigidbody.
    /// </summary>
    private void DeleteTempTrigger()
    {
        if (this.deleteRigidbody)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null)
            {
                Destroy(body);
            }
        }
    }

    /// <summary>
    /// A non-static cube that was shown at least once goes back under the global pool parent at its
    /// origin.
    /// </summary>
    public void ResetPos()
    {
        if (!this.isStaticCube && this.showedOnce)
        {
            transform.parent = StaticManager.globalPoolParent;
            transform.position = Vector3.zero;
            transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Pool return callback. Drops the neighbour links, stops coroutines, puts the flash field
    /// back, and destroys the Rigidbody that Zerberst added, so the cube is inert before reuse.
    /// </summary>
    public void OnFastDestroy()
    {
        if (this.mTileScript != null)
        {
            this.mTileScript.FixNullCubes();
        }
        StopAllCoroutines();
        this.HasTop = false;
        this.TopCube = null;
        this.BottomCube = null;
        this.isTopCube = false;
        this.HasTop = false;
        this.DeleteTempTrigger();
        if (this.TopCube != null)
        {
            this.TopCube.GetComponent<CubeScript>().SetGravity();
        }
        this.isShowed = false;
        this.instiated = false;
        this.hidePlayed = false;
        if (this.MyCollider != null)
        {
            this.MyCollider.enabled = true;
            this.MyCollider.isTrigger = true;
        }
        if (this.MyMesh != null)
        {
            this.MyMesh.SetActive(false);
        }
        transform.localScale = StaticManager.defaultSize;
        this.FieldAlreadyActive = false;
        if (this.rig != null)
        {
            Destroy(this.rig);
        }
        this.Visible(false);
        // Runs last because ResetPos needs showedOnce, which Visible(false) leaves set.
        this.ResetPos();
    }

    /// <summary>
    /// Shatters a visible cube only once. It plays the death animation, spins it, disables its
    /// colliders, detaches it from its parent and lets physics throw it. Random.Range(-1,1) &lt; 0
    /// picks left or right with about even odds, with a 45-degree turn and a sideways push of 355,
    /// plus impulses of 25 upward and forward.
    /// </summary>
    public void Zerberst()
    {
        if (!this.zerbersted && this.isVisible)
        {
            this.zerbersted = true;
            if (this.deadani != null && this.anis != null)
            {
                this.anis.Play(this.deadani);
            }
            if (this.RotateScript != null)
            {
                this.RotateScript.enabled = true;
            }
            if (this.Collider1 != null)
            {
                this.Collider1.enabled = false;
            }
            if (this.Collider2 != null)
            {
                this.Collider2.enabled = false;
            }
            if (this.ToDelete != null)
            {
                this.ToDelete.SetActive(false);
            }
            if (this.MyCollider != null)
            {
                this.MyCollider.isTrigger = true;
            }
            // Detached so the falling body is not moved along with its tile.
            transform.parent = null;
            if (this.rig == null)
            {
                this.rig = gameObject.AddComponent<Rigidbody>();
            }
            else
            {
                this.rig = GetComponent<Rigidbody>();
            }
            this.rig.interpolation = RigidbodyInterpolation.Extrapolate;
            this.rig.drag = 1f;
            this.rig.angularDrag = 1f;
            this.rig.mass = 2f;
            if (Random.Range(-1f, 1f) < 0f)
            {
                transform.Rotate(Vector3.up * 45f);
                this.rig.AddForce(Vector3.right * this.sideforce);
            }
            else
            {
                transform.Rotate(Vector3.up * -45f);
                this.rig.AddForce(Vector3.right * -this.sideforce);
            }
            this.rig.AddForce(Vector3.up * 25f, ForceMode.Impulse);
            this.rig.AddForce(Vector3.forward * 25f, ForceMode.Impulse);
        }
        // Runs even when the cube was already shattered or is invisible, so the cube above is
        // always released.
        this.CheckForGravity();
    }

    /// <summary>
    /// Called by the cube below when it disappears; once BottomCube is cleared, ShouldCheck can let
    /// this cube fall.
    /// </summary>
    public void IsNotTopCubeAnymore()
    {
        this.BottomCube = null;
        if (this.ShouldCheck(transform.localPosition))
        {
            this.SetGravity();
        }
    }

    /// <summary>
    /// Clears isVisible first, so ShouldCheck and Zerberst ignore this cube from here on. Then the
    /// cube above is released, and a non-static cube goes back through its PoolObj while a static
    /// one is just deactivated.
    /// </summary>
    public void DeleteInstant()
    {
        this.isVisible = false;
        if (!this.showedOnce)
        {
            return;
        }
        if (this.TopCube != null)
        {
            this.TopCube.GetComponent<CubeScript>().IsNotTopCubeAnymore();
        }
        if (!this.isStaticCube)
        {
            this.mPoolObj.FastDistroy();
        }
        else if (this.isStaticCube)
        {
            gameObject.SetActive(false);
        }
        else
        {
            StaticManager.TryToDestroy(gameObject, this.poolItem.myId);
        }
    }

    /// <summary>
    /// Caches the animation, pool handle and BoxCollider. MyCollider is always replaced by the
    /// component on this object, even if one was assigned in the inspector.
    /// </summary>
    private void Awake()
    {
        if (this.MyMesh != null)
        {
            this.MyAnimationModel = this.MyMesh.GetComponent<Animation>();
        }

        if (this.mPoolObj == null)
        {
            this.mPoolObj = GetComponent<PoolObj>();
        }

        if (this.BallSpawn != null)
        {
            this.BallSpawn.localEulerAngles = new Vector3(0f, 0f, 90f);
        }

        this.MyCollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Delays isVisible by 0.3 s after Show, so gravity checks and Zerberst wait until the spawn
    /// has begun.
    /// </summary>
    private IEnumerator DelayVisible()
    {
        yield return new WaitForSeconds(0.3f);
        this.Visible(true);
    }

    /// <summary>
    /// Starts showing a cube that is not visible yet. The collider turns solid and isShowed is set
    /// at once, but visibility comes 0.3 s later. Normal blocks show their mesh and restart their
    /// default clip; the Spawn state is rewound to time 0 at speed 1, which undoes the freeze from
    /// ShowInstant.
    /// </summary>
    public void Show()
    {
        if (this.isVisible)
        {
            return;
        }

        StartCoroutine("DelayVisible");
        if (this.playCaution && this.mTileScript != null)
        {
            this.mTileScript.PlayCautionLocal();
        }

        if (this.MyCollider != null)
        {
            this.MyCollider.isTrigger = false;
        }
        if (this.BlockType == BlockTypes.Normal)
        {
            if (this.isSpawnCube)
            {
                this.MyCollider.isTrigger = false;
            }
            this.MyMesh.SetActive(true);
            this.MyAnimationModel.Stop();
            if (this.MyAnimationModel[this.MyAnimationModel.clip.name] != null)
            {
                if (this.MyAnimationModel["Spawn"] != null)
                {
                    this.MyAnimationModel["Spawn"].speed = 1f;
                    this.MyAnimationModel["Spawn"].time = 0f;
                }
                this.MyAnimationModel.Play(this.MyAnimationModel.clip.name);
            }
        }
        this.isShowed = true;
    }

    public void DestroyMe()
    {
        if (this.FlashField != null)
        {
            this.FlashField.SetActive(false);
        }
    }

    private bool CheckIfBottomIsNull()
    {
        if (this.BottomCube != null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Despite its name, it clears BottomCube when the supporting cube has been deactivated, so a
    /// pooled or hidden cube below stops counting as support.
    /// </summary>
    private void CheckNullTopCube()
    {
        if (this.CheckIfBottomIsNull())
        {
            this.BottomCube = null;
        }
        else if (!this.BottomCube.activeInHierarchy)
        {
            this.BottomCube = null;
        }
    }

    public void CheckTopCube() {
        if (this.isTopCube) {
            this.CheckNullTopCube();
            StartCoroutine(this.TopCubeTest());
        }
    }

    /// <summary>
    /// Runs once per frame until the cube has finished a fade, clearing stale support and starting
    /// gravity as soon as ShouldCheck passes. countTest counts those frames.
    /// </summary>
    private IEnumerator TopCubeTest()
    {
        this.topCubeRoutine = true;

        while (!this.faded)
        {
            if (this.faded)
            {
                break;
            }

            this.CheckNullTopCube();
            if (this.ShouldCheck(transform.localPosition))
            {
                this.SetGravity();
            }

            this.countTest++;
            yield return null;
        }
    }

    /// <summary>
    /// Setting true marks the cube as shown at least once. Setting false puts the flash field back
    /// under this cube at its origin and hides it, so a field that ShowField moved onto another
    /// transform does not stay behind.
    /// </summary>
    public void Visible(bool value)
    {
        this.isVisible = value;
        if (this.isVisible)
        {
            this.showedOnce = true;
        }
        else if (this.FlashField != null)
        {
            this.FlashField.transform.parent = transform;
            this.FlashField.transform.localPosition = Vector3.zero;
            this.FlashField.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the flag at once but keeps the cube for time seconds so the Die animation can play;
    /// StopAllCoroutines in a pool callback cancels the pending delete.
    /// </summary>
    private IEnumerator DeleteAfterTime(int time)
    {
        this.Visible(false);
        yield return new WaitForSeconds(time);
        this.DeleteInstant();
    }

    public void SetNormal()
    {
        this.OldAnimations.GetComponent<Animation>().Stop("Spawn");
        this.Pivot.localScale = new Vector3(1f, 1f, 1f);
    }

    public void DisableHelp()
    {
        for (int i = 0; i < this.HelpTriggers.Length; i++)
        {
            if (this.HelpTriggers[i] != null)
            {
                this.HelpTriggers[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// These tags are what EBugTrigger looks for when it starts the bug's Switch routine; the Oben
    /// variant also marks the bug as being on top.
    /// </summary>
    public void SetAllHelp()
    {
        for (int i = 0; i < this.HelpTriggers.Length; i++)
        {
            if (this.HelpTriggers[i] != null)
            {
                this.HelpTriggers[i].tag = "EbugHelp";
            }
        }
    }

    public void SetAllHelpOben()
    {
        for (int i = 0; i < this.HelpTriggers.Length; i++)
        {
            if (this.HelpTriggers[i] != null)
            {
                this.HelpTriggers[i].tag = "EbugHelpOben";
            }
        }
    }

    /// <summary>
    /// Slides the cube along local y from start to end. With length 0.5 the progress grows by
    /// 2·deltaTime per frame, so it takes about half a second, and then the cube snaps exactly onto
    /// end. The re-check runs before faded is set, so a cube can step again at once; after that
    /// SetGravity ignores it until the next pool spawn.
    /// </summary>
    private IEnumerator FadeGravityy(float start, float end, float length)
    {
        if (this.fading)
        {
            yield break;
        }
        this.fading = true;
        this.waiting = false;
        // Marks the help triggers so a bug touching the falling cube reacts to it.
        this.SetAllHelp();
        float i = 0f;
        while (i <= 1f)
        {
            transform.localPosition = new Vector3(0f, Mathf.Lerp(start, end, i), transform.localPosition.z);
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime * (1f / length);
        }

        transform.localPosition = new Vector3(0f, end, transform.localPosition.z);
        this.fading = false;
        if (this.ShouldCheck(transform.localPosition))
        {
            this.SetGravity();
        }
        this.isTopCube = false;
        this.topCubeRoutine = false;
        this.faded = true;
    }

    /// <summary>
    /// Same slide as the y version, but along local x. It does not retag the help triggers.
    /// </summary>
    private IEnumerator FadeGravityx(float start, float end, float length)
    {
        if (this.fading)
        {
            yield break;
        }
        this.fading = true;
        float i = 0f;

        while (i <= 1f)
        {
            transform.localPosition = new Vector3(Mathf.Lerp(start, end, i), 0f, transform.localPosition.z);
            yield return new WaitForEndOfFrame();
            i += Time.deltaTime * (1f / length);
        }

        transform.localPosition = new Vector3(end, 0f, transform.localPosition.z);
        this.fading = false;
        if (this.ShouldCheck(transform.localPosition))
        {
            this.SetGravity();
        }
        this.isTopCube = false;
        this.topCubeRoutine = false;
        this.faded = true;
    }

    /// <summary>
    /// Starts one gravity step for an active cube that has not yet finished a fade.
    /// </summary>
    public void SetGravity()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (this.faded)
        {
            return;
        }
        this.CheckNullTopCube();
        StartCoroutine(this.SetGravityYield());
    }

    /// <summary>
    /// The point on the world centre line (x = 0, y = 0) level with this cube's z, which
    /// ShouldCheck aims its ray at.
    /// </summary>
    private Vector3 getMiddle()
    {
        Vector3 result = Vector3.zero;
        result.z = transform.position.z;
        return result;
    }

    /// <summary>
    /// Editor aid while prints are enabled. It marks a visible cube that shares position and parent
    /// with another Boden cube, logs the pair once, and paints top cubes red. The scan stops at the
    /// first inactive Boden object it meets.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (!StaticManager.printsEnabled)
        {
            return;
        }

        GameObject[] cubes = GameObject.FindGameObjectsWithTag("Boden");

        for (int i = 0; i < cubes.Length; i++)
        {
            if (!cubes[i].activeInHierarchy)
            {
                return;
            }
            if (cubes[i] != gameObject && cubes[i].transform.position == transform.position && cubes[i].transform.parent == transform.parent && this.isVisible)
            {
                Color color = Color.white;
                color.a = 0.3f;
                Gizmos.color = color;
                Gizmos.DrawCube(transform.position, new Vector3(2f, 2f, 2f));
                if (this.paused)
                {
                    return;
                }
                Debug.Log("Problemos hier", gameObject);
                Debug.Log("Problemos hier mit ", cubes[i]);
                this.paused = true;
            }
        }
        if (this.isTopCube)
        {
            Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
            Gizmos.DrawCube(transform.position, new Vector3(2f, 2f, 2f));
        }
    }

    /// <summary>
    /// Decides whether this cube should fall now. It returns false while fading, while invisible,
    /// while a supporting cube is set, or at the four local positions one unit from the centre,
    /// e.g. (0,1) or (-1,0). Otherwise it casts a ray toward the centre line: a first hit on a
    /// Boden cube on layer 8 means the cube is supported (false), any other hit means it falls
    /// (true), and no hit gives false.
    /// </summary>
    private bool ShouldCheck(Vector3 pos)
    {
        if (this.fading || !this.isVisible || !this.CheckIfBottomIsNull())
        {
            return false;
        }
        if (pos.x == 0f && pos.y == 1f || (pos.x == 0f && pos.y == -1f || (pos.x == 1f && pos.y == 0f || pos.x == -1f && pos.y == 0f)))
        {
            return false;
        }
        RaycastHit raycastHit;
        Vector3 direction = this.getMiddle() - transform.position;
        Ray ray = new Ray(transform.position, direction);
        if (Physics.Raycast(ray, out raycastHit))
        {
            if (StaticManager.printsEnabled)
            {
                Debug.DrawRay(ray.origin, ray.direction, Color.red);
            }
            if (raycastHit.transform.CompareTag("Boden") && raycastHit.transform.gameObject.layer == 8)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the direction of one step toward the centre. At y = 2 or -2 the cube moves one unit on
    /// y, e.g. (0,2) to (0,1). Otherwise it moves one unit on x toward 0, e.g. x = -2 to -1, and x
    /// = 0 also moves to +1.
    /// </summary>
    private IEnumerator SetGravityYield()
    {
        if (!this.ShouldCheck(transform.localPosition))
        {
            yield break;
        }
        this.waiting = false;
        if (transform.localPosition.y == 2f || transform.localPosition.y == -2f)
        {
            if (transform.localPosition.y > 0f)
            {
                StartCoroutine(this.FadeGravityy(transform.localPosition.y, transform.localPosition.y - 1f, 0.5f));
            }
            else
            {
                StartCoroutine(this.FadeGravityy(transform.localPosition.y, transform.localPosition.y + 1f, 0.5f));
            }
            yield break;
        }
        if (transform.localPosition.x > 0f)
        {
            StartCoroutine(this.FadeGravityx(transform.localPosition.x, transform.localPosition.x - 1f, 0.5f));
            yield break;
        }
        StartCoroutine(this.FadeGravityx(transform.localPosition.x, transform.localPosition.x + 1f, 0.5f));
    }

    /// <summary>
    /// Tells the cube above that its support is gone and lets it try to fall.
    /// </summary>
    public void CheckForGravity()
    {
        this.HasTop = false;
        if (this.TopCube != null)
        {
            this.TopCube.GetComponent<CubeScript>().BottomCube = null;
            this.TopCube.GetComponent<CubeScript>().SetGravity();
        }
    }

    /// <summary>
    /// Play, Sample and Stop apply the clip's first frame at once and leave it stopped, so the
    /// model shows the clip's start pose. Missing states are ignored.
    /// </summary>
    private void ResetAnimation(string ani)
    {
        if (this.MyAnimationModel == null || this.MyAnimationModel[ani] == null)
        {
            return;
        }
        this.MyAnimationModel.Rewind();
        this.MyAnimationModel.Play(ani);
        this.MyAnimationModel.Sample();
        this.MyAnimationModel.Stop();
    }

    /// <summary>
    /// Starts the die sequence for a visible Normal cube that has not shattered, only once per
    /// spawn. The collider is disabled first so nothing stands on a dying cube, and the cube is
    /// deleted 1 s later.
    /// </summary>
    public void Hide()
    {
        if (this.BlockType != BlockTypes.Normal)
        {

        }
        else if (!this.zerbersted && !this.hidePlayed && this.isVisible)
        {
            this.hidePlayed = true;
            if (this.FlashField != null)
            {
                this.FlashField.SetActive(false);
            }
            if (this.MyCollider != null)
            {
                this.MyCollider.enabled = false;
            }
            StartCoroutine("DeleteAfterTime", 1);
            if (this.MyMesh != null)
            {
                this.MyAnimationModel.Play("Die");
            }
        }
    }

    /// <summary>
    /// Shrinks the collider from 150 to 100 units per side until the next pool spawn.
    /// </summary>
    public void SetZerberstCollider()
    {
        if (this.MyCollider != null)
        {
            this.MyCollider.size = this.zerberstedBoxColliderSize;
        }
    }
}
