/*
 * Patrols a square, one side per second, with a step counter that Update advances on a one-second
 * timer and that movement reads every frame.
 */
using UnityEngine;

public class AI_Civ : MonoBehaviour {
	private float                        time_next_tick;
	private int                        movement_step;
	public  float                      movement_rate = 0.01f;

	// Use this for initialization
	void Start() {
		time_next_tick = 0.0f;
	}
	
	// Update is called once per frame
	void Update() {
		// Because time_next_tick starts at 0, the first frame sets the step to 1, so the cycle
		// runs 1, 2, 3, 0: up, right, down, left.
		if (Time.time >= time_next_tick) {
			movement_step++;
			if (movement_step % 4 == 0) {
				movement_step = 0;
			}

			time_next_tick = Time.time + 1.0f;
		}

		rotation();
		movement();
	}

	private void movement() {
		if (movement_step == 0) {
			transform.Translate(new Vector3(-1 * movement_rate, 0, 0));
		}
		if (movement_step == 2) {
			transform.Translate(new Vector3(movement_rate, 0, 0));
		}
		if (movement_step == 1) {
			transform.Translate(new Vector3(0, movement_rate, 0));
		}
		if (movement_step == 3) {
			transform.Translate(new Vector3(0, -1 * movement_rate, 0));
		}
	}

	private void rotation() {
		// Only the y part, 10 minus y, is nonzero: below y 10 the angle is 90 and rotation 0;
		// above it, rotation is -180.
		Vector3 direction = new Vector3 (transform.position.x, 10, 0) - transform.position;
		direction.Normalize ();
		float angle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
		
		transform.rotation = Quaternion.Euler (0, 0, angle - 90);
	}
}
