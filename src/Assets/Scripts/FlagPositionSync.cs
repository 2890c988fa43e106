using UnityEngine;
using UnityEngine.Networking;

public class FlagPositionSync : NetworkBehaviour

{

    /// <summary>
    /// SyncVars are written on the server and copied to clients, so clients change them only
    /// through the Commands below.
    /// </summary>
    [SyncVar]
    public bool hasFlag;
    [SyncVar]
    public bool onRedTeam;
    [SyncVar]
    public int pointsScored;

    private int scoreCounter;

    //running this on client, but telling server to execute
    [Command]
    void CmdProvideTeamToServer(bool onRedTeam)
    {
            this.onRedTeam = onRedTeam;
    }

    [ClientCallback]
    public void transmitTeam(bool onRedTeam)
    {
        // Only do stuff if a client is active:
        if (!NetworkClient.active)
        {
            return;
        }
        Debug.Log(isLocalPlayer + " " + isServer + " "+ onRedTeam);
        // Only the local player or the host sends the team,
        // the host because it assigns teams to all players
        if (isLocalPlayer || isServer)
        {
            // Tell the server about this team
            CmdProvideTeamToServer(onRedTeam);
        }
    }

    //transmitting flag possession state
    [Command]
    void CmdProvideHasFlagToServer(bool hasFlag)
    {
        this.hasFlag = hasFlag;
    }

    [ClientCallback]
    public void transmitHasFlag(bool hasFlag)
    {
        // Only do stuff if a client is active:
        if (!NetworkClient.active)
        {
            return;
        }

        if (isLocalPlayer)
        {
            CmdProvideHasFlagToServer(hasFlag);
        }
    }

    //transmitting increment in score
    [Command]
    void CmdProvideScoreToServer()
    {
        // The server adds one itself, so the client sends only the request and never a total.
        pointsScored = pointsScored + 1;
    }

    [ClientCallback]
    public void transmitScore()
    {
        // Only do stuff if a client is active:
        if (!NetworkClient.active)
        {
            return;
        }
        // There is no local-player check here; score() applies it before calling this.
        CmdProvideScoreToServer();
    }

    ///scores with a 30 update cooldown so players do not score twice in a row
    public void score() {
        //only execute relative score increment from local perspective
        if (!isLocalPlayer) {
            return;
        }

        // The cooldown counts FixedUpdate steps. At 50 steps per second, as HUDController assumes,
        // 30 steps is 0.6 seconds.
        if (scoreCounter > 0) {
            return;
        } else {
            scoreCounter = 30;
        }
        Debug.Log("Scoring!");
        transmitScore(); 
    }

    //decrements the scorecount down to 0
    public void FixedUpdate() {
        if (scoreCounter > 0) {
            scoreCounter--;
        }
    }
}
