// The host program: plays Unity's part. It registers the scene builders, runs frames of 1/60 s as an Android
// player, keeps PlayerPrefs in a file, and takes a player's input as typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public const float FrameLength = 1f / 60f;
    static bool registered;

    public static void Main(string[] args)
    {
        PlayerPrefs.Load("game.prefs");
        Start(args.Length > 0 ? args[0] : "MainGame");
        Console.WriteLine(Status());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine(Run(line));
        }
        Engine.Broadcast("OnApplicationQuit");
        PlayerPrefs.Save();
    }

    /// <summary>Registers the scenes, plays an Android player with internet, and loads the first scene.</summary>
    public static void Start(string scene)
    {
        Application.isMobilePlatform = true;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        if (!registered) Scenes.Register();
        registered = true;
        SceneManager.LoadScene(scene);
        Engine.Frame(0f);
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f; t += FrameLength) Engine.Frame(FrameLength);
    }

    /// <summary>Runs one command and answers with the status line (or an error).</summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "tap":
            case "press":
            case "release":
            case "hover":
                GameObject target = GameObject.Find(arg);
                if (target == null) return "no active object named " + arg;
                if (words[0] == "hover") target.SendMessage("OnHover", true);
                if (words[0] == "tap" || words[0] == "press") target.SendMessage("OnPress", true);
                if (words[0] == "tap" || words[0] == "release") target.SendMessage("OnPress", false);
                if (words[0] == "tap") target.SendMessage("OnClick");
                Engine.Frame(FrameLength);
                break;
            case "key": Input.Press(Enum.Parse<KeyCode>(arg, true)); Engine.Frame(FrameLength); break;
            case "swipe":
                EasyTouch.Swipe(arg == "left" ? EasyTouch.SwipeType.Left : EasyTouch.SwipeType.Right, new Vector2(Screen.width / 2f, Screen.height / 2f));
                Engine.Frame(FrameLength);
                break;
            case "net":
                Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "select":
                UIPopupList list = GameObject.Find(arg)?.GetComponent<UIPopupList>();
                if (list == null) return "no popup list named " + arg;
                list.value = string.Join(" ", words.Skip(2));
                Engine.Frame(FrameLength);
                break;
            case "status": break;
            default: return "unknown command: " + words[0];
        }
        return Status();
    }

    public static string Status()
    {
        PlayerRun player = PlayerRun.GetInstance();
        bool inMain = SceneManager.GetActiveScene().name == "MainGame" && player != null;
        string state = !inMain ? "-" : player.isDead ? "dead" : player.GameIsRunning ? "running" : "menu";
        Generator generator = StaticManager.globalGeneratorScript;
        return string.Format(CultureInfo.InvariantCulture,
            "scene={0} time={1:F1} z={2:F1} gems={3} state={4} suit={5} tiles={6}/{7} timescale={8:F2} total={9}",
            SceneManager.GetActiveScene().name, Time.time, inMain ? player.transform.position.z : 0f,
            inMain ? player.MenuScript.Gamas : 0, state, inMain ? player.CurrentAnzugType.ToString() : "-",
            inMain ? generator.SpawnedTiles : 0, inMain ? generator.activeTiles : 0, Time.timeScale,
            CryptoPlayerPrefs.GetInt("DiamantenAll"));
    }
}
