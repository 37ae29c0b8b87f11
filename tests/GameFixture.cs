using System;
using System.IO;
using System.Threading;
using UnityEngine;

// shared by the tests: a fresh engine, the game server stand-in connected through EnterGame, frames, packets
public static class GameFixture
{
    public static GameServer Server;

    /// <summary>
    /// Clears the engine and game data, then disposes any previous server, so a new test never
    /// talks to the old one.
    /// </summary>
    public static void Reset()
    {
        EngineLoop.Reset();
        GameExit.ClearData();
        if (Server != null)
            Server.Dispose();
        Server = null;
    }

    public static GameServer StartGame()
    {
        Reset();
        Server = new GameServer();
        EnterGame.Connect("127.0.0.1", Server.Port);
        // Waits for the client to connect, then steps one more frame before the test sends
        // anything.
        StepUntil(() => Server.ClientCount > 0);
        Step();
        return Server;
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
            EngineLoop.Step();
    }

    // steps frames until cond holds (a packet from the server takes a moment)
    public static bool StepUntil(Func<bool> cond, int maxFrames = 200)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (cond())
                return true;
            // Gives the server thread time to deliver. cond is checked once more after the last
            // frame.
            Thread.Sleep(5);
            EngineLoop.Step();
        }
        return cond();
    }

    public static StandInServer.Packet WaitPacket(CMD_GAME main, CMD_GAME sub)
    {
        return Server.WaitFor(main, sub);
    }

    // what the game logged while act ran
    public static string Log(Action act)
    {
        TextWriter was = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Console.Out is restored even if act throws.
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(was);
        }
        return log.ToString();
    }

    public static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        UILabel lb = go != null ? go.GetComponentInChildren<UILabel>() : null;
        // Returns null when the object or a label under it is missing. Otherwise returns the first
        // label found among its children.
        return lb != null ? lb.text : null;
    }
}
