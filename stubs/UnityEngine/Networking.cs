// A plain stand-in for Unity's networking layer, with only the members that src/ calls. A host is the
// server and its own client in this one process. A client's connection is a TCP connection to the
// host's networkAddress and networkPort; no state crosses it: no SyncVar is copied and no command is
// sent to another process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine.Networking {

    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute {
        public string hook;
    }

    // A command is a plain call.
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }

    public class SyncListString : List<string> { }

    // The old networking layer: makes no connection.
    public static class Network {
        public static void Connect(string ip, int remotePort) { }
    }

    public class NetworkBehaviour : MonoBehaviour {
        public bool isServer { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        Dictionary<FieldInfo, object> synced = new Dictionary<FieldInfo, object>();

        public virtual void OnStartServer() { }
        public virtual void OnStartClient() { }

        // On the server, a SyncVar whose value has changed since the last frame has its hook called.
        internal override void Step() {
            if (!isServer) return;
            foreach (var f in GetType().GetFields()) {
                var hook = f.GetCustomAttribute<SyncVarAttribute>()?.hook;
                if (hook == null) continue;
                var value = f.GetValue(this);
                bool seen = synced.TryGetValue(f, out var old);
                synced[f] = value;
                if (seen && !Equals(old, value)) Engine.Send(this, hook, value);
            }
        }
    }

    public static class NetworkServer {
        internal static TcpListener listener;
        public static bool active => listener != null;

        // Once each, while the server is active: isServer set, then OnStartServer.
        public static void SpawnObjects() {
            if (!active) return;
            foreach (var b in Object.FindObjectsOfType<NetworkBehaviour>().Where(b => !b.isServer)) {
                b.isServer = true;
                b.OnStartServer();
            }
        }
    }

    public class NetworkManager : MonoBehaviour {
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        internal bool clientActive;
        TcpClient connection;

        public void StartHost() {
            NetworkServer.listener = new TcpListener(IPAddress.Loopback, networkPort);
            NetworkServer.listener.Start();
            DontDestroyOnLoad(gameObject);
            NetworkServer.SpawnObjects();
            OnClientConnected();
            OnStartHost();
        }

        // Connects without holding up the frames; when no host answers, nothing more happens.
        public void StartClient() {
            connection = new TcpClient();
            StartCoroutine(Connecting(connection.ConnectAsync(networkAddress, networkPort)));
        }

        IEnumerator Connecting(Task connect) {
            while (!connect.IsCompleted) yield return null;
            if (connect.IsCompletedSuccessfully) OnClientConnected();
        }

        void OnClientConnected() {
            clientActive = true;
            foreach (var b in FindObjectsOfType<NetworkBehaviour>()) b.OnStartClient();
        }

        // At the end of the frame every object not kept is destroyed and the scene is built.
        public void ServerChangeScene(string newSceneName) {
            Engine.nextScene = newSceneName;
            Engine.sceneLoaded = () => OnServerSceneChanged(newSceneName);
        }

        public virtual void OnStartHost() { }
        public virtual void OnServerSceneChanged(string sceneName) { }
    }

    public class NetworkLobbyManager : NetworkManager {
        public string playScene;
        // The prefabs, handed in by the start: each call builds one new object.
        public Func<GameObject> lobbyPlayerPrefab, gamePlayerPrefab;

        public virtual void OnLobbyStartHost() { }

        public override void OnStartHost() => OnLobbyStartHost();

        // One lobby player for this connection, while a client is active.
        public void TryToAddPlayer() {
            if (clientActive && !FindObjectsOfType<NetworkLobbyPlayer>().Any(p => p.isLocalPlayer)) SetLocalPlayer(lobbyPlayerPrefab().transform, true);
        }

        // One game player for each lobby player, local where the lobby player is.
        public override void OnServerSceneChanged(string sceneName) {
            foreach (var p in FindObjectsOfType<NetworkLobbyPlayer>()) SetLocalPlayer(gamePlayerPrefab().transform, p.isLocalPlayer);
        }

        static void SetLocalPlayer(Transform t, bool local) {
            foreach (var b in t.gameObject.components.OfType<NetworkBehaviour>()) b.isLocalPlayer = local;
            foreach (var child in t.children) SetLocalPlayer(child, local);
        }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour {
        public bool readyToBegin;
        public short playerControllerId;

        // When every lobby player on the server is ready, the lobby manager changes to its playScene.
        public void SendReadyToBeginMessage() {
            readyToBegin = true;
            if (NetworkServer.active && FindObjectsOfType<NetworkLobbyPlayer>().All(p => p.readyToBegin)) {
                var manager = FindObjectsOfType<NetworkLobbyManager>()[0];
                manager.ServerChangeScene(manager.playScene);
            }
        }

        public void SendNotReadyToBeginMessage() {
            readyToBegin = false;
        }
    }
}

namespace UnityEngine.Networking.Match {

    public class NetworkMatch : MonoBehaviour { }

    public class MatchInfoSnapshot { }
}
