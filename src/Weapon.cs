/*
 * Keeps a spawned weapon one unit ahead of the Player-tagged object with its rotation, and
 * destroys it once duration one-second ticks have passed.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	private GameObject following_object;
	private float      time_next_tick;
	public  int        duration = 1;
	private float      time_between_ticks = 1.0f;

	// Use this for initialization
	void Start () {
		following_object = GameObject.FindWithTag ("Player");
		time_next_tick = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = following_object.transform.position + following_object.transform.up;
		transform.rotation = following_object.transform.rotation;

		// time_next_tick starts at 0, so the first frame spends a tick at once; the default
		// duration of 1 ends on that frame.
		if (Time.time >= time_next_tick) {
			duration--;

			time_next_tick = Time.time + time_between_ticks;
		}

		if (duration <= 0) {
			Destroy(gameObject);
		}
		print (duration);
	}

	void OnTriggerEnter2D(Collider2D other) {
		print ("triggered");
		if (other.tag == "Enemy") {
			// Translate works in the enemy's own axes, so this moves it one unit opposite its up
			// axis, away from the target it faces.
			other.transform.Translate(new Vector3(0, -1f, 0));
		}
	}
}
