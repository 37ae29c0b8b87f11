// The start: does the Unity player's part — starts the stand-in servers on loopback, points the settings at
// them, creates the login scene's object (InitLoginScenes with its version label) as the scene would, and
// pumps frames while it reads commands from standard input.
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Program.cs has no numbered first line, so it gets no overview. The server objects are created
/// first so that their ports can be written into the static PlatformServer and ValidateServer
/// settings before any login code reads them.
/// </summary>
public static class Program
{
    static GameServer s_game;

    public static int Main(string[] args)
    {
        PlatformStandIn platform = new PlatformStandIn();
        ValidateStandIn validate = new ValidateStandIn();
        s_game = new GameServer();
        // The validate object is given the game server's port, so the game endpoint it reports is
        // the local GameServer.
        validate.GamePort = s_game.Port;
        PlatformServer.m_strIP = "127.0.0.1";
        PlatformServer.m_iPort = platform.Port;
        ValidateServer.m_strIP = "127.0.0.1";
        ValidateServer.m_iPort = validate.Port;
        // The scene is built only after every address and port is set, so the login object starts
        // against the local servers.
        CreateLoginScene();
        // Three frames are pumped before the first command is read, so the login scene can run its
        // start-up code first.
        Frames(3);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The split yields at most three parts, so the last argument keeps its inner spaces:
            // "type Root/Name hello world" gives "type", "Root/Name" and "hello world".
            string[] part = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (part.Length == 0) continue;
            try
            {
                // Run returns false only for "quit", which leaves the loop; end of input also ends
                // it, and Main then returns 0 either way.
                if (!Run(part)) break;
            }
            catch (Exception ex)
            {
                // A failing command, such as a missing argument, an unknown path or a bad enum
                // name, is printed and the loop keeps reading.
                Console.WriteLine("error: " + ex.Message);
            }
            // Three frames follow every command, even a failed one, so its effects show before the
            // next line is read.
            Frames(3);
        }
        return 0;
    }

    // The login scene holds one object: InitLoginScenes with its version label.
    public static InitLoginScenes CreateLoginScene()
    {
        GameObject go = new GameObject("InitLoginScenes");
        // The object stays inactive while it is wired, so Unity runs the component's Awake and
        // OnEnable only at SetActive(true), after m_lbVasion is assigned.
        go.SetActive(false);
        GameObject label = new GameObject("Version");
        label.transform.parent = go.transform;
        InitLoginScenes init = go.AddComponent<InitLoginScenes>();
        init.m_lbVasion = label.AddComponent<UILabel>();
        go.SetActive(true);
        return init;
    }

    static bool Run(string[] part)
    {
        switch (part[0])
        {
            case "quit":
                return false;
            case "frames":
                // A missing count throws IndexOutOfRangeException, and a non-number throws
                // FormatException; Main catches both.
                Frames(int.Parse(part[1]));
                break;
            case "click":
                UICamera.Touch(Find(part[1]));
                break;
            case "type":
                // With no text argument the input is cleared to "", because part has only two
                // entries.
                Find(part[1]).GetComponentInChildren<UIInput>().text = part.Length > 2 ? part[2] : "";
                break;
            case "push":
                // The third part holds the sub id and then the hex. For example, "push A B 0a 0b"
                // sends main A, sub B and bytes 0x0A 0x0B, with the spaces inside the hex removed
                // first.
                string[] push = part[2].Split(new char[] { ' ' }, 2);
                s_game.Send(Id(part[1]), Id(push[0]), Convert.FromHexString(push.Length > 1 ? push[1].Replace(" ", "") : ""));
                break;
            case "show":
                foreach (GameObject root in EngineLoop.Roots()) Show(root.transform, "");
                break;
            default:
                Console.WriteLine("commands: click <path>, type <path> <text>, push <main> <sub> <hex>, frames <n>, show, quit");
                break;
        }
        return true;
    }

    // a CMD_GAME id by name or number
    static CMD_GAME Id(string id)
    {
        // Enum.Parse takes either a member name or a numeric string and throws ArgumentException
        // for an unknown name.
        return (CMD_GAME)Enum.Parse(typeof(CMD_GAME), id);
    }

    static GameObject Find(string path)
    {
        // GameObject.Find sees only active objects and takes a slash path such as "Root/Child".
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("no active object " + path);
        return go;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            // Each frame waits 20 ms before stepping the engine loop, so "frames 5" takes about a
            // tenth of a second.
            System.Threading.Thread.Sleep(20);
            EngineLoop.Step();
        }
    }

    static void Show(Transform t, string indent)
    {
        // An inactive object is skipped together with its whole subtree, matching what Find can
        // reach.
        if (!t.gameObject.activeInHierarchy) return;
        // Each line is the name indented two spaces per level, then a label's text in quotes, an
        // input's text in angle brackets and a sprite name in square brackets.
        StringBuilder sb = new StringBuilder(indent + t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null) sb.Append(" \"" + label.text + "\"");
        UIInput input = t.GetComponent<UIInput>();
        if (input != null) sb.Append(" <" + input.text + ">");
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null) sb.Append(" [" + sprite.spriteName + "]");
        Console.WriteLine(sb.ToString());
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
