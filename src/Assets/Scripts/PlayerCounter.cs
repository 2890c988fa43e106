using UnityEngine;
using UnityEngine.Networking;

public class PlayerCounter : NetworkBehaviour
{
    //the value of players in the lobby
    [SyncVar]
    public int players;

    [Command]
    void CmdProvidePlayersToServer(int newPlayers)
    {
        players = newPlayers;
    }

    [ClientCallback]
    public void transmitPlayers(int players)
    {
        // Only do stuff if a client is active:
        if (!NetworkClient.active)
        {
            return;
        }
        // Only the host forwards the count; on other clients the call does nothing.
        if (!isServer)
        {
            Debug.Log("not server, skipping request");
            return;
        }
        else
        {
            Debug.Log("is server, processing request! " + players);
            CmdProvidePlayersToServer(players);
        }
    }
}
