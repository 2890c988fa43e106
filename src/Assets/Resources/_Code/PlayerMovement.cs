/*
 * Drives the local player each physics step. It checks for falling off standable ground, plays
 * sounds, grabs or scores flags, swaps in server-pushed velocity, adds thrust toward the mouse and
 * applies friction. It keeps its own x/y velocity and writes that to the Rigidbody2D. Button 2,
 * charged in Update, reverses velocity. PlayerVelocitySync carries velocities to and from the
 * server, and FlagPositionSync holds team and flag state.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class PlayerMovement : NetworkBehaviour {
	InputController inputController;
	PlayerVelocitySync velocitySync;
	Rigidbody2D rBody2D;

	public LayerMask mudLayerMask;
	public LayerMask flagLayerMask;
	public LayerMask standableLayerMask;
	FlagPositionSync flagPositionSync;

	public float friction = 0.99f;
	public float mudFriction = 0.95f;
	public float propulsionSpeed = 10f;

	float xVelocity;
	float yVelocity;

	public int button2Charge = 0;
	public int maxButton2Charge = 200;

	HUDController HUDController;
	AudioSource usePowerUp;

	AudioSource crash;
	AudioSource bounce;

	int sendRealVelocityCounter = 0;

	public void Start () {
		inputController = GameObject.Find ("GameController").GetComponent<InputController> ();
		velocitySync = this.GetComponent<PlayerVelocitySync> ();
		rBody2D = this.GetComponent<Rigidbody2D> ();
		flagPositionSync = GetComponent<FlagPositionSync> ();
		this.HUDController = GameObject.Find ("GameController").GetComponent<HUDController> ();
		if (this.isLocalPlayer) {
			Camera.main.GetComponent<CameraMovement> ().toFollow = this;
		}
		if (flagPositionSync.onRedTeam) {
			this.GetComponent<SpriteRenderer>().color = Color.red;
		} else {
			this.GetComponent<SpriteRenderer>().color = Color.blue;
		}
		if (GameObject.Find ("Bounce") != null) {
			bounce = GameObject.Find ("Bounce").GetComponent<AudioSource> ();
		}
		if (GameObject.Find ("Crash") != null) {
			crash = GameObject.Find ("Crash").GetComponent<AudioSource> ();
		}
		if (GameObject.Find ("UsePowerUp") != null) {
			usePowerUp = GameObject.Find ("UsePowerUp").GetComponent<AudioSource> ();
		}
	}

	/// <summary>
	/// While true, FixedUpdate only shrinks the player until respawn.
	/// </summary>
	bool dying = false;

	public void FixedUpdate() {
		if (this.isLocalPlayer) {
			tryToDie ();
			if (dying) {
				die ();
				return;
			}

			// A mismatch means physics changed the body since the last step, such as on hitting a
			// wall, so the crash sound plays.
			if (rBody2D.velocity.x != xVelocity || rBody2D.velocity.y != yVelocity) {
				xVelocity = rBody2D.velocity.x;
				yVelocity = rBody2D.velocity.y;
				if (crash == null) {
					// Start is rerun to look up sound objects that were not found earlier.
					Start();
				}
				crash.Play ();
			}

			tryToHoldFlag ();
			tryToUpdateVelocity();
			tryToMoveTowardMouse();
			applyFriction();
			move();
			rBody2D.velocity = new Vector2 (xVelocity, yVelocity);
		}
	}

	public void Update(){
		if (this.isLocalPlayer) {
			tryToUseButton2 ();
		}
	}

	private float getAngleTowardsMouse(){
		Vector2 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		float mouseX = mousePos.x;
		float mouseY = mousePos.y;
		float xChange = mouseX - this.transform.position.x;
		float yChange = mouseY - this.transform.position.y;
		return Mathf.Atan2 (yChange, xChange);
	}

	private void tryToMoveTowardMouse(){
		// Adds propulsionSpeed along the mouse angle each step. An angle of 0 adds (10, 0) at the
		// default speed.
		if (inputController.getButton1Held ()) {
			float angle = getAngleTowardsMouse ();
			float xAddition = propulsionSpeed * Mathf.Cos (angle);
			float yAddition = propulsionSpeed * Mathf.Sin (angle);
			xVelocity += xAddition;
			yVelocity += yAddition;
		}
	}

	/// <summary>
	/// Friction is per step. At 0.99, speed after 100 steps is about 37% of its start; at the mud
	/// value 0.95, it is under 1%.
	/// </summary>
	private void applyFriction(){
		Collider2D mudOverlap = Physics2D.OverlapCircle (transform.position, 0.1f, mudLayerMask);
		if (mudOverlap == null) {
			xVelocity *= friction;
			yVelocity *= friction;
		} else {
			xVelocity *= mudFriction;
			yVelocity *= mudFriction;
		}
	}

	private void move(){

	}

	public float getXVelocity(){
		return xVelocity;
	}

	public float getYVelocity(){
		return yVelocity;
	}

	public void setXVelocity(float xVelocity){
		this.xVelocity = xVelocity;
	}

	public void setYVelocity(float yVelocity){
		this.yVelocity = yVelocity;
	}

	private void tryToUpdateVelocity(){
		// The counter resets to 5, so the real velocity is reported every 6th step.
		if (--sendRealVelocityCounter < 0) {
			sendRealVelocityCounter = 5;
			velocitySync.sendMyRealVelocity (new Vector2 (xVelocity, yVelocity));
		}

		// A server-pushed velocity, such as from a collision, replaces the local one and plays the
		// bounce sound.
		if (velocitySync.needToUpdateVelocity ()) {
			if (bounce == null) {
				Start ();
			}
			bounce.Play ();
			Vector2 velocity = velocitySync.getVelocity();
			xVelocity = velocity[0];
			yVelocity = velocity[1];
		}
	}

	public Vector2 getTargetCameraLocation(){
		// The camera aims ahead of the player by one unit of time's travel at the current
		// velocity.
		return new Vector2(this.transform.position.x + xVelocity * 1.0f, this.transform.position.y + yVelocity * 1.0f);
	}

	private void tryToHoldFlag(){
		Collider2D flagOverlap = Physics2D.OverlapCircle (transform.position, 0.1f, flagLayerMask);
		if (flagOverlap != null) {
			if (!flagOverlap.GetComponent<FlagMovement>().getHeld()) {
				// Only a loose flag of the other team is picked up.
				if (flagOverlap.GetComponent<FlagMovement>().redFlag != flagPositionSync.onRedTeam) {
					flagPositionSync.transmitHasFlag(true);
				}
			}
		}

		if (flagPositionSync.hasFlag) {
			// Two or more flag colliders within 0.5 while carrying counts as a score and drops the
			// carried flag.
			if (Physics2D.OverlapCircleAll(transform.position, 0.5f, flagLayerMask).Length >= 2) {
				flagPositionSync.transmitHasFlag(false);
				flagPositionSync.score();
			}
		}
	}

	private void tryToUseButton2(){
		// Charge grows by one per frame, so at the default maximum it is full after 200 frames.
		if (button2Charge < maxButton2Charge) {
			button2Charge += 1;
		}
		// Requires a full charge. The press reverses both the stored and the body velocity and
		// empties the charge.
		if (inputController.getButton2Pressed () && button2Charge == maxButton2Charge) {
			xVelocity *= -1;
			yVelocity *= -1;
			rBody2D.velocity *= -1;
			button2Charge = 0;
			if (usePowerUp == null) {
				Start ();
			}
			usePowerUp.Play ();
		} 
		// The HUD gets a 0 to 1 fraction; 100 of 200 shows 0.5.
		this.HUDController.setButton2Progress ((float)button2Charge / maxButton2Charge);
	}

	private void tryToDie() {
		// No standable collider under the player starts dying. Motion is zeroed locally and on the
		// server, and any held flag is released.
		if (Physics2D.OverlapCircleAll (transform.position, 0.1f, standableLayerMask).Length == 0) {
			dying = true;
			xVelocity = 0;
			yVelocity = 0;
			velocitySync.sendVelocity (new Vector2 (0, 0));
			rBody2D.velocity = Vector2.zero;
			flagPositionSync.transmitHasFlag(false);
		}
	}

	private void die() {
		// Shrinks 0.004 per step, so from 0.2 it respawns after roughly 50 steps. Scale is then
		// reset and the position set to a team spawn.
		transform.localScale = new Vector3(transform.localScale.x - 0.004f, transform.localScale.y - 0.004f, 1);
		if (transform.localScale.x <= 0.004){
			dying = false;
			transform.localScale = new Vector3(0.2f, 0.2f, 1);
			transform.position = GameObject.Find("LobbyManager").GetComponent<NetworkManagerOverride>().getRandomSpawnLocation(flagPositionSync.onRedTeam);
		}
	}
}
