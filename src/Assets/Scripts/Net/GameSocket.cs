/*
 * Connect opens a blocking TCP connection and starts a background thread that reads the stream,
 * cuts out complete packets and queues them. The main thread takes packets with Receive() and
 * writes with Send. Every access to the queue is locked, since both threads touch it. State goes
 * from NSInit to NSConnected, or to NSFailed on a connect error. It becomes NSClosed on Close, a
 * write IOException, or the end of the read loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

// the game socket: packets framed as little-endian uint dataSize, uint mainId, uint subId, then dataSize bytes
public class GameSocket
{
    const int HEAD_SIZE = 12;

    TcpClient m_Client;
    NetworkStream m_Stream;
    NetState m_State = NetState.NSClosed;
    Queue<CMD_Net_Mes> m_Received = new Queue<CMD_Net_Mes>();

    public NetState GetNetState()
    {
        return m_State;
    }

    public void Connect(string strIP, int iPort)
    {
        // Closing first drops any old connection and its queued packets, so a reconnect starts
        // empty; the old thread's read ends once its stream is closed.
        Close();
        m_State = NetState.NSInit;
        try
        {
            m_Client = new TcpClient();
            m_Client.NoDelay = true;
            // Blocks the caller until connected or failed.
            m_Client.Connect(strIP, iPort);
            m_Stream = m_Client.GetStream();
            m_State = NetState.NSConnected;
            Thread thread = new Thread(Receive);
            thread.IsBackground = true;
            // The thread gets its own stream as argument so it can later tell whether it is still
            // the current one.
            thread.Start(m_Stream);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("connect " + strIP + ":" + iPort + " failed: " + e.Message);
            m_State = NetState.NSFailed;
        }
    }

    public void Close()
    {
        if (m_Client != null)
            m_Client.Close();
        m_Client = null;
        m_Stream = null;
        m_State = NetState.NSClosed;
        lock (m_Received)
            m_Received.Clear();
    }

    public bool Send(byte[] data, uint dwMainID, uint dwSubID)
    {
        if (m_State != NetState.NSConnected)
            return false;
        data = data ?? new byte[0];
        byte[] packet = new byte[HEAD_SIZE + data.Length];
        // Header fields use machine byte order. For example, 5 data bytes with main 2 and sub 7
        // make a 17-byte packet whose first field is 5.
        BitConverter.GetBytes((uint)data.Length).CopyTo(packet, 0);
        BitConverter.GetBytes(dwMainID).CopyTo(packet, 4);
        BitConverter.GetBytes(dwSubID).CopyTo(packet, 8);
        data.CopyTo(packet, HEAD_SIZE);
        try
        {
            m_Stream.Write(packet, 0, packet.Length);
            return true;
        }
        catch (IOException)
        {
            m_State = NetState.NSClosed;
            return false;
        }
    }

    public CMD_Net_Mes Receive()
    {
        lock (m_Received)
            return m_Received.Count > 0 ? m_Received.Dequeue() : null;
    }

    void Receive(object stream)
    {
        NetworkStream ns = (NetworkStream)stream;
        byte[] buf = new byte[8192];
        byte[] pending = new byte[0];
        try
        {
            int len;
            // Read returns 0 when the peer closes, and closing the socket from Close ends the loop
            // through the catch.
            while ((len = ns.Read(buf, 0, buf.Length)) > 0)
                pending = OnRead(pending, buf, len);
        }
        catch (Exception)
        {
        }
        // Only a thread whose stream is still current marks the state closed, so an old thread
        // ending after a reconnect leaves the new state alone.
        if (m_Stream == ns)
            m_State = NetState.NSClosed;
    }

    // a packet may come split over reads, or several in one: gives back the bytes of an unfinished one
    byte[] OnRead(byte[] pending, byte[] buf, int len)
    {
        byte[] all = new byte[pending.Length + len];
        pending.CopyTo(all, 0);
        Array.Copy(buf, 0, all, pending.Length, len);
        int pos = 0;
        // For example, with nothing pending, a 20-byte read whose header says size 5 yields one
        // 17-byte packet and hands back 3 pending bytes.
        while (all.Length - pos >= HEAD_SIZE)
        {
            uint size = BitConverter.ToUInt32(all, pos);
            // The payload is not all here yet, so the whole packet waits for the next read.
            if (all.Length - pos - HEAD_SIZE < size)
                break;
            CMD_Net_Mes nm = new CMD_Net_Mes();
            nm.dwDataSize = size;
            nm.dwMainID = BitConverter.ToUInt32(all, pos + 4);
            nm.dwSubID = BitConverter.ToUInt32(all, pos + 8);
            nm.byteData = new byte[size];
            Array.Copy(all, pos + HEAD_SIZE, nm.byteData, 0, size);
            lock (m_Received)
                m_Received.Enqueue(nm);
            pos += HEAD_SIZE + (int)size;
        }
        pending = new byte[all.Length - pos];
        Array.Copy(all, pos, pending, 0, pending.Length);
        return pending;
    }
}
