// Stand-in for the Unity engine's legacy networking (Network, NetworkView, RPC, BitStream,
// MasterServer).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }

    public enum RPCMode { Server, Others, All }

    public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, AlreadyConnectedToServer, TooManyConnectedPlayers, ConnectionFailed }

    public enum NetworkDisconnection { LostConnection, Disconnected }

    public struct NetworkMessageInfo { }

    public struct NetworkViewID
    {
        internal int id;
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

    public class BitStream
    {
        public bool isWriting { get; internal set; }
        public void Serialize(ref Vector3 value) { }
        public void Serialize(ref int value) { }
        public void Serialize(ref bool value) { }
        public void Serialize(ref float value) { }
    }

    public class NetworkView : Behaviour
    {
        public Component observed;
        public NetworkViewID viewID;
        public bool isMine { get { return true; } }

        public void RPC(string name, RPCMode mode, params object[] args) { }
    }

    public static class Network
    {
        public static bool isServer { get; private set; }
        public static bool isClient { get; private set; }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) { return NetworkConnectionError.NoError; }
        public static NetworkConnectionError Connect(string ip, int remotePort) { return NetworkConnectionError.NoError; }
        public static NetworkConnectionError Connect(HostData host) { return NetworkConnectionError.NoError; }
        public static void Disconnect() { }
        public static bool HavePublicAddress() { return false; }
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) { return Object.Instantiate(prefab, position, rotation); }

        internal static void Poll() { }
        internal static void SendState() { }
        internal static void LevelLoaded() { }
        internal static void Reset() { }
    }

    public static class MasterServer
    {
        public static void RegisterHost(string gameTypeName, string gameName) { }
        public static void RequestHostList(string gameTypeName) { }
        public static HostData[] PollHostList() { return new HostData[0]; }
    }
}
