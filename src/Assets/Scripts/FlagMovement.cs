using UnityEngine;
using UnityEngine.Networking;

public class FlagMovement : MonoBehaviour
{
    public GameObject flagPrefab;

    public Color flagColor;
    private Vector3 position;

    //the position of the flag when it has not been obtained by either player yet
    public Vector3 originalPosition;

    //the player currently carrying the flag
    private GameObject playerWithFlag;

    //whether or not it is the red flag
    public bool redFlag;

    public LayerMask flagLayerMask;

    void Update()
    {
        //rotation
        Vector3 current = transform.position;
        // Rotates only after moving more than 0.3 on some axis, so small jitter does not spin the
        // flag.
        if (Mathf.Abs(current.x - position.x) > 0.3 || Mathf.Abs(current.y - position.y) > 0.3)
        {
            // Atan gives -90 to 90 degrees, so opposite directions of travel give the same angle.
            // A purely vertical move divides by zero, and Atan of infinity gives 90.
            float angle = Mathf.Atan((current.y - position.y) / (current.x - position.x)) * 180 / Mathf.PI;
            transform.rotation = Quaternion.Euler(0, 0, angle);
            position = current;
        }

        //spawning a colored gradient trail
        GameObject trail = Instantiate(flagPrefab, transform.position, transform.rotation);
        trail.transform.localScale = transform.localScale;
        trail.GetComponent<FadesOut>().setColor(flagColor);
        
        //movement: follow the player carrying the flag, if any

        //if it has no carrier, update transform
        if (playerWithFlag == null)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            foreach (GameObject player in players)
            {
                FlagPositionSync sync = player.GetComponent <FlagPositionSync>();
                // The XOR picks players whose team differs from the flag's colour. Every
                // Player-tagged object needs a FlagPositionSync. With no break, the last matching
                // player found becomes the carrier.
                if (sync.onRedTeam ^ redFlag && sync.hasFlag)
                {
                    playerWithFlag = player;

                    transform.position = player.transform.position;
                }
            }
        } else
        {
            transform.position = playerWithFlag.transform.position;

            //if the player drops the flag
            if (!playerWithFlag.GetComponent<FlagPositionSync>().hasFlag)
            {
                playerWithFlag = null;
                transform.position = originalPosition;
            }
        }
    }

    //whether or not the flag is currently held by a player
    public bool getHeld()
    {
        Vector3 position = transform.position;
        // Held is inferred from position alone. A carrier standing within 0.001 of
        // originalPosition on both axes counts as not held.
        return !(Mathf.Abs(position.x - originalPosition.x) < 0.001 && Mathf.Abs(position.y - originalPosition.y) < 0.001);
    }

}
