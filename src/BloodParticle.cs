using UnityEngine;

/// <summary>
/// Fades alpha to the remaining time over its last second, then destroys itself once the timer
/// reaches zero.
/// </summary>
public class BloodParticle : MonoBehaviour {

	private SpriteRenderer render;
	public float timer = 3f;

	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Time.deltaTime inside FixedUpdate is the fixed step, so the countdown runs in seconds.
		timer = Mathf.MoveTowards(timer, 0f, Time.deltaTime);
		if (timer < 1f) {
			Color c = render.color;
			c.a = timer;
			render.color = c;
		}
		if (timer < float.Epsilon) {
			Destroy(gameObject);
		}
	}

}
