using UnityEngine;
using UnityEngine.Networking.Match;
using UnityEngine.Networking;

public class AutoLobbyFinder : MonoBehaviour
{
    NetworkLobbyManager lobbyManager;
}
