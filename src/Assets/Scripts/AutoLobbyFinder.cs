using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking.Match;
using UnityEngine.Networking;

public class AutoLobbyFinder : MonoBehaviour
{
    NetworkLobbyManager lobbyManager;

    //asks the matchmaker for matches as soon as the lobby loads
    void Start()
    {
        lobbyManager = GameObject.Find("LobbyManager").GetComponent<NetworkLobbyManager>();
        lobbyManager.StartMatchMaker();
        // Asks for the first page of up to ten matches; the reply arrives later in OnMatchList,
        // not before this call returns.
        lobbyManager.matchMaker.ListMatches(0, 10, "", true, 0, 0, OnMatchList);
    }

    //joins the first match listed, or creates and hosts one when none is
    void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
    {
        // A failed request is handled like an empty list, so this client then creates and hosts a
        // new match.
        if (success && matches.Count > 0)
        {
            lobbyManager.matchMaker.JoinMatch(matches[0].networkId, "", "", "", 0, 0, lobbyManager.OnMatchJoined);
        }
        else
        {
            lobbyManager.matchMaker.CreateMatch(lobbyManager.matchName, lobbyManager.matchSize, true, "", "", "", 0, 0, lobbyManager.OnMatchCreate);
        }
    }
}
