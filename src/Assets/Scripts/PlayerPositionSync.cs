/*
 * Keeps player positions in step over the network: the local player sends its position to the
 * server every sixth fixed update, and every other copy eases toward the synced value.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerPositionSync : NetworkBehaviour {

    [SyncVar]
    private Vector3 syncPosition;

    Transform myTransform;

    int sendPositionCounter;

    // Use this for initialization
    void Start () {
        myTransform = transform;
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        // The counter starts at 0, so the first step sends at once; after that, counting 5 down to
        // -1 sends every sixth step.
        if (--sendPositionCounter < 0)
        {
            transmitPosition();
            sendPositionCounter = 5;
        }

        LerpPosition();
	}

    void LerpPosition() {
        if (!isLocalPlayer) {
            // Closes 70% of the remaining gap per fixed step, so a gap of 10 units shrinks to 3
            // after one step.
            myTransform.position = Vector3.Lerp(myTransform.position, syncPosition, 0.7f);
        }
    }

    [Command]
    void CmdProvidePositionToServer(Vector3 position) {
        syncPosition = position;
    }

    [ClientCallback]
    void transmitPosition()
    {
        // Only do stuff if a client is active:
        if (!NetworkClient.active)
        {
            return;
        } else if (isLocalPlayer)
        {
            CmdProvidePositionToServer(myTransform.position);
        }
    }
}
