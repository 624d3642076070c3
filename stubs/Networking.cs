// Stand-in for the engine's networking module, plain: one in-memory loopback joins the devices of
// the process. Servers, clients, spawned objects, messages written by their own Serialize, local
// discovery broadcasts, the matchmaking service and host migration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        public readonly uint Value;
        public NetworkInstanceId(uint value) { Value = value; }
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) { return a.Value == b.Value; }
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) { return a.Value != b.Value; }
        public override bool Equals(object obj) { return obj is NetworkInstanceId o && o.Value == Value; }
        public override int GetHashCode() { return (int)Value; }
        public override string ToString() { return Value.ToString(); }
    }

    /// <summary>The link between a server device and a client device; both sides hold the same object.</summary>
    public class NetworkConnection
    {
        static int count;
        public readonly int connectionId = ++count;
        internal readonly Device server, client;
        internal NetworkConnection(Device server, Device client) { this.server = server; this.client = client; }
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;
        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() { return reader.ReadMessage<TMsg>(); }
    }

    public class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;
        public NetworkWriter() { writer = new BinaryWriter(stream, Encoding.UTF8); }
        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }
        public void Write(bool value) { writer.Write(value); }
        public void Write(float value) { writer.Write(value); }
        public void Write(ushort value) { writer.Write(value); }
        public void Write(string value) { writer.Write(value ?? string.Empty); }

        /// <summary>
        /// Writes seven bits a byte, low bits first, with the high bit set while more follow: 300
        /// becomes 0xAC then 0x02. Unity's packed format lays bytes out differently, so these bytes
        /// do not match the real writer's.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80) { writer.Write((byte)(value | 0x80)); value >>= 7; }
            writer.Write((byte)value);
        }

        public byte[] ToArray() { writer.Flush(); return stream.ToArray(); }

        internal static byte[] Of(MessageBase message)
        {
            var w = new NetworkWriter();
            message?.Serialize(w);
            return w.ToArray();
        }
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;
        public NetworkReader(byte[] bytes) { reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8); }
        public bool ReadBoolean() { return reader.ReadBoolean(); }
        public float ReadSingle() { return reader.ReadSingle(); }
        public ushort ReadUInt16() { return reader.ReadUInt16(); }
        public string ReadString() { return reader.ReadString(); }
        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = reader.ReadByte();
                value |= (uint)(b & 0x7f) << shift;
                if (b < 0x80) return value;
            }
        }

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var message = new TMsg();
            message.Deserialize(this);
            return message;
        }
    }

    /// <summary>A device's side of the network: its server, if it hosts, and its client.</summary>
    public sealed class NetState
    {
        internal static uint lastId;
        internal bool serverActive;
        internal NetworkManager manager;
        internal NetworkClient client;
        internal readonly List<NetworkConnection> connections = new List<NetworkConnection>();
        internal readonly Dictionary<short, NetworkMessageDelegate> serverHandlers = new Dictionary<short, NetworkMessageDelegate>();
        internal readonly Dictionary<uint, GameObject> serverObjects = new Dictionary<uint, GameObject>();
        internal readonly Dictionary<uint, GameObject> clientObjects = new Dictionary<uint, GameObject>();

        /// <summary>Hands the work to the device's loop: it runs at the start of the device's next frame.</summary>
        internal static void Deliver(Device device, Action work) { device.inbox.Add(() => On(device, work)); }

        /// <summary>Runs the work as the given device, as if its own loop had received it.</summary>
        internal static void On(Device device, Action work)
        {
            Device previous = Device.Current;
            Device.Current = device;
            try { work(); }
            catch (Exception e) { device.Report("network", e); }
            finally { Device.Current = previous; }
        }
    }

    public class NetworkClient
    {
        internal readonly NetworkConnection connection;
        internal readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        internal NetworkClient(NetworkConnection connection) { this.connection = connection; }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }

        public bool Send(short msgType, MessageBase msg)
        {
            Device server = connection.server;
            if (!server.net.serverActive || !server.net.connections.Contains(connection)) return false;
            byte[] bytes = NetworkWriter.Of(msg);
            NetState.Deliver(server, () =>
            {
                if (server.net.serverHandlers.TryGetValue(msgType, out NetworkMessageDelegate h))
                    h(new NetworkMessage { msgType = msgType, conn = connection, reader = new NetworkReader(bytes) });
            });
            return true;
        }

        internal void Receive(short msgType, byte[] bytes)
        {
            NetState.Deliver(connection.client, () =>
            {
                if (handlers.TryGetValue(msgType, out NetworkMessageDelegate h))
                    h(new NetworkMessage { msgType = msgType, conn = connection, reader = new NetworkReader(bytes) });
            });
        }
    }

    /// <summary>
    /// Where the build's weaver step sends each [Command] and [ClientRpc] method before its body:
    /// true means the call was carried (or dropped) and the body must not run here.
    /// </summary>
    public static class Remote
    {
        static object arriving;
        static string arrivingMethod;

        /// <summary>On a client the local player's command goes to the server's copy; the host runs it at once.</summary>
        public static bool Command(NetworkBehaviour target, string method, object[] args)
        {
            if (Arrived(target, method)) return false;
            Device here = Device.Current;
            if (here.net.serverActive) return false;
            NetworkClient client = here.net.client;
            if (client == null || !target.isLocalPlayer) return true;
            Device server = client.connection.server;
            NetState.Deliver(server, () => Run(server.net.serverObjects, target, method, args));
            return true;
        }

        /// <summary>On the server the call runs on every client's copy, the host's own included.</summary>
        public static bool ClientRpc(NetworkBehaviour target, string method, object[] args)
        {
            if (Arrived(target, method)) return false;
            Device here = Device.Current;
            if (!here.net.serverActive) return true;
            foreach (NetworkConnection c in here.net.connections.ToList())
                NetState.Deliver(c.client, () => Run(c.client.net.clientObjects, target, method, args));
            return true;
        }

        static bool Arrived(NetworkBehaviour target, string method)
        {
            if (!ReferenceEquals(arriving, target) || arrivingMethod != method) return false;
            arriving = null;
            return true;
        }

        static GameObject CopyOf(Dictionary<uint, GameObject> objects, GameObject original)
        {
            NetworkIdentity id = original == null ? null : original.GetComponent<NetworkIdentity>();
            return id != null && objects.TryGetValue(id.netId.Value, out GameObject copy) ? copy : original;
        }

        static void Run(Dictionary<uint, GameObject> objects, NetworkBehaviour target, string method, object[] args)
        {
            GameObject copy = CopyOf(objects, target.gameObject);
            if (copy == null) return;
            Component there = copy.components.FirstOrDefault(c => c.GetType() == target.GetType());
            if (there == null) return;
            object[] mapped = args.Select(a => a is GameObject g ? CopyOf(objects, g) : a).ToArray();
            arriving = there;
            arrivingMethod = method;
            Messages.Call(there, method, mapped);
        }
    }

    public static class ClientScene
    {
        /// <summary>Asks the server for a player object, handing it the extra message.</summary>
        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId, MessageBase extraMessage)
        {
            // This stub runs the server's OnServerAddPlayer at once, inside this call, on the
            // server device. Unity sends an add-player message that the server handles when it
            // arrives.
            byte[] bytes = NetworkWriter.Of(extraMessage);
            Device server = readyConn.server;
            NetState.On(server, () => server.net.manager.OnServerAddPlayer(readyConn, playerControllerId, new NetworkReader(bytes)));
            return true;
        }
    }

    public static class NetworkServer
    {
        static NetState S { get { return Device.Current.net; } }
        public static bool active { get { return S.serverActive; } }

        public static void Reset()
        {
            if (S.serverActive) return;
            S.serverHandlers.Clear();
            S.serverObjects.Clear();
        }

        /// <summary>
        /// Both arguments are ignored, nothing is opened and the result is always true in this
        /// stub. Unity's NetworkServer.Listen starts the server listening on the port or the relay
        /// and can return false.
        /// </summary>
        public static bool Listen(MatchInfo matchInfo, int listenPort) { return true; }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) { S.serverHandlers[msgType] = handler; }

        public static bool SendToAll(short msgType, MessageBase msg)
        {
            byte[] bytes = NetworkWriter.Of(msg);
            foreach (NetworkConnection c in S.connections.ToList()) c.client.net.client?.Receive(msgType, bytes);
            return true;
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            Spawn(player, conn);
            return true;
        }

        /// <summary>The new object becomes the connection's player; the one it replaces is no longer the owner's local player.</summary>
        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            foreach (GameObject old in S.serverObjects.Values.Where(g => g != null && g.GetComponent<NetworkIdentity>().connectionToClient == conn).ToList())
                if (conn.client.net.clientObjects.TryGetValue(old.GetComponent<NetworkIdentity>().netId.Value, out GameObject copy) && copy != null)
                    copy.GetComponent<NetworkIdentity>().isLocalPlayer = false;
            Spawn(player, conn);
            return true;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return S.serverObjects.TryGetValue(netId.Value, out GameObject g) && g != null ? g : null;
        }

        /// <summary>Removes the object from the server and from every client.</summary>
        public static void Destroy(GameObject obj)
        {
            if (obj == null) return;
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>();
            if (id != null)
            {
                S.serverObjects.Remove(id.netId.Value);
                foreach (NetworkConnection c in S.connections.ToList())
                    if (c.client.net.clientObjects.TryGetValue(id.netId.Value, out GameObject copy))
                    {
                        c.client.net.clientObjects.Remove(id.netId.Value);
                        if (copy != null) c.client.destroyQueue.Add(copy);
                    }
            }
            Object.Destroy(obj);
        }

        /// <summary>Gives the object a netId and its owner, and spawns it on every client.</summary>
        static void Spawn(GameObject obj, NetworkConnection owner)
        {
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>() ?? obj.AddComponent<NetworkIdentity>();
            id.netId = new NetworkInstanceId(++NetState.lastId);
            id.connectionToClient = owner;
            id.owner = owner.client;
            S.serverObjects[id.netId.Value] = obj;
            foreach (NetworkConnection c in S.connections.ToList()) SpawnOn(c.client, obj);
        }

        /// <summary>The client's copy of a server object: the host's own client shares the object.</summary>
        internal static void SpawnOn(Device client, GameObject obj)
        {
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>();
            if (client.net.clientObjects.ContainsKey(id.netId.Value)) return;
            NetState.On(client, () =>
            {
                GameObject copy = obj;
                if (client != obj.device)
                {
                    copy = obj.prefab.Clone(obj.transform.position, obj.transform.rotation);
                    NetworkIdentity cid = copy.GetComponent<NetworkIdentity>();
                    cid.netId = id.netId;
                    cid.owner = id.owner;
                }
                client.net.clientObjects[id.netId.Value] = copy;
                NetworkIdentity mine = copy.GetComponent<NetworkIdentity>();
                mine.isLocalPlayer = id.owner == client;
                if (mine.isLocalPlayer)
                    foreach (NetworkBehaviour b in copy.GetComponents<NetworkBehaviour>()) b.OnStartLocalPlayer();
            });
        }
    }

    public class NetworkIdentity : MonoBehaviour
    {
        [NonSerialized] internal Device owner;
        public NetworkInstanceId netId { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }
        /// <summary>
        /// This stub always gives null. In Unity it is the connection that was given client
        /// authority over the object.
        /// </summary>
        public NetworkConnection clientAuthorityOwner { get { return null; } }
    }

    /// <summary>Keeps every other device's copy of its object where the owner's copy is.</summary>
    public class NetworkTransform : MonoBehaviour
    {
        /// <summary>
        /// This stub copies position and rotation straight onto every other device's copy each
        /// LateUpdate, with no send interval or interpolation. Unity's NetworkTransform sends
        /// updates over the network at its send rate.
        /// </summary>
        void LateUpdate()
        {
            NetworkIdentity id = gameObject.GetComponent<NetworkIdentity>();
            if (id == null || !id.isLocalPlayer) return;
            foreach (Device d in Device.All)
                if (d != gameObject.device && d.net.clientObjects.TryGetValue(id.netId.Value, out GameObject copy) && copy != null)
                {
                    copy.transform.position = transform.position;
                    copy.transform.rotation = transform.rotation;
                }
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity Identity { get { return gameObject == null ? null : gameObject.GetComponent<NetworkIdentity>(); } }
        public bool isLocalPlayer { get { NetworkIdentity i = Identity; return i != null && i.isLocalPlayer; } }
        public NetworkInstanceId netId { get { NetworkIdentity i = Identity; return i == null ? default(NetworkInstanceId) : i.netId; } }
        public NetworkConnection connectionToClient { get { NetworkIdentity i = Identity; return i == null ? null : i.connectionToClient; } }
        public virtual void OnStartLocalPlayer() { }
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public string networkAddress = "localhost";
        public string onlineScene = string.Empty;
        public string offlineScene = string.Empty;
        [NonSerialized] public NetworkClient client;
        [NonSerialized] public NetworkMatch matchMaker;

        Device Here { get { return gameObject.device; } }

        /// <summary>One manager a device: a later copy is destroyed, the first is kept across loads.</summary>
        void Awake()
        {
            NetState net = Device.Current.net;
            if (net.manager != null && net.manager != this)
            {
                Destroy(gameObject);
                return;
            }
            net.manager = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StartMatchMaker()
        {
            if (matchMaker == null) matchMaker = gameObject.GetComponent<NetworkMatch>() ?? gameObject.AddComponent<NetworkMatch>();
        }

        public NetworkClient StartHost()
        {
            NetState net = Here.net;
            net.serverActive = true;
            net.manager = this;
            return Connect(Here);
        }

        public NetworkClient StartHost(MatchInfo info)
        {
            info.host = Here;
            return StartHost();
        }

        public NetworkClient StartClient()
        {
            Device server = Device.All.FirstOrDefault(d => d.net.serverActive && !d.stopped
                && (d.address == networkAddress || (d == Here && (networkAddress == "localhost" || networkAddress == "127.0.0.1"))));
            return Connect(server);
        }

        public NetworkClient StartClient(MatchInfo info) { return Connect(info.host); }

        /// <summary>Joins the server: the client loads the online scene, gets the objects already there, then adds its player.</summary>
        NetworkClient Connect(Device server)
        {
            Device here = Here;
            if (server == null || !server.net.serverActive)
            {
                var failed = new NetworkConnection(server ?? here, here);
                here.frameEnd.Add(() => OnClientDisconnect(failed));
                return null;
            }
            var conn = new NetworkConnection(server, here);
            client = new NetworkClient(conn);
            here.net.client = client;
            server.net.connections.Add(conn);
            here.RequestScene(server.net.manager.onlineScene, () =>
            {
                foreach (GameObject g in server.net.serverObjects.Values.ToList()) if (g != null) NetworkServer.SpawnOn(here, g);
                OnClientSceneChanged(conn);
            });
            return client;
        }

        public void StopHost()
        {
            NetState net = Here.net;
            DropClients();
            net.serverActive = false;
            net.connections.Clear();
            net.serverObjects.Clear();
            Dropped();
        }

        public void StopClient()
        {
            if (client == null) return;
            NetworkConnection conn = client.connection;
            Device server = conn.server;
            if (server != Here && server.net.connections.Remove(conn))
                NetState.On(server, () =>
                {
                    foreach (GameObject g in server.net.serverObjects.Values.ToList())
                        if (g != null && g.GetComponent<NetworkIdentity>().connectionToClient == conn) NetworkServer.Destroy(g);
                });
            Dropped();
        }

        /// <summary>The host leaves: every other device connected to it loses its host.</summary>
        internal void DropClients()
        {
            foreach (NetworkConnection c in Here.net.connections.ToList())
                if (c.client != Here) NetState.On(c.client, () => c.client.net.manager.LostHost(c));
        }

        /// <summary>A client that lost its host stays in the online scene if its migration manager says so, else drops.</summary>
        void LostHost(NetworkConnection conn)
        {
            NetworkMigrationManager migration = gameObject.GetComponent<NetworkMigrationManager>();
            if (migration == null || !migration.LostHostOnClient(conn)) Dropped();
        }

        /// <summary>The client side of a disconnect: OnClientDisconnect, then the offline scene.</summary>
        internal void Dropped()
        {
            NetworkConnection conn = client?.connection;
            client = null;
            Here.net.client = null;
            Here.net.clientObjects.Clear();
            OnClientDisconnect(conn);
            Here.RequestScene(offlineScene);
        }

        public virtual void OnClientSceneChanged(NetworkConnection conn) { ClientScene.AddPlayer(conn, 0, null); }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader)
        {
            NetworkServer.AddPlayerForConnection(conn, Instantiate(playerPrefab, Vector3.zero, Quaternion.identity), playerControllerId);
        }

        public virtual void OnClientDisconnect(NetworkConnection conn) { }
    }

    public class NetworkMigrationManager : MonoBehaviour
    {
        public enum SceneChangeOption { StayInOnlineScene, SwitchToOfflineScene }

        /// <summary>This device becomes the host of the game it is in, keeping its scene and objects.</summary>
        public bool BecomeNewHost(int port)
        {
            Device here = gameObject.device;
            NetState net = here.net;
            if (net.serverActive) return false;
            NetworkManager manager = net.manager;
            net.serverActive = true;
            var conn = new NetworkConnection(here, here);
            net.connections.Add(conn);
            NetworkClient old = net.client;
            manager.client = net.client = new NetworkClient(conn);
            if (old != null) foreach (var handler in old.handlers) net.client.handlers[handler.Key] = handler.Value;
            foreach (var pair in net.clientObjects.ToList())
            {
                if (pair.Value == null) continue;
                net.serverObjects[pair.Key] = pair.Value;
                NetworkIdentity id = pair.Value.GetComponent<NetworkIdentity>();
                if (id.isLocalPlayer) { id.connectionToClient = conn; id.owner = here; }
            }
            return true;
        }

        /// <summary>The host is gone: the other players' objects are put away, then the script chooses the scene.</summary>
        internal bool LostHostOnClient(NetworkConnection conn)
        {
            NetState net = gameObject.device.net;
            foreach (var pair in net.clientObjects.ToList())
                if (pair.Value != null && !pair.Value.GetComponent<NetworkIdentity>().isLocalPlayer)
                {
                    pair.Value.SetActive(false);
                    net.clientObjects.Remove(pair.Key);
                }
            OnClientDisconnectedFromHost(conn, out SceneChangeOption sceneChange);
            return sceneChange == SceneChangeOption.StayInOnlineScene;
        }

        protected virtual void OnClientDisconnectedFromHost(NetworkConnection conn, out SceneChangeOption sceneChange)
        {
            sceneChange = SceneChangeOption.StayInOnlineScene;
        }
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        static readonly List<NetworkDiscovery> all = new List<NetworkDiscovery>();
        [NonSerialized] bool broadcasting, listening;
        [NonSerialized] double nextHeard;
        [NonSerialized] string sent;
        public string broadcastData { get; set; } = "HELLO";

        public NetworkDiscovery() { all.Add(this); }
        internal static void Reset() { all.Clear(); }

        /// <summary>Takes the data to send from broadcastData as it is now.</summary>
        public bool Initialize() { sent = broadcastData; return true; }
        public bool StartAsServer() { broadcasting = true; return true; }
        public bool StartAsClient() { listening = true; return true; }
        public void StopBroadcast() { broadcasting = listening = false; }
        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        /// <summary>About once a second a listener hears every other device that broadcasts.</summary>
        void Update()
        {
            if (!listening || Time.now < nextHeard) return;
            nextHeard = Time.now + 1;
            all.RemoveAll(d => d.destroyed);
            foreach (NetworkDiscovery d in all.ToList())
                if (d.broadcasting && d.gameObject.device != gameObject.device && !d.gameObject.device.stopped)
                    OnReceivedBroadcast(d.gameObject.device.address, d.sent);
        }
    }
}

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
        public NetworkID networkId;
        internal Device host;
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId;
        public string name;
        public int currentSize;
    }

    /// <summary>The matchmaking service: one list of matches for the process's devices.</summary>
    public class NetworkMatch : MonoBehaviour
    {
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        sealed class Hosted { public MatchInfo info; public string name; public uint size; }
        static readonly List<Hosted> matches = new List<Hosted>();
        static ulong lastId;

        internal static void Reset() { matches.Clear(); }

        static int Size(Hosted m) { return m.info.host != null && m.info.host.net.serverActive ? m.info.host.net.connections.Count : 0; }

        static bool Open(Hosted m) { return m.info.host == null || (m.info.host.net.serverActive && !m.info.host.stopped); }

        void Answer(Action answer) { gameObject.device.frameEnd.Add(answer); }

        /// <summary>
        /// matchAdvertise, matchPassword, both addresses, eloScoreForMatch and requestDomain are
        /// ignored in this stub. Unity passes them to the matchmaking service, and the match's size
        /// only limits joins here.
        /// </summary>
        public bool CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            var hosted = new Hosted { info = new MatchInfo { networkId = (NetworkID)(++lastId) }, name = matchName, size = matchSize };
            matches.Add(hosted);
            Answer(() => callback(true, string.Empty, hosted.info));
            return true;
        }

        /// <summary>
        /// filterOutPrivateMatchesFromResults, eloScoreTarget and requestDomain are ignored in this
        /// stub. Here matching is a case-insensitive substring test on the name, and pages are
        /// counted from zero.
        /// </summary>
        public bool ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            matches.RemoveAll(m => !Open(m));
            List<MatchInfoSnapshot> found = matches
                .Where(m => string.IsNullOrEmpty(matchNameFilter) || m.name.IndexOf(matchNameFilter, StringComparison.OrdinalIgnoreCase) >= 0)
                .Skip(startPageNumber * resultPageSize).Take(resultPageSize)
                .Select(m => new MatchInfoSnapshot { networkId = m.info.networkId, name = m.name, currentSize = Size(m) }).ToList();
            Answer(() => callback(true, string.Empty, found));
            return true;
        }

        /// <summary>
        /// matchPassword, the addresses, eloScoreForClient and requestDomain are ignored in this
        /// stub. A match is joinable while its host serves and has fewer connections than its size.
        /// Unity's service checks the password.
        /// </summary>
        public bool JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            Hosted m = matches.FirstOrDefault(h => h.info.networkId == netId && Open(h) && Size(h) < h.size);
            Answer(() => callback(m != null, string.Empty, m?.info));
            return true;
        }
    }
}
