/*
 * Plays the built scene a few frames at a time with chosen keys and pointer positions, then checks
 * positions, angles, health, spawned objects, quitting and printed lines. Each test calls
 * Program.BuildScene first, which resets time, input, quitting and the live list.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that no two tests share the engine's statics at once.
public class GameTests {
	// Runs frames with the keys held, and counts the weapons seen after each.
	static int Run(int frames, params KeyCode[] keys) {
		// A fresh set, so keys from an earlier Run are released; the pointer is left as it was.
		Input.held = new(keys);
		int weapons = 0;
		for (int i = 0; i < frames; i++) {
			GameObject.Frame();
			weapons += GameObject.live.Count(o => o.name == "Weapon");
		}
		return weapons;
	}

	static Transform Find(string name) => GameObject.live.Single(o => o.name == name).transform;

	static void At(Transform transform, float x, float y, int precision = 2) {
		Assert.Equal(x, transform.position.x, precision);
		Assert.Equal(y, transform.position.y, precision);
	}

	static CharacterState Player() => GameObject.FindWithTag("Player").GetComponent<CharacterState>();

	[Fact]
	public void KeysMoveThePlayerAlongItsOwnAxes() {
		Program.BuildScene();
		// (700 - 400) / 60 puts the pointer 5 units to the player's right, so W moves it along +x
		// and D along -y.
		Input.mousePosition = new Vector3(700, 300, 0);
		Run(1);
		foreach (var (key, x, y) in new[] { (KeyCode.W, 0.1f, 0f), (KeyCode.D, 0.1f, -0.1f), (KeyCode.S, 0f, -0.1f), (KeyCode.A, 0f, 0f) }) {
			Run(1, key);
			At(Find("Player"), x, y);
		}
	}

	[Fact]
	public void PlayerTurnsToThePointer() {
		Program.BuildScene();
		// (340 - 400) / 60 puts the pointer one unit to the left, which gives an angle of 90.
		Input.mousePosition = new Vector3(340, 300, 0);
		Run(1);
		Assert.Equal(90, Find("Player").rotation.angle, 2);
	}

	[Fact]
	public void FiringSpawnsAWeaponAheadOncePerTick() {
		Program.BuildScene();
		Assert.Equal(1, Run(1, KeyCode.Space));
		At(Find("Weapon"), 0, 1);
		Assert.Equal(0, Run(4, KeyCode.Space));
		Assert.Equal(1, Run(3, KeyCode.Mouse0));
		Assert.Equal(0, Run(12));
	}

	[Fact]
	public void EscapeQuits() {
		Program.BuildScene();
		Run(1);
		Assert.False(Application.quitCalled);
		Run(1, KeyCode.Escape);
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void DamageEndsTheGameOnce() {
		Program.BuildScene();
		Run(1);
		Player().take_damage(90);
		Assert.DoesNotContain(GameObject.live, o => o.name == "Final_Text");
		Player().take_damage(10);
		At(Find("Final_Text"), -4.3f, 2);
		Player().take_damage(10);
		Assert.Equal(-10, Player().health_current);
		Assert.Single(GameObject.live, o => o.name == "Final_Text");
	}

	[Fact]
	public void EnemyWalksToThePlayerAndHurtsItOncePerTick() {
		Program.BuildScene();
		Run(1);
		Assert.Equal(90, Find("Enemy").rotation.angle, 2);
		At(Find("Enemy"), 3.95f, 0);
		// At 0.05 a frame the enemy first comes within the summed radii of 1 at x 0.95, and a
		// single hit of 10 follows.
		Run(69);
		Assert.Equal(90, Player().health_current);
		Run(20);
		At(Find("Enemy"), 0.95f, 0);

		// Touching the civilian does nothing, nor does touching the player again within the tick.
		Program.BuildScene();
		// The player is met on the second and fourth of these frames, yet loses 10 only once.
		foreach (Vector3 place in new[] { Find("Civ").position, new Vector3(0.5f, 0, 0), new Vector3(4, 0, 0), new Vector3(0.5f, 0, 0) }) {
			Find("Enemy").position = place;
			Run(1);
		}
		Assert.Equal(90, Player().health_current);
	}

	[Fact]
	public void CivilianWandersInASquareWithoutTurning() {
		Program.BuildScene();
		foreach (var (x, y) in new[] { (-3f, -2.7f), (-2.7f, -2.4f), (-2.4f, -2.7f), (-2.7f, -3f) }) {
			Run(x == -3 ? 30 : 60);
			At(Find("Civ"), x, y, 1);
			Assert.Equal(0, Find("Civ").rotation.angle, 2);
		}
	}

	[Fact]
	public void WeaponFollowsKnocksBackOnlyEnemiesAndGoes() {
		Program.BuildScene();
		Run(1, KeyCode.Space);
		Transform weapon = Find("Weapon");
		// With the pointer at world x 5 the weapon sits at (1, 0); its radius of 0.4 reaches the
		// enemy and the civilian, each 0.5 away, but not the player, 1 away.
		Input.mousePosition = new Vector3(700, 300, 0);
		Find("Enemy").position = new Vector3(1.5f, 0, 0);
		Find("Civ").position = new Vector3(1, 0.5f, 0);
		StringWriter output = new();
		Console.SetOut(output);
		Run(1);
		At(weapon, 1, 0);
		At(Find("Enemy"), 2.45f, 0);
		At(Find("Civ"), 1, 0.51f);
		Assert.DoesNotContain(GameObject.live, o => o.name == "Weapon");
		Assert.Equal("0\ntriggered\ntriggered\n", output.ToString());
	}
}
