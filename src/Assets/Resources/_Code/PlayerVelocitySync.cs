/*
 * Carries velocities between clients and server. sendVelocity has the server store a pushed
 * velocity and bump a synced counter; the owning client detects this by comparing the counter with
 * its local copy. sendMyRealVelocity reports the owner's own velocity so the server can read it.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PlayerVelocitySync : NetworkBehaviour {
	[SyncVar]
	Vector2 newVelocity = new Vector2(0f, 0f);
	[SyncVar]
	Vector2 myRealVelocity = new Vector2(0f, 0f);

	[SyncVar]
	int velocityCounter = 0;
	int localVelocityCounter = 0;

	int sendVelocityCounter = 0;

	/// <summary>
	/// Stays true after each push until getVelocity copies the counter, so each push is applied
	/// once.
	/// </summary>
	public bool needToUpdateVelocity(){
		return (velocityCounter != localVelocityCounter);
	}

	public void FixedUpdate(){
		sendVelocityCounter--;
	}

	public Vector2 getVelocity(){
		// Marks the current push as consumed.
		localVelocityCounter = velocityCounter;
		return new Vector2(newVelocity[0] * 1f, newVelocity[1] * 1f);
	}

	public Vector2 getMyRealVelocity(){
		return myRealVelocity;
	}

	[Command]
	void CmdProvideVelocityToServer(Vector2 velocity) {
		this.newVelocity = velocity;
		this.velocityCounter++;
	}

	[ClientCallback]
	public void sendVelocity(Vector2 velocity) {
		if (!NetworkClient.active) { return; }
		// After a send, further sends are dropped until FixedUpdate has counted the 10 back down,
		// about 10 physics steps.
		if (sendVelocityCounter > 0){
			return;
		}
		sendVelocityCounter = 10;
		CmdProvideVelocityToServer (velocity);
	}

	[Command]
	void CmdProvideMyRealVelocityToServer(Vector2 velocity) {
		this.myRealVelocity = velocity;
	}

	[ClientCallback]
	public void sendMyRealVelocity(Vector2 velocity) {
		if (!NetworkClient.active) { return; }
		// Only the owning player reports its real velocity.
		if (this.isLocalPlayer) {
			CmdProvideMyRealVelocityToServer (velocity);
		}
	}
}
