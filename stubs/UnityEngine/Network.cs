// Stand-in for the Unity engine's legacy networking (Network, NetworkView, RPC, BitStream,
// MasterServer): peers are processes on this machine talking over TCP on 127.0.0.1. The server
// passes on what a client sends to All or Others; the master server is a registry file in the temp
// folder that every process on this machine reads.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Socket threads only queue Messages, and Poll handles them later on the calling thread, so
    /// connections, clients and views change in one place. Each message goes out as its length,
    /// then a Kind byte and a body. When Spawn, Rpc and State messages reach a server, they are run
    /// there and sent on to the other clients. MasterServer.Update rewrites this process's registry
    /// entry whenever a client is added or removed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }

    public enum RPCMode { Server, Others, All }

    public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, TooManyConnectedPlayers, ConnectionFailed }

    public enum NetworkDisconnection { LostConnection, Disconnected }

    /// <summary>
    /// Carries no sender, timestamp or view, unlike Unity's NetworkMessageInfo.
    /// </summary>
    public struct NetworkMessageInfo { }

    /// <summary>Scene views are numbered alike on every peer and owned by the server; instantiated ones by their caller.</summary>
    public struct NetworkViewID
    {
        internal int id, owner;

        public override string ToString() { return "AllocatedID: " + id; }
    }

    public class HostData
    {
        public string gameName;
        public int connectedPlayers;
        public int playerLimit;
        public string[] ip;
        public int port;
    }

    /// <summary>The values of one OnSerializeNetworkView, written by the owner and read in the same order by the others.</summary>
    public class BitStream
    {
        internal readonly List<object> values = new List<object>();
        private int next;

        public bool isWriting { get; internal set; }

        /// <summary>
        /// Unity's BitStream also takes Quaternion and other types, which have no overload here.
        /// </summary>
        public void Serialize(ref Vector3 value) { value = (Vector3)Pass(value); }
        public void Serialize(ref int value) { value = (int)Pass(value); }
        public void Serialize(ref bool value) { value = (bool)Pass(value); }
        public void Serialize(ref float value) { value = (float)Pass(value); }

        private object Pass(object value)
        {
            if (isWriting)
                values.Add(value);
            return isWriting ? value : values[next++];
        }
    }

    public class NetworkView : Behaviour
    {
        public Component observed;
        public NetworkViewID viewID;

        public bool isMine { get { return !Network.isServer && !Network.isClient || viewID.owner == Network.player; } }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Network.SendRpc(this, name, mode, args);
        }
    }

    public static class Network
    {
        private class Connection
        {
            public TcpClient socket;
            public int player;
            public bool closed;
        }

        private enum Kind : byte { Accept, Closed, Failed, Welcome, Refuse, Rpc, Spawn, State }

        private class Message
        {
            public Connection from;
            public Kind kind;
            public BinaryReader body;
        }

        private static readonly ConcurrentQueue<Message> inbox = new ConcurrentQueue<Message>();
        private static readonly List<Connection> clients = new List<Connection>();
        private static Connection server;
        private static TcpListener listener;
        private static int maxConnections, lastPlayer, lastView;
        internal static int player, port;
        internal static string registeredType, registeredName;

        public static bool isServer { get; private set; }
        public static bool isClient { get; private set; }

        /// <summary>Listens on this machine's loopback address and allows that many clients.</summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            // useNat is ignored, and the listener binds only the loopback address.
            try
            {
                listener = new TcpListener(IPAddress.Loopback, listenPort);
                listener.Start();
            }
            catch (SocketException)
            {
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            TcpListener accepting = listener;
            new Thread(() =>
            {
                try
                {
                    while (true)
                        Receive(new Connection { socket = accepting.AcceptTcpClient() });
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            isServer = true;
            player = 0;
            port = listenPort;
            maxConnections = connections;
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// Only this machine can be reached; the answer comes as OnConnectedToServer or
        /// OnFailedToConnect. isClient holds from the moment the socket is open, so the host keeps the
        /// frames going while the server answers.
        /// </summary>
        public static NetworkConnectionError Connect(string ip, int remotePort)
        {
            try
            {
                // Unlike Unity, which can reach remote hosts, any address but localhost or a
                // loopback one fails here, and the failure is reported as OnFailedToConnect on the
                // next Poll.
                if (ip != "localhost" && !(IPAddress.TryParse(ip, out IPAddress address) && IPAddress.IsLoopback(address)))
                    throw new SocketException();
                TcpClient socket = new TcpClient();
                socket.Connect(IPAddress.Loopback, remotePort);
                server = new Connection { socket = socket };
                Receive(server);
                isClient = true;
            }
            catch (SocketException)
            {
                inbox.Enqueue(new Message { kind = Kind.Failed });
            }
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(HostData host) { return Connect(host.ip[0], host.port); }

        /// <summary>Closes every connection; where one or a server was up, the local scripts get OnDisconnectedFromServer.</summary>
        public static void Disconnect()
        {
            bool connected = isServer || isClient;
            foreach (Connection c in clients.Concat(new[] { server }).Where(c => c != null))
                Close(c);
            clients.Clear();
            server = null;
            listener?.Stop();
            listener = null;
            if (registeredName != null)
                MasterServer.Unregister();
            isServer = isClient = false;
            inbox.Clear();
            if (connected)
                Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
        }

        /// <summary>
        /// Always false, whereas Unity checks whether this machine has a public address.
        /// </summary>
        public static bool HavePublicAddress() { return false; }

        /// <summary>Every peer makes the copy, owned by the caller, its NetworkView set before Awake.</summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            // rotation and group are neither sent nor used here, unlike Unity, which places the
            // copy with the given rotation.
            int id = (player + 1) * 100000 + ++lastView;
            Send(Write(Kind.Spawn, w =>
            {
                w.Write(prefab.name);
                w.Write(id);
                w.Write(player);
                Encode(w, position);
            }), null);
            return Spawn((GameObject)prefab, id, player, position);
        }

        private static GameObject Spawn(GameObject prefab, int id, int owner, Vector3 position)
        {
            return Engine.Instantiate(prefab, null, position, copy => copy.GetComponent<NetworkView>().viewID = new NetworkViewID { id = id, owner = owner });
        }

        internal static void SendRpc(NetworkView view, string name, RPCMode mode, object[] args)
        {
            if (mode == RPCMode.All || mode == RPCMode.Server && !isClient)
                Call(view, name, args);
            if (mode != RPCMode.Server || isClient)
                Send(Write(Kind.Rpc, w =>
                {
                    w.Write(view.viewID.id);
                    w.Write((byte)mode);
                    w.Write(name);
                    w.Write(args.Length);
                    foreach (object a in args)
                        Encode(w, a);
                }), null);
        }

        private static void Call(NetworkView view, string name, object[] args)
        {
            foreach (MonoBehaviour b in view.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (Engine.Method(b.GetType(), name, args.Length) != null)
                    Engine.Call(b, name, args);
        }

        /// <summary>Numbers the views of a scene just built, in creation order, the same on every peer.</summary>
        internal static void SceneBuilt()
        {
            int id = 0;
            foreach (NetworkView view in Engine.components.OfType<NetworkView>().Where(v => !v.gameObject.asset))
                view.viewID = new NetworkViewID { id = ++id, owner = 0 };
        }

        /// <summary>At the end of each frame the owner of an observed view sends its state.</summary>
        internal static void SendState()
        {
            if (!isServer && !isClient)
                return;
            foreach (NetworkView view in Object.FindObjectsOfType<NetworkView>().Where(v => v.observed != null && v.isMine))
            {
                BitStream stream = new BitStream { isWriting = true };
                Engine.Call(view.observed, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
                Send(Write(Kind.State, w =>
                {
                    w.Write(view.viewID.id);
                    w.Write(stream.values.Count);
                    foreach (object v in stream.values)
                        Encode(w, v);
                }), null);
            }
        }

        /// <summary>Handles what arrived, in order; after a message that asks for a level load the rest wait until it is built.</summary>
        internal static void Poll()
        {
            while (Engine.pendingLevel == null && inbox.TryDequeue(out Message m))
            {
                if (m.from != null && m.from.closed)
                    continue;
                switch (m.kind)
                {
                    case Kind.Accept:
                        if (!isServer || clients.Count >= maxConnections)
                        {
                            Send(Write(Kind.Refuse, w => { }), m.from, true);
                            Close(m.from);
                            break;
                        }
                        // The server's scripts get no OnPlayerConnected here, unlike Unity.
                        m.from.player = ++lastPlayer;
                        clients.Add(m.from);
                        Send(Write(Kind.Welcome, w => w.Write(m.from.player)), m.from, true);
                        MasterServer.Update();
                        break;
                    case Kind.Closed:
                        Close(m.from);
                        // Nor does the server get OnPlayerDisconnected when a client leaves, as it
                        // would in Unity.
                        if (clients.Remove(m.from))
                            MasterServer.Update();
                        else if (m.from == server)
                        {
                            server = null;
                            isClient = false;
                            Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
                        }
                        break;
                    case Kind.Failed:
                        Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
                        break;
                    case Kind.Refuse:
                        Close(m.from);
                        server = null;
                        isClient = false;
                        Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers);
                        break;
                    case Kind.Welcome:
                        player = m.body.ReadInt32();
                        Engine.SendToAll("OnConnectedToServer");
                        break;
                    default:
                        Handle(m);
                        break;
                }
            }
        }

        private static void Handle(Message m)
        {
            BinaryReader r = m.body;
            long start = r.BaseStream.Position;
            if (m.kind == Kind.Spawn)
            {
                string prefab = r.ReadString();
                int id = r.ReadInt32(), owner = r.ReadInt32();
                GameObject asset = Engine.objects.First(g => g.asset && g.transform.parent == null && g.name == prefab);
                Spawn(asset, id, owner, (Vector3)Decode(r));
            }
            else
            {
                int id = r.ReadInt32();
                NetworkView view = Object.FindObjectsOfType<NetworkView>().FirstOrDefault(v => v.viewID.id == id);
                if (m.kind == Kind.Rpc)
                {
                    RPCMode mode = (RPCMode)r.ReadByte();
                    string name = r.ReadString();
                    object[] args = new object[r.ReadInt32()];
                    for (int i = 0; i < args.Length; i++)
                        args[i] = Decode(r);
                    if (view != null && (mode != RPCMode.Server || isServer))
                        Call(view, name, args);
                    if (mode == RPCMode.Server)
                        return;
                }
                else
                {
                    BitStream stream = new BitStream();
                    int count = r.ReadInt32();
                    for (int i = 0; i < count; i++)
                        stream.values.Add(Decode(r));
                    if (view != null && view.observed != null)
                        Engine.Call(view.observed, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
                }
            }
            if (isServer)
            {
                r.BaseStream.Position = start;
                Send(Write(m.kind, w => r.BaseStream.CopyTo(w.BaseStream)), m.from);
            }
        }

        private static byte[] Write(Kind kind, Action<BinaryWriter> body)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(data);
            w.Write((byte)kind);
            body(w);
            w.Flush();
            return data.ToArray();
        }

        /// <summary>A server sends to its clients but the one it passes on for, a client to its server.</summary>
        private static void Send(byte[] message, Connection except, bool only = false)
        {
            IEnumerable<Connection> to = only ? new[] { except } : isServer ? clients.Where(c => c != except) : new[] { server };
            foreach (Connection c in to.Where(c => c != null && !c.closed))
            {
                try
                {
                    c.socket.GetStream().Write(BitConverter.GetBytes(message.Length).Concat(message).ToArray());
                }
                catch (Exception)
                {
                    inbox.Enqueue(new Message { from = c, kind = Kind.Closed });
                }
            }
        }

        private static void Receive(Connection c)
        {
            c.socket.NoDelay = true;
            if (c != server)
                inbox.Enqueue(new Message { from = c, kind = Kind.Accept });
            new Thread(() =>
            {
                try
                {
                    BinaryReader r = new BinaryReader(c.socket.GetStream());
                    while (true)
                    {
                        MemoryStream body = new MemoryStream(r.ReadBytes(r.ReadInt32()));
                        Kind kind = (Kind)body.ReadByte();
                        inbox.Enqueue(new Message { from = c, kind = kind, body = new BinaryReader(body) });
                    }
                }
                catch (Exception)
                {
                    inbox.Enqueue(new Message { from = c, kind = Kind.Closed });
                }
            }) { IsBackground = true }.Start();
        }

        private static void Close(Connection c)
        {
            c.closed = true;
            c.socket.Close();
        }

        private static void Encode(BinaryWriter w, object value)
        {
            switch (value)
            {
                case int i: w.Write('i'); w.Write(i); break;
                case float f: w.Write('f'); w.Write(f); break;
                case bool b: w.Write('b'); w.Write(b); break;
                case Vector3 v: w.Write('v'); w.Write(v.x); w.Write(v.y); w.Write(v.z); break;
                default: w.Write('s'); w.Write((string)value); break;
            }
        }

        private static object Decode(BinaryReader r)
        {
            switch (r.ReadChar())
            {
                case 'i': return r.ReadInt32();
                case 'f': return r.ReadSingle();
                case 'b': return r.ReadBoolean();
                case 'v': return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                default: return r.ReadString();
            }
        }

        internal static int ConnectedPlayers() { return clients.Count + 1; }
        internal static int PlayerLimit() { return maxConnections + 1; }

        internal static void Reset()
        {
            Disconnect();
            lastPlayer = lastView = 0;
        }
    }

    /// <summary>A registry file in the temp folder that every process on this machine reads; hosts of ended processes are left out.</summary>
    public static class MasterServer
    {
        private class Entry
        {
            public string type { get; set; }
            public string name { get; set; }
            public int port { get; set; }
            public int process { get; set; }
            public int players { get; set; }
            public int limit { get; set; }
        }

        private static HostData[] polled = new HostData[0];
        private static string Registry { get { return Path.Combine(Path.GetTempPath(), "masterserver-hosts.json"); } }

        public static void RegisterHost(string gameTypeName, string gameName)
        {
            Network.registeredType = gameTypeName;
            Network.registeredName = gameName;
            Update();
        }

        public static void RequestHostList(string gameTypeName)
        {
            // Unlike Unity's, which asks the master server and fills the list later, this reads
            // the registry at once, so PollHostList has the result straight away. Every host is
            // given as 127.0.0.1.
            polled = Edit(list => { }).Where(e => e.type == gameTypeName)
                .Select(e => new HostData { gameName = e.name, connectedPlayers = e.players, playerLimit = e.limit, ip = new[] { "127.0.0.1" }, port = e.port }).ToArray();
        }

        public static HostData[] PollHostList() { return polled; }

        /// <summary>Keeps this process's host entry up to date with its players.</summary>
        internal static void Update()
        {
            if (Network.registeredName == null)
                return;
            Edit(list =>
            {
                list.RemoveAll(e => e.process == Environment.ProcessId);
                list.Add(new Entry { type = Network.registeredType, name = Network.registeredName, port = Network.port, process = Environment.ProcessId, players = Network.ConnectedPlayers(), limit = Network.PlayerLimit() });
            });
        }

        internal static void Unregister()
        {
            Network.registeredName = null;
            Edit(list => list.RemoveAll(e => e.process == Environment.ProcessId));
        }

        private static List<Entry> Edit(Action<List<Entry>> change)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (FileStream file = new FileStream(Registry, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        string text = new StreamReader(file).ReadToEnd();
                        List<Entry> list = text.Length == 0 ? new List<Entry>() : JsonSerializer.Deserialize<List<Entry>>(text);
                        list.RemoveAll(e => !Alive(e.process));
                        change(list);
                        file.SetLength(0);
                        byte[] data = JsonSerializer.SerializeToUtf8Bytes(list);
                        file.Write(data, 0, data.Length);
                        return list;
                    }
                }
                catch (IOException) when (attempt < 100)
                {
                    Thread.Sleep(10);
                }
            }
        }

        private static bool Alive(int process)
        {
            try
            {
                return !Process.GetProcessById(process).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
