/*
 * Central scene hub. Awake copies inspector references into static fields so any script can reach
 * the player, generator, end screen and other shared objects, and Start looks up every object pool
 * by numeric id into static FastPool fields. TryToDestroy returns objects to a pool either by that
 * same id or by asking FastPoolManager which pool owns the object. The remaining methods pause and
 * resume the game through the time scale, reload the scene, and back a development console for
 * traps, gems and saved data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;

public class StaticManager : MonoBehaviour
{
    /// <summary>
    /// The trailing line comments count the pools declared so far, and the ids used in Start follow
    /// this declaration order up to 40.
    /// </summary>
    public static FastPool baseLinePool, cubePool, ventCubePool, missinCubePool, rocketCubePool, pressCubePool, laserCubePool, trapCubePool;//8
    public static FastPool itemForcePool, itemFillUpPool, greenItemPool, blueItemPool, redItemPool;//5 => 13
    public static FastPool flashTrapPool, bombPool, sandwhichPool, cubeStachel1Pool, cubeStachel2Pool;//5 => 18
    public static FastPool copterPool, rocketPool, rocketParticlesPool, fireBulletPool, bulletPool, indiaJonesKugelPool, stombParticlePool, miniStombParticlePool, brokenCubePool, bugePool;//10 => 28
    public static FastPool gapTriggerPool, parasitePool, explosionPool, mobHitEffectPool, backPlatePool, frontPlatePool, rightPlatePool, leftPlatePool, bulletLaserPool, workerBulletHitPool, flashFieldShinePool, realRobotPool;//12 => 40
	public static FastPool airSuitPool, blackMesaSuitPool,fireSuitPool , tankSuitPool,workerFireHit,fakeCubePool;
    /// <summary>
    /// Captured from referenceTransform's local scale in Awake; it stays a zero vector until then.
    /// </summary>
    public static Vector3 defaultSize;

    [Header("ROOT TRANSFORMS")]
    public Transform referenceTransform;
    public static Transform globalPlayerTransform;
    public static Transform globalPoolParent;
    public Transform poolParent;
    public static Transform globalHeadTarget;
    public Transform headTarget;
    public static Transform globalMainTile;
    public Transform mainTile;
    public static Transform globalTestCube;
    public Transform testCube;
    public SkyLimit skylimitScript;
    public static SkyLimit globalSkylimitScript;
    public static GameObject globalSkylimitTransform;
    public static PlayerRun globalPlayerScript;
    public PlayerRun playerScript;
    public static Generator globalGeneratorScript;
    public Generator generatorScript;
    public static EndScreenServer globalEndscreenScript;
    public EndScreenServer endscreenScript;
    public static ParticleSystem globalCautionParticle;
    public ParticleSystem cautionParticle;
    /// <summary>
    /// Set in Awake and returned by GetManager; if more than one manager wakes, the latest Awake
    /// wins.
    /// </summary>
    static StaticManager mManager;

    public static AudioSource globalEffectAudioSource;
    public AudioSource effectAudioSource;
    public static TweenRotation globalTileRotation;
    public TweenRotation tileRotation;

    [Header("DEVELOPMENT TOOLS")]
    [Header("DON"+"'T SET")]
    public bool cantDie = false;
    public GameObject developConsoleObj;
    public bool developConsoleDisabled;
    public static bool printsEnabled;
    /// <summary>
    /// Time scale saved by StopGame(true) and restored by StopGame(false); it starts at 1, so
    /// resuming without an earlier pause gives normal speed.
    /// </summary>
    static float oldTimescale = 1f;
    [Header("TRAP TEST")]
    public bool testTraps;
    [Header("TRAP TEST"),Tooltip("Von 0-12")]
    public int testTrap;
    public UIPopupList popUpList;
    public UIWidget devConsole;

    void Awake()
    {
        Application.targetFrameRate = 60;
        mManager = this;
        // Every global reference is filled in Awake, which Unity runs before any Start in the
        // loaded scene, so other scripts can use them from their own Start. The pools, by
        // contrast, stay null until this object's Start has run.
        defaultSize = referenceTransform.localScale;
        globalPlayerScript = playerScript;
        globalHeadTarget = headTarget;
        globalMainTile = mainTile;
        globalPlayerTransform = playerScript.transform;
        globalSkylimitScript = skylimitScript;
        globalSkylimitTransform = globalSkylimitScript.gameObject;
        globalCautionParticle = cautionParticle;
        globalEffectAudioSource = effectAudioSource;
        globalTestCube = testCube;
        globalTileRotation = tileRotation;
        globalPoolParent = poolParent;
        globalEndscreenScript = endscreenScript;
        globalGeneratorScript = generatorScript;
        if (developConsoleDisabled)
        {
            developConsoleObj.SetActive(false);
        }
        // On mobile builds the cantDie switch is always turned off, whatever the inspector holds.
        if (Application.isMobilePlatform)
            cantDie = false;
    }

    void Start()
    {
        // Each pool is fetched by its FastPoolManager id, and TryToDestroy(gm, id) must use the
        // same numbers; for example, id 29 is gapTriggerPool in both places.
        baseLinePool = FastPoolManager.GetPool(1);
        cubePool = FastPoolManager.GetPool(2);
        ventCubePool = FastPoolManager.GetPool(3);
        missinCubePool = FastPoolManager.GetPool(4);
        rocketCubePool = FastPoolManager.GetPool(5);
        pressCubePool = FastPoolManager.GetPool(6);
        laserCubePool = FastPoolManager.GetPool(7);
        trapCubePool = FastPoolManager.GetPool(8);
        itemForcePool = FastPoolManager.GetPool(9);
        itemFillUpPool = FastPoolManager.GetPool(10);
        greenItemPool = FastPoolManager.GetPool(11); 
        blueItemPool = FastPoolManager.GetPool(12);
        redItemPool = FastPoolManager.GetPool(13);
        flashTrapPool = FastPoolManager.GetPool(14);
        bombPool = FastPoolManager.GetPool(15);
        sandwhichPool = FastPoolManager.GetPool(16);
        cubeStachel1Pool = FastPoolManager.GetPool(17);
        cubeStachel2Pool = FastPoolManager.GetPool(18);
        copterPool = FastPoolManager.GetPool(19);
        rocketPool = FastPoolManager.GetPool(20);
        rocketParticlesPool = FastPoolManager.GetPool(21);
        fireBulletPool = FastPoolManager.GetPool(22);
        bulletPool = FastPoolManager.GetPool(23);
        indiaJonesKugelPool = FastPoolManager.GetPool(24);
        stombParticlePool = FastPoolManager.GetPool(25);
        miniStombParticlePool = FastPoolManager.GetPool(26);
        brokenCubePool = FastPoolManager.GetPool(27);
        bugePool = FastPoolManager.GetPool(28);
        
        parasitePool = FastPoolManager.GetPool(30);
        explosionPool = FastPoolManager.GetPool(31);
        mobHitEffectPool = FastPoolManager.GetPool(32);
        backPlatePool = FastPoolManager.GetPool(33);
        frontPlatePool = FastPoolManager.GetPool(34);
        rightPlatePool = FastPoolManager.GetPool(35);
        leftPlatePool = FastPoolManager.GetPool(36);
        bulletLaserPool = FastPoolManager.GetPool(37);
        workerBulletHitPool = FastPoolManager.GetPool(38);
        flashFieldShinePool = FastPoolManager.GetPool(39);
        realRobotPool = FastPoolManager.GetPool(40);

        // gapTriggerPool keeps id 29 even though it is assigned after the pools with higher ids.
        gapTriggerPool = FastPoolManager.GetPool(29);

		// These pools use ids 41, 43, 42, 45, 47 and 48; the field order here does not follow the
		// id order.
		airSuitPool = FastPoolManager.GetPool (41);
		blackMesaSuitPool = FastPoolManager.GetPool (43);
		fireSuitPool = FastPoolManager.GetPool (42);
		tankSuitPool = FastPoolManager.GetPool (45);
		workerFireHit = FastPoolManager.GetPool (47);
        fakeCubePool = FastPoolManager.GetPool(48);

	}

    /// <summary>
    /// Returns the instance recorded in Awake, or null before any manager has woken.
    /// </summary>
    public static StaticManager GetManager()
    {
        return mManager;
    }

    /// <summary>
    /// Returns an object to the pool whose Start id matches. Id 0 means the object has no pool and
    /// leaves it alone, and an id with no case only logs when printsEnabled is set.
    /// </summary>
    public static void TryToDestroy(GameObject gm, int id)
    {
        if (id == 0)
            return;

        switch (id)
        {
            case 1:
                baseLinePool.FastDestroy(gm);
                break;
            case 2:
                cubePool.FastDestroy(gm);
                break;
            case 3:
                ventCubePool.FastDestroy(gm);
                break;
            case 4:
                missinCubePool.FastDestroy(gm);
                break;
            case 5:
                rocketCubePool.FastDestroy(gm);
                break;
            case 6:
                pressCubePool.FastDestroy(gm);
                break;
            case 7:
                laserCubePool.FastDestroy(gm);
                break;
            case 8:
                trapCubePool.FastDestroy(gm);
                break;
            case 9:
                itemForcePool.FastDestroy(gm);
                break;
            case 10:
                itemFillUpPool.FastDestroy(gm);
                break;
            case 11:
                greenItemPool.FastDestroy(gm);
                break;
            case 12:
                blueItemPool.FastDestroy(gm);
                break;
            case 13:
                redItemPool.FastDestroy(gm);
                break;
            case 14:
                flashTrapPool.FastDestroy(gm);
                break;
            case 15:
                bombPool.FastDestroy(gm);
                break;
            case 16:
                sandwhichPool.FastDestroy(gm);
                break;
            case 17:
                cubeStachel1Pool.FastDestroy(gm);
                break;
            case 18:
                cubeStachel2Pool.FastDestroy(gm);
                break;
            case 19:
                copterPool.FastDestroy(gm);
                break;
            case 20:
                rocketPool.FastDestroy(gm);
                break;
            case 21:
                rocketParticlesPool.FastDestroy(gm);
                break;
            case 22:
                fireBulletPool.FastDestroy(gm);
                break;
            case 23:
                bulletPool.FastDestroy(gm);
                break;
            case 24:
                indiaJonesKugelPool.FastDestroy(gm);
                break;
            case 25:
                stombParticlePool.FastDestroy(gm);
                break;
            case 26:
                miniStombParticlePool.FastDestroy(gm);
                break;
            case 27:
                brokenCubePool.FastDestroy(gm);
                break;
            case 28:
                bugePool.FastDestroy(gm);
                break;
            case 29:
                gapTriggerPool.FastDestroy(gm);
                break;
            case 30:
                parasitePool.FastDestroy(gm);
                break;
            case 31:
                explosionPool.FastDestroy(gm);
                break;
            case 32:
                mobHitEffectPool.FastDestroy(gm);
                break;
            case 33:
                backPlatePool.FastDestroy(gm);
                break;
            case 34:
                frontPlatePool.FastDestroy(gm);
                break;
            case 35:
                rightPlatePool.FastDestroy(gm);
                break;
            case 36:
                leftPlatePool.FastDestroy(gm);
                break;
            case 37:
                bulletLaserPool.FastDestroy(gm);
                break;
            case 38:
                workerBulletHitPool.FastDestroy(gm);
                break;
            case 39:
                flashFieldShinePool.FastDestroy(gm);
                break;
            case 40:
                realRobotPool.FastDestroy(gm);
                break;
            case 41:
                airSuitPool.FastDestroy(gm);
                break;
            case 42:
                fireSuitPool.FastDestroy(gm);
                break;
            case 43:
                blackMesaSuitPool.FastDestroy(gm);
                break;
            case 45:
                tankSuitPool.FastDestroy(gm);
                break;
            case 47:
                workerFireHit.FastDestroy(gm);
                break;
            case 48:
                fakeCubePool.FastDestroy(gm);
                break;
            default:
                if (printsEnabled)
                    Debug.Log("DESTROY => " + gm.name + " => NO POOL FOUND");
                break;

        }
    }

    /// <summary>
    /// Pausing records the current time scale before setting it to 0, and resuming restores that
    /// saved value, so whatever scale was in effect before the pause comes back. The player's time
    /// speed-up is stopped and resumed alongside.
    /// </summary>
    public static void StopGame(bool stop)
    {
        if (stop)
        {
            globalPlayerScript.StopTimeSpeedUp();
            oldTimescale = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            globalPlayerScript.ResumeTimeSpeedUp();
            Time.timeScale = oldTimescale;
        }
    }

    /// <summary>
    /// While isKinematic is true, physics no longer moves the player's body; false hands it back to
    /// physics.
    /// </summary>
    public void FreezePlayer(bool freeze)
    {
        if (freeze)
        {
            globalPlayerScript.PlayerRig.isKinematic = true;
        }
        else
        {
            globalPlayerScript.PlayerRig.isKinematic = false;
        }
    }

    /// <summary>
    /// Reads the stored DiamantenAll count through CryptoPlayerPrefs, adds 5000 and writes it back;
    /// for example, 120 becomes 5120.
    /// </summary>
    public void CheatGems()
    {
        int current = CryptoPlayerPrefs.GetInt("DiamantenAll");
        current += 5000;
        CryptoPlayerPrefs.SetInt("DiamantenAll", current);
        Debug.LogWarning("Added 5000 GEMS =>" + current);
    }

    /// <summary>
    /// Only the widget's alpha changes, so the console stays active while invisible.
    /// </summary>
    public void ShowDevConsole(bool show)
    {
        if (show)
        {
            devConsole.alpha = 1f;
        }
        else
        {
            devConsole.alpha = 0f;
        }
    }

    public void StopGameUIbool(bool stop)
    {
        StopGame(stop);
    }

    /// <summary>
    /// Maps the selected pop-up entry to its list index and passes it on, so entry 0 switches trap
    /// testing off and entry n selects trap n - 1.
    /// </summary>
    public void SetTrapUI()
    {
        SetTrap(popUpList.items.IndexOf(popUpList.value));
    }

    /// <summary>
    /// Clears every PlayerPrefs key stored for this application.
    /// </summary>
    public void ResetPlayerPrefsUI()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Option 0 disables trap testing; any other option enables it and stores option - 1, so option
    /// 3 selects trap 2.
    /// </summary>
    public void SetTrap(int option)
    {
        if(option == 0)
        {
            testTraps = false;
        }
        else
        {
            testTraps = true;
            testTrap = option - 1;
        }
    }

    /// <summary>
    /// Returns an object to whichever pool FastPoolManager reports as its owner. An object without
    /// a pool is not destroyed, and a warning is logged only when printsEnabled is set.
    /// </summary>
    public static void TryToDestroy(GameObject gm)
    {
		FastPool pool = FastPoolManager.GetPool (gm);
		if (pool == null) {
			if (printsEnabled)
				Debug.Log ("DESTROY => " + gm.name + " => without POOL !WARNING! ");
		} else {
			pool.FastDestroy (gm);
		}
    }

    /// <summary>
    /// Hides the in-game shop, the items and the non-pause UI on the end screen, then shows its
    /// loading label.
    /// </summary>
    public static void ShowLoading()
    {
        globalEndscreenScript.DisabelIngameShop();
        globalEndscreenScript.DisableItems();
        globalEndscreenScript.DisableNonPauseUI();
        globalEndscreenScript.loadingLabel.SetActive(true);
    }

    /// <summary>
    /// Time scale is reset to 1 before reloading because Time.timeScale persists across scene
    /// loads, so a paused game would otherwise start the new scene frozen; the active scene is
    /// reloaded by its build index.
    /// </summary>
    public static void ReloadScene()
    {
        if (printsEnabled)
        {
            Debug.Log("Resetart");
        }
        ShowLoading();
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
