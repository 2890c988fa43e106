// Stand-in for Unity's UNET: this process is the host, its own server and client, and a Command runs where it is called.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace UnityEngine {
    public class Coroutine {}
}

namespace UnityEngine.Networking {
    public class SyncVarAttribute : Attribute {}
    public class CommandAttribute : Attribute {}
    public class ClientCallbackAttribute : Attribute {}

    public class NetworkConnection {}

    public static class NetworkServer {
        public static bool active;
    }

    public class NetworkClient {
        public static bool active;
    }

    public class NetworkBehaviour : MonoBehaviour {
        public bool isServer { get { return NetworkServer.active; } }
        public bool isLocalPlayer { get { return gameObject.localPlayer; } }
    }

    public class NetworkManager : MonoBehaviour {
        public string matchName = "default";
        public uint matchSize = 4;
        public NetworkMatch matchMaker;

        protected void Awake() {
            DontDestroyOnLoad(gameObject);
        }

        public void StartMatchMaker() {
            matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo) {
            if (success) {
                StartHost();
            }
        }

        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo) {
            if (success) {
                StartClient();
            }
        }

        public NetworkClient StartHost() {
            NetworkServer.active = true;
            NetworkClient client = StartClient();
            OnStartHost();
            return client;
        }

        public NetworkClient StartClient() {
            NetworkClient.active = true;
            return new NetworkClient();
        }

        public virtual void OnStartHost() {}
    }

    public class NetworkLobbyManager : NetworkManager {
        public string playScene;
        public GameObject gamePlayerPrefab;
        List<GameObject> lobbyPlayers = new List<GameObject>();

        public int numPlayers { get { return lobbyPlayers.Count; } }

        // The host's client enters the lobby with one player.
        public override void OnStartHost() {
            TryToAddPlayer();
        }

        public void TryToAddPlayer() {
            // The player is added at once on the host, with no limit on the count. When
            // OnLobbyServerCreateLobbyPlayer gives null, a bare LobbyPlayer object is used, where
            // UNET would instantiate its lobby player prefab.
            lobbyPlayers.Add(OnLobbyServerCreateLobbyPlayer(new NetworkConnection(), (short)numPlayers) ?? Engine.Prefab("LobbyPlayer"));
        }

        public virtual GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId) {
            return null;
        }

        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) {
            return true;
        }

        /// <summary>
        /// The scene loads at once and a game player is made for every lobby player. Here the
        /// callback's answer marks that player as local, whereas in UNET it decides whether the
        /// game player replaces the lobby player.
        /// </summary>
        public void ServerChangeScene(string newSceneName) {
            Engine.Load(newSceneName);
            foreach (GameObject lobbyPlayer in lobbyPlayers) {
                GameObject gamePlayer = Instantiate(gamePlayerPrefab, gamePlayerPrefab.transform.position, gamePlayerPrefab.transform.rotation);
                gamePlayer.localPlayer = OnLobbyServerSceneLoadedForPlayer(lobbyPlayer, gamePlayer);
            }
        }
    }
}

namespace UnityEngine.Networking.Types {
    public enum NetworkID : ulong {}
}

// A plain stand-in for Unity's matchmaker service: it answers from the matches made in this process.
namespace UnityEngine.Networking.Match {
    public class MatchInfo {
        public NetworkID networkId;
    }

    public class MatchInfoSnapshot {
        public NetworkID networkId;
        public string name;
        public int currentSize;
        public int maxSize;
    }

    public class NetworkMatch : MonoBehaviour {
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        internal static List<MatchInfoSnapshot> matches = new List<MatchInfoSnapshot>();

        /// <summary>
        /// The callback runs at once, before this returns, and null comes back, whereas Unity's
        /// matchmaker answers later.
        /// </summary>
        public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback) {
            callback(true, "", matches.Where(m => m.name.Contains(matchNameFilter)).Skip(startPageNumber * resultPageSize).Take(resultPageSize).ToList());
            return null;
        }

        public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback) {
            MatchInfoSnapshot match = new MatchInfoSnapshot { networkId = (NetworkID)matches.Count, name = matchName, currentSize = 1, maxSize = (int)matchSize };
            matches.Add(match);
            callback(true, "", new MatchInfo { networkId = match.networkId });
            return null;
        }

        public Coroutine JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback) {
            MatchInfoSnapshot match = matches.FirstOrDefault(m => m.networkId == netId && m.currentSize < m.maxSize);
            if (match != null) {
                match.currentSize++;
            }
            callback(match != null, match == null ? "no such match, or it is full" : "", match == null ? null : new MatchInfo { networkId = netId });
            return null;
        }
    }
}
