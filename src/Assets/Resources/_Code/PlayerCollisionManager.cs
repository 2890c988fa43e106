/*
 * Each physics step, the server finds the first other player within radius and pushes the two
 * apart along the line between them. Each player takes the other's last reported speed through
 * PlayerVelocitySync.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PlayerCollisionManager : NetworkBehaviour {
	PlayerVelocitySync velocitySync;
	public float radius;
	public LayerMask otherPlayers;

	public void Start(){
		velocitySync = this.GetComponent<PlayerVelocitySync> ();
	}

	public void FixedUpdate() {
		if (!this.isServer) {
			return;
		}
		Collider2D[] otherPlayersCollisions = Physics2D.OverlapCircleAll (transform.position, radius, otherPlayers);
		foreach (Collider2D other in otherPlayersCollisions) {
			if (other.gameObject != this.gameObject) {
				Vector2 otherLocation = other.transform.position;
				Vector2 thisLocation = this.transform.position;
				Vector2 midpoint = new Vector2((thisLocation.x + otherLocation.x) / 2, (thisLocation.y + otherLocation.y) / 2);
				// This points from the midpoint toward this player. For example, this at (0,0) and
				// other at (2,0) gives (-1,0), so the other player is pushed along (1,0).
				Vector2 normalized = new Vector2 (thisLocation.x - midpoint.x, thisLocation.y - midpoint.y).normalized;
				Vector2 inverseNormalized = normalized * -1;

				float velocityMagnitudeThis = velocitySync.getMyRealVelocity ().magnitude;
				other.gameObject.GetComponent<PlayerVelocitySync> ().sendVelocity (inverseNormalized * velocityMagnitudeThis);
				// The other's magnitude is read after its push was sent, so it is the speed it
				// last reported, not the pushed one.
				PlayerVelocitySync otherVelocitySync = other.gameObject.GetComponent<PlayerVelocitySync> ();
				float velocityMagnitudeOther = otherVelocitySync.getMyRealVelocity ().magnitude;

				velocitySync.sendVelocity (velocityMagnitudeOther * normalized);
				// Only one pair is resolved per step, even if several players overlap.
				return;
			}
		}
	}
}
