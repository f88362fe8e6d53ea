/*
 * Turns the turret each physics step, optionally sweeping between two angles, optionally pulses
 * its beam on and off, then raycasts along its right axis to size the "laser" and "fizzle"
 * children and kill a Player caught in the beam. GameManager switches the beam on through
 * SetActive.
 */
using UnityEngine;

public class LaserTurret : MonoBehaviour {

	public float rotateSpeed;
	public bool limitAngle;
	public float angleLeft = -140f;
	public float angleRight = -30f;
	public bool pulsate;
	public float pulseOnTime = 100f;
	public float pulseOffTime;
	public float pulseTimer;
	private bool pulseStateActive = true;
	public bool laserActive = true;

	//for length scaling and min/max angle
	private Transform laser;
	private Transform fizzle;
	private static int laserLayer;

	// Use this for initialization
	void Start () {
		laser = transform.Find("laser");
		fizzle = transform.Find("fizzle");
		// The beam starts with zero length and is sized from the raycast each step.
		laser.localScale = new Vector3(0f, 1f, 1f);
		laserLayer = LayerMask.GetMask("Walls", "Player");
	}

	// Update is called once per frame
	void FixedUpdate () {
		float angle = transform.localEulerAngles.z;
		if (limitAngle) {
			// Limited turrets sweep back and forth: the sign of rotateSpeed picks the target angle
			// and flips when that angle is reached.
			if (rotateSpeed > 0) {
				angle = Mathf.MoveTowardsAngle(angle, angleRight, rotateSpeed * Time.deltaTime);
				if (Utilities.AnglesEqual(angle, angleRight)) {
					rotateSpeed = -Mathf.Abs(rotateSpeed);
				}
			} else {
				angle = Mathf.MoveTowardsAngle(angle, angleLeft, Mathf.Abs(rotateSpeed) * Time.deltaTime);
				if (Utilities.AnglesEqual(angle, angleLeft)) {
					rotateSpeed = Mathf.Abs(rotateSpeed);
				}
			}
		} else {
			angle += rotateSpeed * Time.deltaTime;
		}
		float delta = angle - transform.localEulerAngles.z;
		// Applying the change as a rotation about a point 0.2 units behind the origin on the local
		// x axis makes the turret pivot there rather than at its own centre.
		transform.RotateAround(transform.TransformPoint(new Vector3(-0.2f, 0f, 0f)), Vector3.forward, delta);
		//pulsation
		if (pulsate) {
			pulseTimer = Mathf.MoveTowards(pulseTimer, 0f, Time.deltaTime);
			if (pulseTimer < float.Epsilon) {
				pulseStateActive = !pulseStateActive;
				pulseTimer = (pulseStateActive ? pulseOnTime : pulseOffTime);
			}
		}
		//laser size and player kills
		float height = laser.localScale.y;
		// The beam thickness eases toward 1 or 0 at 10 units per second, so it grows or shrinks
		// over 0.1 s.
		height = Mathf.MoveTowards(height, (pulseStateActive ? 1f : 0f), Time.deltaTime * 10f);
		if (laserActive && height > float.Epsilon) {
			var hit = Physics2D.Raycast(transform.position, transform.right, 1000f, laserLayer);
			if (hit.collider != null) {
				// Example: a hit at fraction 0.004 of 1000 units gives a 4-unit beam centred at 2
				// with the fizzle at 4.
				laser.localScale = new Vector3(1000f * hit.fraction, height, 1f);
				laser.localPosition = new Vector3(1000f * hit.fraction / 2f, 0f, 0f);
				fizzle.localPosition = new Vector3(1000f * hit.fraction, 0f, 0f);
				fizzle.localScale = new Vector3(height, height, 1f);
			} else {
				laser.localScale = new Vector3(1000f, height, 1f);
				laser.localPosition = new Vector3(500f, 0f, 0f);
				fizzle.localPosition = new Vector3(1000f, 0f, 0f);
				fizzle.localScale = new Vector3(height, height, 1f);
			}
			Player p = hit.collider != null ? hit.collider.GetComponent<Player>() : null;
			// Only a fully grown beam kills, so a pulse that is still growing or shrinking does
			// not.
			if (p != null && height > 0.99f) {
				p.Die();
			}
		} else {
			laser.localScale = new Vector3(0f, 0f, 1f);
			laser.localPosition = Vector3.zero;
			fizzle.localScale = new Vector3(0f, 0f, 1f);
		}
	}

	//used by GameManager
	public void SetActive (bool active) {
		laserActive = active;
	}

}
