// The host program: plays Unity's part. It registers the scene builders, runs frames of 1/60 s as an Android
// player, keeps PlayerPrefs in a file, and takes a player's input as typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// One frame is 1/60 s, about 0.0167 s. Wait and every command that advances time step by this
    /// amount.
    /// </summary>
    public const float FrameLength = 1f / 60f;
    /// <summary>
    /// registered keeps Start from registering scenes and the sceneLoaded handler a second time.
    /// loaded is set by that handler and cleared and read by Frame.
    /// </summary>
    static bool registered, loaded;

    public static void Main(string[] args)
    {
        // PlayerPrefs are read from game.prefs before the first scene loads, and written back only
        // after the command loop ends.
        PlayerPrefs.Load("game.prefs");
        // The first argument names the starting scene; without one, MainGame loads.
        Start(args.Length > 0 ? args[0] : "MainGame");
        Console.WriteLine(Status());
        string line;
        // The loop ends on a quit request from the game, at end of input, or on a line reading
        // quit. Blank lines are skipped, so Run always receives at least one word from here.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine(Run(line));
        }
        // OnApplicationQuit is broadcast before saving, so prefs that quit handlers write are
        // included in the file.
        Engine.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
    }

    /// <summary>Registers the scenes, plays an Android player with internet, and loads the first scene.</summary>
    public static void Start(string scene)
    {
        Application.isMobilePlatform = true;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // On a second Start the registration is skipped and only the scene is loaded.
        if (!registered)
        {
            Scenes.Register();
            SceneManager.sceneLoaded += (loadedScene, mode) => loaded = true;
        }
        registered = true;
        SceneManager.LoadScene(scene);
        // A zero-length frame runs the new scene's startup before any command. Frame repeats it if
        // that frame loads another scene.
        Frame(0f);
    }

    public static void Wait(float seconds)
    {
        // The 1e-4 allowance stops float drift from adding a frame: Wait(0.5) runs exactly 30
        // frames even if the summed time lands just below 0.5. Wait(0) or a negative wait runs
        // none.
        for (float t = 0; t < seconds - 1e-4f; t += FrameLength) Frame(FrameLength);
    }

    /// <summary>Runs one frame; a frame that loads a scene is followed by the next, as in Unity, where input reaches a
    /// new scene only after its Start and the destroys that Start asked for.</summary>
    static void Frame(float seconds)
    {
        do
        {
            // loaded is cleared before each pass, so only a load during that pass causes another
            // one.
            loaded = false;
            Engine.Frame(seconds);
        } while (loaded);
    }

    /// <summary>Runs one command and answers with the status line (or an error).</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so "wait  2" reads the same as "wait 2". arg is empty when
        // only a command word is given.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            // Numbers use the invariant culture, so 0.5 is written with a point whatever the
            // system locale.
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "tap":
            case "press":
            case "release":
            case "hover":
                // Find only sees active objects, so a hidden button is reported as not found.
                GameObject target = GameObject.Find(arg);
                if (target == null) return "no active object named " + arg;
                // A tap sends OnPress true, OnPress false and then OnClick, in that order. Press
                // and release each send one half of this, and hover sends only OnHover.
                if (words[0] == "hover") target.SendMessage("OnHover", true);
                if (words[0] == "tap" || words[0] == "press") target.SendMessage("OnPress", true);
                if (words[0] == "tap" || words[0] == "release") target.SendMessage("OnPress", false);
                if (words[0] == "tap") target.SendMessage("OnClick");
                Frame(FrameLength);
                break;
            // Key names match KeyCode ignoring case, so "key escape" presses KeyCode.Escape.
            case "key": Input.Press(Enum.Parse<KeyCode>(arg, true)); Frame(FrameLength); break;
            case "swipe":
                // With two coordinates after the direction, the swipe starts there; otherwise it
                // starts at the screen's centre. Any direction other than left swipes right.
                Vector2 start = words.Length > 3
                    ? new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture))
                    : new Vector2(Screen.width / 2f, Screen.height / 2f);
                EasyTouch.Swipe(arg == "left" ? EasyTouch.SwipeType.Left : EasyTouch.SwipeType.Right, start);
                Frame(FrameLength);
                break;
            case "app":
                // "app pause" sends true; any other word after app sends false.
                Engine.Broadcast("OnApplicationPause", arg == "pause");
                Frame(FrameLength);
                break;
            case "net":
                // Only "net off" cuts the connection. The change applies without running a frame.
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "select":
                UIPopupList list = GameObject.Find(arg)?.GetComponent<UIPopupList>();
                if (list == null) return "no popup list named " + arg;
                // The value is every word after the list name, joined by spaces, so "select
                // TrapList Trap 3" selects "Trap 3".
                list.value = string.Join(" ", words.Skip(2));
                Frame(FrameLength);
                break;
            case "status": break;
            default: return "unknown command: " + words[0];
        }
        return Status();
    }

    public static string Status()
    {
        // Outside MainGame, or with no player, the run fields read 0 or "-".
        PlayerRun player = PlayerRun.GetInstance();
        bool inMain = SceneManager.GetActiveScene().name == "MainGame" && player != null;
        // Dead is checked before running, so a dead runner reads dead whatever GameIsRunning
        // holds.
        string state = !inMain ? "-" : player.isDead ? "dead" : player.GameIsRunning ? "running" : "menu";
        Generator generator = StaticManager.globalGeneratorScript;
        // tiles shows the generator's SpawnedTiles over its activeTiles. total is the stored
        // DiamantenAll count and is read in every scene.
        return string.Format(CultureInfo.InvariantCulture,
            "scene={0} time={1:F1} z={2:F1} gems={3} state={4} suit={5} tiles={6}/{7} timescale={8:F2} total={9}",
            SceneManager.GetActiveScene().name, Time.time, inMain ? player.transform.position.z : 0f,
            inMain ? player.MenuScript.Gamas : 0, state, inMain ? player.CurrentAnzugType.ToString() : "-",
            inMain ? generator.SpawnedTiles : 0, inMain ? generator.activeTiles : 0, Time.timeScale,
            CryptoPlayerPrefs.GetInt("DiamantenAll"));
    }
}
