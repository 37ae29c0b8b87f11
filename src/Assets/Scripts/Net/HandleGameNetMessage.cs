/*
 * Update runs once a frame on the main thread. It first sends every posted packet, then drains the
 * socket queue and dispatches each packet, so handlers always run on the main thread.
 */
using System.Collections.Generic;
using UnityEngine;

// on "NetControl": sends to the game server and hands each received packet to its handlers
public class HandleGameNetMessage : MonoBehaviour
{
    public static GameSocket Socket = new GameSocket();

    static List<CMD_Net_Mes> m_Posted = new List<CMD_Net_Mes>();
    static HandleGameNetMessage m_Instance;

    void Awake()
    {
        // The most recent instance is the one whose OnDestroy shuts the connection down.
        m_Instance = this;
    }

    public static void SendNetData(byte[] data, CMD_GAME main, CMD_GAME sub)
    {
        Socket.Send(data, (uint)main, (uint)sub);
    }

    // sent on the next frame
    public static void PostNetData(byte[] data, CMD_GAME main, CMD_GAME sub)
    {
        CMD_Net_Mes nm = new CMD_Net_Mes();
        nm.dwMainID = (uint)main;
        nm.dwSubID = (uint)sub;
        nm.byteData = data;
        m_Posted.Add(nm);
    }

    void Update()
    {
        // Copy-then-clear means anything posted while this batch is sent goes out on the next
        // frame.
        List<CMD_Net_Mes> posted = new List<CMD_Net_Mes>(m_Posted);
        m_Posted.Clear();
        foreach (CMD_Net_Mes nm in posted)
            Socket.Send(nm.byteData, nm.dwMainID, nm.dwSubID);

        CMD_Net_Mes received;
        while ((received = Socket.Receive()) != null)
            GameMsgHandler.Dispatch(received);
    }

    void OnDestroy()
    {
        // Other instances being destroyed leave the socket and login state alone.
        if (m_Instance != this)
            return;
        m_Posted.Clear();
        Socket.Close();
        CityMain.SetLogined(false);
    }
}
