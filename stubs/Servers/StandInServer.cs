// Stands in for the game's servers (platform, validate and game server): a TCP listener on 127.0.0.1 speaking the game's framing.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// framing: little-endian uint dataSize, uint mainId, uint subId, then dataSize bytes
public class StandInServer : IDisposable
{
    public class Packet
    {
        public uint MainID;
        public uint SubID;
        public byte[] Data;
        internal NetworkStream Stream;

        // answers the client that sent this packet
        public void Reply(uint main, uint sub, byte[] data)
        {
            Write(Stream, main, sub, data);
        }
    }

    TcpListener m_Listener;
    List<NetworkStream> m_Clients = new List<NetworkStream>();
    List<Packet> m_Received = new List<Packet>();

    // the answer rule: called for each packet a client sent (on the server's thread)
    public Action<Packet> Answer;

    public int Port { get; private set; }

    // port 0: the system picks a free one
    public StandInServer()
    {
        m_Listener = new TcpListener(IPAddress.Loopback, 0);
        m_Listener.Start();
        Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public List<Packet> Received
    {
        get { lock (m_Received) return new List<Packet>(m_Received); }
    }

    public int ClientCount
    {
        get { lock (m_Clients) return m_Clients.Count; }
    }

    // to every connected client
    public void Send(uint main, uint sub, byte[] data)
    {
        foreach (NetworkStream stream in Clients())
            Write(stream, main, sub, data);
    }

    // the raw bytes as they are, to split a packet over reads
    public void SendRaw(byte[] bytes)
    {
        foreach (NetworkStream stream in Clients())
            stream.Write(bytes, 0, bytes.Length);
    }

    public static byte[] Frame(uint main, uint sub, byte[] data)
    {
        data = data ?? new byte[0];
        byte[] packet = new byte[12 + data.Length];
        BitConverter.GetBytes((uint)data.Length).CopyTo(packet, 0);
        BitConverter.GetBytes(main).CopyTo(packet, 4);
        BitConverter.GetBytes(sub).CopyTo(packet, 8);
        data.CopyTo(packet, 12);
        return packet;
    }

    // the first received packet matching, waiting up to timeoutMs
    public Packet WaitFor(Func<Packet, bool> match, int timeoutMs = 3000)
    {
        DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
        do
        {
            foreach (Packet p in Received)
                if (match(p))
                    return p;
            Thread.Sleep(5);
        }
        while (DateTime.UtcNow < end);
        return null;
    }

    public void Dispose()
    {
        m_Listener.Stop();
        foreach (NetworkStream stream in Clients())
            stream.Close();
    }

    List<NetworkStream> Clients()
    {
        lock (m_Clients) return new List<NetworkStream>(m_Clients);
    }

    static void Write(NetworkStream stream, uint main, uint sub, byte[] data)
    {
        byte[] packet = Frame(main, sub, data);
        lock (stream)
            stream.Write(packet, 0, packet.Length);
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = m_Listener.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                lock (m_Clients)
                    m_Clients.Add(stream);
                new Thread(() => Read(stream)) { IsBackground = true }.Start();
            }
        }
        catch (Exception)
        {
        }
    }

    void Read(NetworkStream stream)
    {
        byte[] head = new byte[12];
        try
        {
            while (ReadAll(stream, head))
            {
                Packet p = new Packet();
                p.MainID = BitConverter.ToUInt32(head, 4);
                p.SubID = BitConverter.ToUInt32(head, 8);
                p.Data = new byte[BitConverter.ToUInt32(head, 0)];
                p.Stream = stream;
                if (!ReadAll(stream, p.Data))
                    break;
                lock (m_Received)
                    m_Received.Add(p);
                if (Answer != null)
                    Answer(p);
            }
        }
        catch (Exception)
        {
        }
        lock (m_Clients)
            m_Clients.Remove(stream);
    }

    static bool ReadAll(NetworkStream stream, byte[] buf)
    {
        int pos = 0;
        while (pos < buf.Length)
        {
            int n = stream.Read(buf, pos, buf.Length - pos);
            if (n <= 0)
                return false;
            pos += n;
        }
        return true;
    }
}
