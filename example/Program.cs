// The start: builds the scene and the two resources that the scripts load, then plays one frame for
// each line of standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program {
	public static void BuildScene() {
		GameObject.Reset();
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		GameObject player = Place("Player", 0, 0, "Player");
		player.AddComponent<CharacterState>();
		Place("Enemy", 4, 0, "Enemy").AddComponent<AI_Enemy>().target = player;
		Place("Civ", -3, -3).AddComponent<AI_Civ>();
		GameObject weapon = new GameObject("Weapon");
		weapon.AddComponent<Weapon>();
		// Small enough not to touch the player, one unit behind it.
		Collider2D blade = weapon.AddComponent<Collider2D>();
		blade.isTrigger = true;
		blade.radius = 0.4f;
		weapon.MakeAsset();
		// The text art is missing, so the final text is a blank placeholder.
		new GameObject("Final_Text").MakeAsset();
	}

	static GameObject Place(string name, float x, float y, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, 0);
		o.AddComponent<Collider2D>();
		return o;
	}

	// A line holds the keys held during its frame, and two numbers where the pointer moves.
	static void Main() {
		BuildScene();
		string line;
		while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
			List<float> numbers = new();
			Input.held.Clear();
			foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				if (float.TryParse(word, out float number)) {
					numbers.Add(number);
				} else if (Enum.TryParse(word, out KeyCode key)) {
					Input.held.Add(key);
				}
			}
			if (numbers.Count > 1) {
				Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
			}
			GameObject.Frame();
			Console.WriteLine($"{Time.time:F2} hp {GameObject.FindWithTag("Player").GetComponent<CharacterState>().health_current}" + string.Concat(GameObject.live.Where(o => o.tag != "MainCamera").Select(o => $" | {o.name} {o.transform.position.x:F2} {o.transform.position.y:F2} {o.transform.rotation.angle:F0}")));
		}
	}
}
