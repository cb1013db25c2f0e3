/*
 * Turns an enemy toward its target every frame and walks it along its local up axis, which then
 * points at the target. It pauses one half-second tick in four and damages the player on contact
 * at most once per tick.
 */
using UnityEngine;

public class AI_Enemy : MonoBehaviour {
	private float                        time_next_tick;
	private float                      time_between_ticks = 0.5f;
	private int                        movement_step;
	public  GameObject                 target;
	private bool                       armed = true;
	public  float                      movement_rate = 0.05f;

	// Use this for initialization
	void Start() {
		time_next_tick = 0.0f;
	}
	
	// Update is called once per frame
	void Update() {
		if (Time.time >= time_next_tick) {
			movement_step++;
			if (movement_step % 4 == 0) {
				movement_step = 0;
			}

			armed = true;
			time_next_tick = Time.time + time_between_ticks;
		}

		rotation();
		movement();
	}

	private void movement() {
		// Steps run 1, 2, 3, 0 from the first frame, so the enemy moves on three ticks and stands
		// still during step 3.
		if (movement_step < 3) {
			transform.Translate(new Vector3(0, movement_rate, 0));
		}
	}

	private void rotation() {
		Vector3 direction = target.transform.position - transform.position;
		direction.Normalize ();
		float angle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
		
		transform.rotation = Quaternion.Euler (0, 0, angle - 90);
	}

	/// <summary>
	/// armed is cleared on a hit and set again only by the next tick in Update, so a new contact
	/// within the same tick deals no damage.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other) {
		if (other.gameObject.tag == "Player" && armed) {
			other.gameObject.GetComponent<CharacterState>().take_damage(10);
			armed = false;
		}
	}
}
