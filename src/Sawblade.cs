/*
 * Spins the object about z at rotationSpeed degrees per second.
 */
using UnityEngine;

public class Sawblade : MonoBehaviour {

	public float rotationSpeed;

	void FixedUpdate () {
		transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
	}

}
