/*
 * Keeps one client link whose state is shared between the caller's thread and a background reader
 * thread, all guarded by lockObject. Connect bumps generation and starts Run with that number; Run
 * connects, flushes the frames Send queued meanwhile, then reads frames until the stream fails.
 * Every result Run produces is tagged with its generation, and anything from an older one is
 * dropped, so a Close or a new Connect silences a superseded thread. Poll must be called regularly
 * to drain received.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using FluorineFx;
using Server.Protocal;

namespace Server.Objects
{
    /// <summary>
    /// One TCP link to a server. Each message travels as a 4-byte big-endian length and the bytes
    /// MsgCoder makes of it. The socket is read on its own thread; what arrives, and the local
    /// connect (1001) and disconnect (1002) commands, wait in a queue until Poll hands them out on
    /// the main loop. Messages sent while the link is still connecting are kept and sent once it is up.
    /// </summary>
    public class NetChannel
    {
        public const int CMD_CONNECT = 1001;
        public const int CMD_DISCONNECT = 1002;

        public string host { get; private set; }
        public int port { get; private set; }

        private TcpClient client;
        private NetworkStream stream;
        /// <summary>
        /// Raised by every Connect and Close; a reader thread owns the link only while its captured
        /// value still equals this.
        /// </summary>
        private int generation;
        private bool connecting;
        private bool connected;
        private readonly object lockObject = new object();
        private readonly Queue<ASObject> received = new Queue<ASObject>();
        private readonly List<byte[]> waiting = new List<byte[]>();

        public bool isConnected { get { return connected; } }
        public bool isConnecting { get { return connecting; } }

        public bool IsHost(string host, int port)
        {
            // Also true while the connect is still in progress, so a pending connect to the same
            // address already counts as a match.
            return (connected || connecting) && this.host == host && this.port == port;
        }

        public void Connect(string host, int port)
        {
            // Close raises generation and drops any old socket first, so the previous reader
            // thread stops mattering before the new one starts.
            Close();
            int gen;
            lock (lockObject)
            {
                this.host = host;
                this.port = port;
                connecting = true;
                gen = ++generation;
            }
            // gen, host and port are captured as locals, so the thread keeps this call's values
            // even if the fields change later.
            Thread thread = new Thread(() => Run(gen, host, port));
            thread.IsBackground = true;
            thread.Name = "NetChannel " + host + ":" + port;
            thread.Start();
        }

        public void Close()
        {
            lock (lockObject)
            {
                // Raising generation makes a running Run discard its results and skip reporting a
                // disconnect.
                generation++;
                connecting = false;
                connected = false;
                // Frames queued for a pending connect are dropped, not sent later.
                waiting.Clear();
                if (client != null)
                {
                    client.Close();
                    client = null;
                    stream = null;
                }
            }
        }

        /// <summary>
        /// Returns false when the message can't go: no link and none on its way.
        /// </summary>
        public bool Send(ASObject msg)
        {
            byte[] body = MsgCoder.Encode(msg);
            // The length goes first, big-endian: a 300-byte body gives header bytes 0, 0, 1, 44.
            byte[] frame = new byte[body.Length + 4];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            lock (lockObject)
            {
                // While connecting, the frame waits in waiting and counts as sent; Run writes it
                // once the socket is up.
                if (connecting)
                {
                    waiting.Add(frame);
                    return true;
                }
                if (!connected)
                    return false;
                // A failed write only returns false and leaves the connection state unchanged.
                try
                {
                    stream.Write(frame, 0, frame.Length);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public void Poll(Action<ASObject> handler)
        {
            while (true)
            {
                ASObject msg;
                lock (lockObject)
                {
                    // Only the dequeue is under the lock; the handler runs outside it, so the
                    // reader thread can keep pushing while messages are handled.
                    if (received.Count == 0)
                        return;
                    msg = received.Dequeue();
                }
                handler(msg);
            }
        }

        private void Push(int gen, ASObject msg)
        {
            lock (lockObject)
            {
                // Messages from a superseded generation are dropped silently.
                if (gen == generation)
                    received.Enqueue(msg);
            }
        }

        private static ASObject Local(int cmd, bool state)
        {
            ASObject msg = new ASObject();
            msg["0"] = cmd;
            // Local messages take the server's shape: the command in "0" and the JSON text
            // {"state":true} or {"state":false} in "1".
            msg["1"] = "{\"state\":" + (state ? "true" : "false") + "}";
            return msg;
        }

        private void Run(int gen, string host, int port)
        {
            TcpClient tcp = new TcpClient();
            try
            {
                tcp.NoDelay = true;
                tcp.Connect(host, port);
            }
            catch (Exception)
            {
                tcp.Close();
                lock (lockObject)
                {
                    // If Close or another Connect happened meanwhile, the failure is not reported.
                    if (gen != generation)
                        return;
                    connecting = false;
                    waiting.Clear();
                }
                Push(gen, Local(CMD_CONNECT, false));
                return;
            }

            NetworkStream netStream = tcp.GetStream();
            lock (lockObject)
            {
                // Checked again after the handshake, because a link that became obsolete while
                // connecting must be closed, not adopted.
                if (gen != generation)
                {
                    tcp.Close();
                    return;
                }
                client = tcp;
                stream = netStream;
                connecting = false;
                connected = true;
                // Enqueued under the lock before reading starts, so the connect notice always
                // comes before any message from the server.
                received.Enqueue(Local(CMD_CONNECT, true));
                try
                {
                    // Queued frames go out in the order Send added them, and because this runs
                    // under the lock, no later Send can write in between.
                    foreach (byte[] frame in waiting)
                        stream.Write(frame, 0, frame.Length);
                }
                catch (Exception)
                {
                }
                waiting.Clear();
            }

            try
            {
                byte[] head = new byte[4];
                while (true)
                {
                    ReadFully(netStream, head);
                    // Rebuilds the big-endian length: bytes 0, 0, 1, 44 give 300.
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    byte[] body = new byte[length];
                    ReadFully(netStream, body);
                    Push(gen, MsgCoder.Decode(body));
                }
            }
            catch (Exception)
            {
            }

            bool lost;
            lock (lockObject)
            {
                // Only the current generation clears the link and reports it lost; after Close,
                // nothing is reported.
                lost = gen == generation;
                if (lost)
                {
                    connected = false;
                    client = null;
                    stream = null;
                }
            }
            tcp.Close();
            if (lost)
                Push(gen, Local(CMD_DISCONNECT, false));
        }

        private static void ReadFully(NetworkStream netStream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = netStream.Read(buffer, read, buffer.Length - read);
                // Read returning 0 means the peer closed; turning that into an exception ends
                // Run's read loop.
                if (n <= 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                read += n;
            }
        }
    }
}
