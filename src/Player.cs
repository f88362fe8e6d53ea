/*
 * Runs the platformer controls from FixedUpdate: reads the raw axes, steers horizontally, buffers
 * jump presses and recent ground or wall contact in short timers, and jumps when both timers
 * overlap. JumpChecks casts the collider's circle down and sideways to set grounded and the jump
 * direction. Die hides and freezes the body, sprays blood and starts Respawn, which fades the
 * sprite back in at respawnPoint.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	const float jumpStrengthHorizontal = 20f;
	const float jumpStrengthVertical = 18f;
	const float horizontalDeadzone = 0.3f;
	const float horizontalDrag = 0.75f;
	const float verticalDrag = 0.85f;

	/// <summary>
	/// The gap between press and release levels means a press counts once and must fall below 0.3
	/// before another can register.
	/// </summary>
	const float jumpActivationThreshold = 0.5f;
	const float jumpReleaseThreshold = 0.3f;

	/// <summary>
	/// A press is remembered for 0.2 s and a contact for 0.1 s, so slightly early presses and
	/// slightly late jumps still work.
	/// </summary>
	const float jumpAnticipationDuration = 0.2f;
	const float jumpRetainDuration = 0.1f;
	const float jumpTimeoutDuration = 0.1f;
	
	//vars to track things
	private bool grounded;
	private Vector2 jumpDirection = Vector2.zero;
	private bool dead;

	//timers and jump button check vars
	private float jumpWallTouchTimer;
	private float jumpButtonTimer;
	private bool jumpButtonResetRequired;
	private float horizontalTimeout;

	//used for wallcasts
	private static int wallLayer;
	public GameObject bloodPrefab;
	public Vector2 respawnPoint;

	static Vector2 wallJumpBoost = new Vector2(0f, 1.05f);
	
	void Start() {
		wallLayer = LayerMask.GetMask("Walls");
	}

	void FixedUpdate() {
		//timers
		horizontalTimeout = Mathf.MoveTowards(horizontalTimeout, 0f, Time.deltaTime);
		jumpButtonTimer = Mathf.MoveTowards(jumpButtonTimer, 0f, Time.deltaTime);
		jumpWallTouchTimer = Mathf.MoveTowards(jumpWallTouchTimer, 0f, Time.deltaTime);
		//input checks
		float axisHoriz = Input.GetAxisRaw("Horizontal");
		float axisVert = Input.GetAxisRaw("Vertical");
		//horizontal movement
		if (horizontalTimeout < float.Epsilon) {
			// The target horizontal speed is axisHoriz times 18. Force only pushes toward it: at
			// input 1 and speed 10, vDiff is 8 and the force is 8^1.3, about 14.9; above 18 no
			// force is applied.
			float vDiff = axisHoriz * jumpStrengthVertical - rigidbody2D.velocity.x;
			if (vDiff * axisHoriz >= 0) {
				float scale = Mathf.Pow(Mathf.Abs(vDiff), 1.3f);
				rigidbody2D.AddForce(new Vector2(axisHoriz * scale, 0f), ForceMode2D.Force);
			}
		}
		//jump button analogue checks
		if (axisVert > jumpActivationThreshold && !jumpButtonResetRequired) {
			jumpButtonResetRequired = true;
			jumpButtonTimer = jumpAnticipationDuration;
		} else if (axisVert < jumpReleaseThreshold && jumpButtonResetRequired) {
			jumpButtonResetRequired = false;
		}

		//check for horizontal movement
		if (Mathf.Abs(axisHoriz) < horizontalDeadzone && grounded) {
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x * horizontalDrag, rigidbody2D.velocity.y);
		}
		//check for cutting jump short
		if (axisVert < jumpReleaseThreshold) {
			if (rigidbody2D.velocity.y > 0f) {
				rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, rigidbody2D.velocity.y * verticalDrag);
			}
		}

		JumpChecks();

		//jumping
		if (jumpWallTouchTimer >= float.Epsilon && jumpButtonTimer >= float.Epsilon) {
			jumpButtonTimer = 0f;
			jumpWallTouchTimer = 0f;
			// Zeroing vertical speed first gives every jump the same height regardless of falling
			// speed.
			rigidbody2D.velocity = new Vector2(rigidbody2D.velocity.x, 0f);
			Vector2 force = new Vector2(jumpStrengthHorizontal * jumpDirection.x, jumpStrengthVertical * jumpDirection.y);
			rigidbody2D.AddForce(force, ForceMode2D.Impulse);
			if (Mathf.Abs(jumpDirection.x) > 0.1f) {
				// Steering is held off for 0.1 s after a sideways jump so input does not cancel
				// the push off the wall.
				horizontalTimeout = jumpTimeoutDuration;
			}
		}

		Utilities.DebugRect(collider2D.bounds, jumpWallTouchTimer >= float.Epsilon ? Color.green : Color.yellow);
	}

	void JumpChecks() {
		//jump checks
		grounded = false;
		jumpDirection = Vector2.zero;
		// Each hit's normal is summed into jumpDirection; the player's own collider is skipped.
		var hits = Physics2D.CircleCastAll(collider2D.bounds.center, (collider2D.bounds.extents.x - 0.05f), new Vector2(0f, -1f), 0.1f, wallLayer);
		foreach (RaycastHit2D hit in hits) {
			if (hit.collider != collider2D) {
				grounded = true;
				jumpWallTouchTimer = jumpRetainDuration;
				jumpDirection += hit.normal;
			}
		}
		//walls
		if (grounded) {
			jumpDirection.Normalize();
			jumpDirection += wallJumpBoost;
			jumpDirection.Normalize();
			return;
		}
		hits = Physics2D.CircleCastAll(collider2D.bounds.center, (collider2D.bounds.extents.x - 0.05f), new Vector2(1f, 0f), 0.1f, wallLayer);
		foreach (RaycastHit2D hit in hits) {
			if (hit.collider != collider2D) {
				jumpWallTouchTimer = jumpRetainDuration;
				jumpDirection += hit.normal;
			}
		}
		hits = Physics2D.CircleCastAll(collider2D.bounds.center, (collider2D.bounds.extents.x - 0.05f), new Vector2(-1f, 0f), 0.1f, wallLayer);
		foreach (RaycastHit2D hit in hits) {
			if (hit.collider != collider2D) {
				jumpWallTouchTimer = jumpRetainDuration;
				jumpDirection += hit.normal;
			}
		}
		// Example: a wall on the left has normal (1, 0); adding (0, 1.05) and normalising gives
		// about (0.69, 0.72). With no hits the direction is the boost alone, (0, 1).
		jumpDirection.Normalize();
		jumpDirection += wallJumpBoost;
		jumpDirection.Normalize();
	}

	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.CompareTag("Deadly")) {
			Die();
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.CompareTag("Deadly")) {
			Die();
		}
	}

	public void Die() {
		// The dead flag blocks repeat deaths from several hits until Respawn clears it.
		if (dead) {
			return;
		}
		dead = true;
		collider2D.enabled = false;
		rigidbody2D.isKinematic = true;
		renderer.enabled = false;
		for (int i = 0; i < 12; i++) {
			GameObject blood = Instantiate(bloodPrefab, transform.position, Quaternion.identity) as GameObject;
			blood.transform.Rotate(0f, 0f, Random.Range(0f, 360f));
			blood.rigidbody2D.velocity = blood.transform.up * 3f;
		}
		StartCoroutine(Respawn());
	}

	IEnumerator Respawn () {
		transform.position = respawnPoint;
		yield return new WaitForSeconds(2f);
		SpriteRenderer render = renderer as SpriteRenderer;
		render.enabled = true;
		Color c = render.color;
		c.a = 0f;
		// Alpha rises by 0.09 every 0.05 s, about half a second, then is set to exactly 1.
		while (c.a < 0.99f) {
			c.a += 0.09f;
			render.color = c;
			yield return new WaitForSeconds(0.05f);
		}
		c.a = 1f;
		render.color = c;
		// Physics and the collider return only after the fade, so the player cannot die again
		// while invisible or fading.
		rigidbody2D.isKinematic = false;
		collider2D.enabled = true;
		dead = false;
	}

}
