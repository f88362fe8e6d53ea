/*
 * Builds a small 2D level out of GameObjects and components, then drives it from standard input.
 * Level.Build must run before any frame, since Engine.NewScene inside it empties the scene and
 * resets the time. It returns the player and leaves the GameManager holding the buttons, the
 * obstacles and the timer text. Level.Play holds the input axes for a number of fixed 0.02 s
 * frames. After each line of input, Main prints the time, the player's position and that timer
 * text.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds the level in code, the host's part that a Unity scene would do: a floor and walls, the
/// player, three buttons with their obstacles (a falling block, a laser turret, a sawblade) and
/// the GameManager.
/// </summary>
public static class Level {

	public static Player Build() {
		Engine.NewScene();
		int walls = LayerMask.NameToLayer("Walls");
		// Box takes a centre and a size. The floor spans x -9 to 59 with its top at y 0, and the
		// 25-high walls stand on x -9 to -8 and 59 to 60.
		Box("Floor", 25f, -0.5f, 68f, 1f, walls);
		Box("LeftWall", -8.5f, 12f, 1f, 25f, walls);
		Box("RightWall", 59.5f, 12f, 1f, 25f, walls);

		GameObject blood = new GameObject("Blood");
		blood.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
		blood.AddComponent<SpriteRenderer>().color = new Color(0.7f, 0f, 0f);
		blood.AddComponent<Rigidbody2D>();
		blood.AddComponent<BloodParticle>();
		// Kept inactive, this template is left out of FindObjectsOfType, so it neither falls nor
		// runs; Instantiate sets its copies active.
		blood.SetActive(false);

		GameObject playerObject = Box("Player", 0f, 0.5f, 1f, 1f, LayerMask.NameToLayer("Player"));
		playerObject.AddComponent<SpriteRenderer>();
		playerObject.AddComponent<Rigidbody2D>();
		Player player = playerObject.AddComponent<Player>();
		player.bloodPrefab = blood;
		player.respawnPoint = new Vector2(0f, 0.5f);

		float[] buttonX = { 5f, 20f, 45f };
		Button[] buttons = new Button[buttonX.Length];
		AudioClip click = new AudioClip { name = "click" };
		for (int i = 0; i < buttons.Length; i++) {
			GameObject buttonObject = Box("Button" + i, buttonX[i], 0.25f, 1f, 0.5f, 0);
			// A trigger collider lets the player walk through the button, getting OnTriggerEnter2D
			// instead of being pushed out.
			buttonObject.GetComponent<BoxCollider2D>().isTrigger = true;
			buttonObject.AddComponent<AudioSource>();
			Sprite("trigger", buttonObject).transform.localPosition = new Vector3(0f, 0.315f, 0f);
			buttons[i] = buttonObject.AddComponent<Button>();
			buttons[i].clickSound = click;
			buttons[i].respawnPoint = new Vector2(buttonX[i], 0.5f);
		}

		GameObject block = Box("Block", 12f, 8f, 2f, 2f, walls);
		MoveObject blockMove = block.AddComponent<MoveObject>();
		blockMove.moveTo = new Vector2(12f, 1f);
		blockMove.moveSpeed = 10f;

		GameObject turretObject = new GameObject("LaserTurret");
		turretObject.transform.position = new Vector3(30f, 10f, 0f);
		// A z angle of 270 turns the transform's right axis to (0, -1), so the turret points
		// straight down at the floor.
		turretObject.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
		Sprite("laser", turretObject);
		Sprite("fizzle", turretObject);
		LaserTurret turret = turretObject.AddComponent<LaserTurret>();
		turret.laserActive = false;
		turret.rotateSpeed = 30f;
		turret.limitAngle = true;
		// Angles wrap into [0, 360), so -120 and -60 are 240 and 300, and the starting 270 lies
		// midway between them.
		turret.angleLeft = -120f;
		turret.angleRight = -60f;
		turret.pulsate = true;
		turret.pulseOnTime = 1.5f;
		turret.pulseOffTime = 1f;

		GameObject saw = Box("Sawblade", 52f, 0.75f, 1.5f, 1.5f, 0);
		saw.tag = "Deadly";
		saw.AddComponent<Sawblade>().rotationSpeed = -360f;
		MoveObject sawMove = saw.AddComponent<MoveObject>();
		sawMove.moveTo = new Vector2(48f, 0.75f);
		sawMove.moveSpeed = 2f;

		GameObject managerObject = new GameObject("GameManager");
		managerObject.AddComponent<AudioSource>();
		GameManager manager = managerObject.AddComponent<GameManager>();
		manager.gameMusic = new AudioClip { name = "music" };
		manager.backgroundMaterial = new Material { name = "background" };
		manager.buttons = buttons;
		// Obstacles line up with buttons by index: pressing buttons[0] sets the block moving, as
		// CourseTests checks.
		manager.obstacles = new[] { block, turretObject, saw };
		manager.gameTimerText = managerObject.AddComponent<GUIText>();
		return player;
	}

	/// <summary>Holds the two axes for the given seconds of 0.02 s frames.</summary>
	public static void Play(float horizontal, float vertical, float seconds) {
		Input.axes["Horizontal"] = horizontal;
		Input.axes["Vertical"] = vertical;
		// The frame count is the seconds over 0.02, rounded: 0.6 gives 30 and 0.1 gives 5, and
		// under 0.01 s nothing steps. The axis values stay in Input.axes afterwards, so later
		// frames still see them.
		for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) {
			Engine.Step();
		}
	}

	static GameObject Box(string name, float x, float y, float width, float height, int layer) {
		GameObject box = new GameObject(name) { layer = layer };
		box.transform.position = new Vector3(x, y, 0f);
		box.transform.localScale = new Vector3(width, height, 1f);
		box.AddComponent<BoxCollider2D>();
		return box;
	}

	static GameObject Sprite(string name, GameObject parent) {
		GameObject sprite = new GameObject(name);
		sprite.transform.parent = parent.transform;
		sprite.AddComponent<SpriteRenderer>();
		return sprite;
	}
}

public static class Program {

	/// <summary>Reads lines "H V SECONDS" and prints the time, the player's position and the timer text after each.</summary>
	public static void Main() {
		Player player = Level.Build();
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Runs of spaces give no empty parts, and a line without exactly three parts is
			// skipped. A part that is not a number makes float.Parse throw.
			string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 3) {
				continue;
			}
			float[] values = Array.ConvertAll(parts, p => float.Parse(p, CultureInfo.InvariantCulture));
			Level.Play(values[0], values[1], values[2]);
			Vector3 position = player.transform.position;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t={0:0.00} player=({1:0.00}, {2:0.00}) timer={3}",
				Time.time, position.x, position.y, GameManager.Instance.gameTimerText.text));
		}
	}
}
