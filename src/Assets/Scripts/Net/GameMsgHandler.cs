/*
 * Base for components that receive packets. A static table maps each main and sub id pair to the
 * handlers registered for it. Subclasses register and unregister themselves, and Dispatch, called
 * once per received packet, calls HandleNetMsg on each one.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GameMsgHandler : MonoBehaviour
{
    static Dictionary<long, List<GameMsgHandler>> m_Handlers = new Dictionary<long, List<GameMsgHandler>>();

    static long Key(uint main, uint sub)
    {
        // Main goes in the high 32 bits and sub in the low 32, so pairs never collide; main 3, sub
        // 5 gives 0x0000000300000005.
        return ((long)main << 32) + sub;
    }

    public abstract void HandleNetMsg(CMD_Net_Mes netData);

    protected void RegisterNetEvent(CMD_GAME main, CMD_GAME sub)
    {
        long key = Key((uint)main, (uint)sub);
        List<GameMsgHandler> list;
        if (!m_Handlers.TryGetValue(key, out list))
        {
            list = new List<GameMsgHandler>();
            m_Handlers.Add(key, list);
        }
        // Registering the same handler twice for a pair has no further effect.
        if (!list.Contains(this))
            list.Add(this);
    }

    protected void UnregisterNetEvent(CMD_GAME main, CMD_GAME sub)
    {
        List<GameMsgHandler> list;
        if (m_Handlers.TryGetValue(Key((uint)main, (uint)sub), out list))
            list.Remove(this);
    }

    protected void UnregisterNetEventSelf()
    {
        // Removes this handler from every pair; emptied lists stay in the table.
        foreach (List<GameMsgHandler> list in m_Handlers.Values)
            list.Remove(this);
    }

    // every live handler registered for the packet's main and sub id gets it
    public static void Dispatch(CMD_Net_Mes netData)
    {
        List<GameMsgHandler> list;
        if (!m_Handlers.TryGetValue(Key(netData.dwMainID, netData.dwSubID), out list))
        {
            Debug.Log("no handler for " + (CMD_GAME)netData.dwMainID + ":" + (CMD_GAME)netData.dwSubID);
            return;
        }
        // Iterating a copy lets a handler register or unregister during dispatch.
        foreach (GameMsgHandler handler in list.ToArray())
        {
            // Unity's null check is true for destroyed components, so those are dropped from the
            // live list when their pair next arrives.
            if (handler != null)
                handler.HandleNetMsg(netData);
            else
                list.Remove(handler);
        }
    }
}
