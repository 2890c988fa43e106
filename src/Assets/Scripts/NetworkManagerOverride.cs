using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// This class overrides the NetworkLobbyManager, which handles
/// network instantiation and synchronization in the lobby and game units
/// overriding the function to instantiatePlayer so we can set player teams
/// in a meaningful way.
/// </summary>
public class NetworkManagerOverride : NetworkLobbyManager
{
    //the location where red and blue players can spawn
    public GameObject[] redSpawnLocations;
    public GameObject[] blueSpawnLocations;

    //the number of players added to the network. This is used to determine the team of the next player
    private int playerCounter;

    //overriden so that nonnull references are retrieved.
    private void Start()
    {
        redSpawnLocations = GameObject.FindGameObjectsWithTag("SpawnLocationR");
        blueSpawnLocations = GameObject.FindGameObjectsWithTag("SpawnLocationB");
    }
   
    //hands the lobby's new player count to the lobby scene's PlayerCounter; the lobby still makes its own lobby player
    public override GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId)
    {
        // The +1 counts the player being created here. The scene needs an object named
        // PlayerCounter.
        GameObject.Find("PlayerCounter").GetComponent<PlayerCounter>().transmitPlayers(numPlayers + 1);
        // Returning null leaves creating the lobby player to the base lobby manager.
        return null;
    }

    //assigns the player's team and places it on a random spawn location when the game scene loads
    public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
    {
        //fields are sometimes lost when new scenes are acquired and networked to players
        //this ensures its always available.
        if (redSpawnLocations == null || blueSpawnLocations == null) {
            // The tag lookup runs again in the newly loaded scene.
            Start();
        }

        playerCounter++;
        // Teams alternate by join order: the first player is blue, the second red, and so on. The
        // counter never goes down.
        bool onRedTeam = playerCounter % 2 == 0;
        Debug.Log("Red team: " + onRedTeam + " ");
        Vector3 initialPosition = getRandomSpawnLocation(onRedTeam);

        gamePlayer.transform.position = initialPosition;
        // This runs on the host, which passes transmitTeam's isServer check and sends the team for
        // this player.
        gamePlayer.GetComponent<FlagPositionSync>().transmitTeam(onRedTeam);

        //restart able to move when switched into game scene
        gamePlayer.GetComponent<PlayerMovement>().Start();

        // Returning true lets the lobby go on and hand this game player to the connection.
        return true;
    }

    //provides a random position to spawn on, given the players team
    public Vector3 getRandomSpawnLocation(bool onRedTeam)
    {
        //if the values have been cleared, reget the references. 
        if (redSpawnLocations == null || redSpawnLocations.Length == 0) {
            Start();
        }

        // Each team needs at least one tagged spawn object. The int form of Random.Range excludes
        // its upper bound, so the index stays in range.
        if (onRedTeam) {
           return redSpawnLocations[Random.Range(0, redSpawnLocations.Length)].transform.position;
        } else {
            return blueSpawnLocations[Random.Range(0, blueSpawnLocations.Length)].transform.position;
        }
    }
}
