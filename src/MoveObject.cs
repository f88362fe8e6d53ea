/*
 * Slides the object in a straight line to moveTo at moveSpeed units per second after StartMoving
 * is called.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour {

	public bool isMoving;
	public Vector2 moveTo;
	public float moveSpeed = 1f;

	void FixedUpdate () {
		if (!isMoving) {
			return;
		}
		transform.position = Vector2.MoveTowards(transform.position, moveTo, moveSpeed * Time.deltaTime);
	}

	public void StartMoving () {
		isMoving = true;
	}

}
