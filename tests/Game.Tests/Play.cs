using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as a player does, through the host program: a fresh scene, taps, keys, frames.</summary>
public static class Play
{
    /// <summary>Loads a scene fresh: no saved prefs, no objects kept from an earlier test, time at normal speed. The earlier
    /// test's scene is first left for an empty one, so that none of its scripts starts on the cleared prefs.</summary>
    public static void Load(string scene = "MainGame", bool cantDie = false)
    {
        Sync.quitWhenNoInternet = false;
        Sync.adMode = 0;
        Configuration.showingAfterThisReplays = 3;
        Host.Start("NoInternet");
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        Time.timeScale = 1f;
        foreach (GameObject kept in new[] { GameObject.FindWithTag("Replay"), GameObject.FindWithTag("Google"), GameObject.Find("BackgroundMusic"),
            Sync.instance != null ? Sync.instance.gameObject : null })
            if (kept != null) Object.Destroy(kept);
        Host.Start(scene);
        if (scene == "MainGame") StaticManager.GetManager().cantDie = cantDie;
    }

    public static string Do(string command) => Host.Run(command);
    public static void Wait(float seconds) => Host.Wait(seconds);
    public static PlayerRun Player => PlayerRun.GetInstance();

    /// <summary>Starts a run from the menu's Play button.</summary>
    public static void Run(bool cantDie = false)
    {
        Load(cantDie: cantDie);
        Do("tap Play");
    }

    /// <summary>Puts an item of a pool right in front of the running player, on the tile under the player.</summary>
    public static GameObject ItemAhead(FastPool pool, float distance = 1f)
    {
        Vector3 at = Player.transform.position + Vector3.forward * distance;
        GameObject item = pool.FastInstantiate(at, Quaternion.identity, null);
        item.GetComponent<ItemPopUp>().Show();
        Wait(0.1f);
        return item;
    }

    /// <summary>A Fail-tagged hazard right in front of the running player.</summary>
    public static GameObject FailAhead(float distance = 1f)
    {
        GameObject fail = new GameObject("FailTrigger") { tag = "Fail" };
        fail.AddComponent<BoxCollider>().isTrigger = true;
        fail.transform.position = Player.transform.position + Vector3.forward * distance;
        return fail;
    }
}
