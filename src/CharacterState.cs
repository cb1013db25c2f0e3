/*
 * Drives the player: WASD moves it along its own axes, the mouse turns it, and space or the left
 * button spawns the Weapon prefab at most once per 0.1-second tick. It holds health that AI_Enemy
 * lowers through take_damage.
 */
using UnityEngine;

public class CharacterState : MonoBehaviour {
	public  int			             health_max = 100;
	private float                    time_next_tick;
	public  double                   health_current;
	private float                    health_percent;
	public  float                    movement_rate = 0.1f;
	private bool                     armed = true;
	private bool                     gameover = false;

	// Use this for initialization
	void Start() {
		time_next_tick = 0.0f;
		health_current = health_max;
	}
	
	// Update is called once per frame
	void Update() {
		if (Time.time >= time_next_tick) {
			armed = true;

			time_next_tick = Time.time + 0.1f;
		}

		if (Input.GetKey(KeyCode.Space) || Input.GetMouseButton(0)) {
			if (armed) {
				Instantiate(Resources.Load<GameObject>("Weapon"),transform.position+transform.up,transform.rotation);
				armed = false;
			}
		}

		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit ();
		}

		// Movement runs before rotation, so keys move along the facing from the previous frame,
		// and W heads toward where the cursor was then.
		movement();
		rotation ();
	}

	private void movement() {
		if (Input.GetKey(KeyCode.A)) {
			transform.Translate(new Vector3(-1 * movement_rate, 0, 0));
		}
		if (Input.GetKey(KeyCode.D)) {
			transform.Translate(new Vector3(movement_rate, 0, 0));
		}
		if (Input.GetKey(KeyCode.W)) {
			transform.Translate(new Vector3(0, movement_rate, 0));
		}
		if (Input.GetKey(KeyCode.S)) {
			transform.Translate(new Vector3(0, -1 * movement_rate, 0));
		}
	}

	private void rotation() {
		Vector3 direction = Camera.main.ScreenToWorldPoint (Input.mousePosition) - transform.position;
		direction.Normalize ();
		float angle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
		
		// Atan2 measures from the x axis; subtracting 90 makes the local up axis, which W and the
		// spawn offset use, point at the cursor.
		transform.rotation = Quaternion.Euler (0, 0, angle - 90);
	}

	public void take_damage(int given_dmg) {
		health_current -= given_dmg;
		// gameover limits the Final_Text spawn to one, while health keeps dropping below zero:
		// from 100, eleven hits of 10 leave -10.
		if (health_current <= 0 && !gameover) {
			GameObject final_text = Resources.Load<GameObject> ("Final_Text");
			Vector3 text_position = new Vector3(-4.3f,2,0);
			Instantiate(final_text,text_position, Quaternion.identity);
			gameover = true;
		}
	}
}
