/*
 * Animates a button's "trigger" child down while a Player overlaps it and back up when the Player
 * leaves, playing a click on entry. When the button is the current goal, entry advances
 * GameManager, gives the Player this button's respawn point and greys the trigger.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	const float pressedPosition = 0.060f;
	const float defaultPosition = 0.315f;

	public Vector2 respawnPoint;
	public AudioClip clickSound;
	private Transform trigger;
	private bool pressed;
	public bool isGoal;

	// Use this for initialization
	void Start () {
		trigger = transform.Find("trigger");
	}
	
	// Update is called once per frame
	void Update () {
		float trigY = trigger.localPosition.y;
		// Eases toward the target at 3 units per second, so the 0.255 travel takes about 0.085 s.
		trigY = Mathf.MoveTowards(trigY, pressed ? pressedPosition : defaultPosition, 3f * Time.deltaTime);
		trigger.localPosition = new Vector3(trigger.localPosition.x, trigY, 0f);
	}

	void OnTriggerEnter2D(Collider2D other) {
		Player p = other.GetComponent<Player>();
		if (p != null) {
			pressed = true;
			audio.PlayOneShot(clickSound);
			if (isGoal) {
				GameManager.Instance.NextObstacle();
				p.respawnPoint = respawnPoint;
				// Clearing isGoal keeps a second entry from advancing again.
				isGoal = false;
				trigger.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		Player p = other.GetComponent<Player>();
		if (p != null) {
			pressed = false;
		}
	}

}
