// Stand-in for the Unity engine: UNet's high-level API, in-process. One server; clients are the
// other scenes of this process; discovery is a list of broadcasting servers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Fakes UNet's high-level API: messages are handled synchronously through method calls, and no
    /// bytes cross a network.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute { }

    /// <summary>A command is a plain call of the method as written.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute { }

    public class SyncListInt : List<int> { }

    public class SyncListString : List<string> { }

    public class NetworkIdentity : Behaviour
    {
        public bool serverOnly;
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get; internal set; }
    }

    public static class MsgType
    {
        public const short Scene = 9, Connect = 32, Disconnect = 33, Ready = 35, AddPlayer = 37;
    }

    public static class LogFilter
    {
        public static bool logDebug;
        public static bool logError = true;
    }

    public class MessageBase { }

    public class NetworkReader
    {
        readonly byte[] buffer;
        /// <summary>
        /// Stores the buffer but offers no read methods.
        /// </summary>
        public NetworkReader(byte[] buffer) { this.buffer = buffer; }
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        internal MessageBase message;

        /// <summary>Fills msg with what was sent.</summary>
        public void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase
        {
            // Instead of deserializing bytes, this copies public fields from the sent object. If
            // the two types differ, msg is left unchanged.
            if (message == null || message.GetType() != msg.GetType()) return;
            foreach (var f in msg.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                f.SetValue(msg, f.GetValue(message));
        }
    }

    public class PlayerController
    {
        public short playerControllerId = -1;
        public GameObject gameObject;
        public bool IsValid { get { return playerControllerId != -1; } }
    }

    public class NetworkConnection
    {
        public readonly List<PlayerController> playerControllers = new List<PlayerController>();
        public bool isReady;
        internal float maxDelay;
        internal Scene client;
        internal NetworkManager manager;

        public void SetMaxDelay(float seconds) { maxDelay = seconds; }

        /// <summary>Delivers to the client; a Scene message loads that scene there.</summary>
        public bool Send(short msgType, MessageBase msg)
        {
            // Only a Scene message has any effect; every other message is dropped. The call always
            // reports success.
            if (msgType == MsgType.Scene && msg is StringMessage scene) client.pendingLoad = scene.value;
            return true;
        }
    }

    public static class NetworkServer
    {
        static Scene scene;
        static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        static readonly List<NetworkConnection> connections = new List<NetworkConnection>();

        public static bool active { get { return scene != null; } }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) { handlers[msgType] = handler; }

        public static void SetClientReady(NetworkConnection conn) { conn.isReady = true; }

        /// <summary>Marks the object's behaviours as the client's local player and moves it into the client's scene.</summary>
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            while (conn.playerControllers.Count <= playerControllerId) conn.playerControllers.Add(new PlayerController());
            conn.playerControllers[playerControllerId] = new PlayerController { playerControllerId = playerControllerId, gameObject = player };
            foreach (var c in player.components)
                if (c is NetworkBehaviour b) b.isLocalPlayer = true;
            // The player object moves into the client's scene, since each client is a scene of
            // this process.
            player.PlaceIn(conn.client, false);
            return true;
        }

        public static void DestroyPlayersForConnection(NetworkConnection conn)
        {
            foreach (var pc in conn.playerControllers) Object.Destroy(pc.gameObject);
            conn.playerControllers.Clear();
        }

        internal static void Listen(Scene host)
        {
            Shutdown();
            scene = host;
        }

        internal static void Connect(NetworkConnection conn)
        {
            connections.Add(conn);
            Deliver(conn, MsgType.Connect, null);
            Deliver(conn, MsgType.Ready, null);
            // Unlike UNet, where the client sends Ready and AddPlayer itself, the server's
            // handlers for Connect, Ready and AddPlayer all run during the connect call.
            Deliver(conn, MsgType.AddPlayer, new AddPlayerMessage { playerControllerId = 0, msgSize = 0 });
        }

        /// <summary>
        /// The client's player objects are destroyed; when the client left (not the server), the
        /// server's Disconnect handler runs first.
        /// </summary>
        internal static void Disconnect(NetworkConnection conn, bool serverGone = false)
        {
            if (!connections.Remove(conn)) return;
            if (!serverGone) Deliver(conn, MsgType.Disconnect, null);
            DestroyPlayersForConnection(conn);
            if (conn.manager != null) conn.manager.client = null;
        }

        internal static void Shutdown()
        {
            foreach (var conn in connections.ToArray()) Disconnect(conn, true);
            handlers.Clear();
            scene = null;
        }

        static void Deliver(NetworkConnection conn, short msgType, MessageBase message)
        {
            if (!handlers.TryGetValue(msgType, out var handler)) return;
            var previous = Engine.Current;
            Engine.Current = scene;
            try { handler(new NetworkMessage { msgType = msgType, conn = conn, message = message }); }
            catch (Exception e) { Engine.Fail(e); }
            finally { Engine.Current = previous; }
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        public string networkAddress = "localhost";
        public float maxDelay = 0.01f;
        public string onlineScene;
        public string offlineScene;
        internal NetworkConnection client;

        /// <summary>Starts the one server in this scene and activates its inactive NetworkIdentity objects.</summary>
        public void StartServer()
        {
            var scene = gameObject.scene;
            NetworkServer.Listen(scene);
            Debug.Log("Server started");
            foreach (var go in scene.objects.ToArray())
                if (!go.activeSelf && go.GetComponent<NetworkIdentity>() != null) go.SetActive(true);
        }

        /// <summary>Connects this scene to the server when networkAddress names this machine.</summary>
        public void StartClient()
        {
            // Never attempts a real connection; it succeeds at once only if this process hosts a
            // server and the address names this machine.
            if (!NetworkServer.active || !Ping.IsOwn(networkAddress))
            {
                Debug.LogError("Failed to connect to " + networkAddress);
                return;
            }
            client = new NetworkConnection { client = gameObject.scene, manager = this };
            NetworkServer.Connect(client);
        }

        public void StopClient()
        {
            if (client != null) NetworkServer.Disconnect(client);
            client = null;
        }

        /// <summary>
        /// Does not load offlineScene, which Unity's NetworkManager does when it is set.
        /// </summary>
        public void StopServer() { NetworkServer.Shutdown(); }

        public void StopHost()
        {
            StopServer();
            StopClient();
        }
    }

    /// <summary>Broadcasting servers sit on an in-process LAN list that listening clients hear from their Update.</summary>
    public class NetworkDiscovery : MonoBehaviour
    {
        internal static readonly List<NetworkDiscovery> lan = new List<NetworkDiscovery>();
        public string broadcastData = "HELLO";
        public bool isServer, isClient;
        bool initialized;

        public bool Initialize()
        {
            initialized = true;
            return true;
        }

        public bool StartAsServer()
        {
            if (!initialized) return false;
            isServer = true;
            lan.Add(this);
            return true;
        }

        public bool StartAsClient()
        {
            if (!initialized) return false;
            isClient = true;
            return true;
        }

        public void StopBroadcast()
        {
            isServer = isClient = false;
            lan.Remove(this);
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }

        /// <summary>
        /// Each frame, a listening client hears every other broadcaster. The sender address is
        /// always "localhost", not a real IP address.
        /// </summary>
        void Update()
        {
            lan.RemoveAll(d => d == null);
            foreach (var server in lan.ToArray())
                if (isClient && server != this) OnReceivedBroadcast("localhost", server.broadcastData);
        }
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage : MessageBase
    {
        public string value;
        public StringMessage() { }
        public StringMessage(string value) { this.value = value; }
    }

    public class AddPlayerMessage : MessageBase
    {
        public short playerControllerId;
        public int msgSize;
        public byte[] msgData;
    }
}
