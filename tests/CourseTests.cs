/*
 * Plays the built level and checks how the buttons light and start their obstacles, how the game
 * timer runs and how MoveObject travels. Each test calls Level.Build first, which resets the
 * shared scene.
 */
using UnityEngine;
using Xunit;

public class CourseTests {

	internal static Color TriggerColor(Button button) => button.transform.Find("trigger").GetComponent<SpriteRenderer>().color;

	/// <summary>
	/// Putting the player on the button's respawn point overlaps the trigger, so this one frame
	/// brings OnTriggerEnter2D.
	/// </summary>
	static void Press(Player player, Button button) {
		player.transform.position = button.respawnPoint;
		player.rigidbody2D.velocity = Vector2.zero;
		Engine.Step();
	}

	[Fact]
	public void GoalButtonStartsItsObstacleAndLightsTheNext() {
		Player player = Level.Build();
		Engine.Step();
		Button[] buttons = GameManager.Instance.buttons;
		GameObject[] obstacles = GameManager.Instance.obstacles;
		// 30 frames at full right axis carry the player from x 0 onto button 0 at x 5.
		Level.Play(1f, 0f, 0.6f);
		Assert.True(obstacles[0].GetComponent<MoveObject>().isMoving);
		Assert.True(buttons[1].isGoal);
		Assert.False(buttons[0].isGoal);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), TriggerColor(buttons[0]));
		Assert.Equal(Color.white, TriggerColor(buttons[1]));
		Assert.Equal(buttons[0].respawnPoint, player.respawnPoint);
		// Left, the trigger slides back up; pressed again, it slides down, and the button starts nothing more.
		player.transform.position = new Vector3(0f, 0.5f, 0f);
		Level.Play(0f, 0f, 0.2f);
		Assert.Equal(0.315f, buttons[0].transform.Find("trigger").localPosition.y, 3);
		Press(player, buttons[0]);
		Level.Play(0f, 0f, 0.1f);
		Assert.Equal(0.06f, buttons[0].transform.Find("trigger").localPosition.y, 3);
		Assert.False(obstacles[1].GetComponent<LaserTurret>().laserActive);
		Assert.True(buttons[1].isGoal);
	}

	[Fact]
	public void TimerRunsFromTheFirstButtonToTheLast() {
		Player player = Level.Build();
		// A second with no button pressed leaves the timer at zero.
		Level.Play(0f, 0f, 1f);
		GUIText timer = GameManager.Instance.gameTimerText;
		Assert.Equal("00:00", timer.text);
		Button[] buttons = GameManager.Instance.buttons;
		Press(player, buttons[0]);
		Level.Play(0f, 0f, 2f);
		Assert.Equal("00:02", timer.text);
		Press(player, buttons[1]);
		Press(player, buttons[2]);
		Level.Play(0f, 0f, 1f);
		Assert.Equal("00:02!!", timer.text);
	}

	[Fact]
	public void MoveObjectReachesMoveToAndStays() {
		Level.Build();
		MoveObject block = Object.FindObjectsOfType<MoveObject>()[0];
		Level.Play(0f, 0f, 0.2f);
		Assert.Equal(8f, block.transform.position.y, 3);
		block.StartMoving();
		Level.Play(0f, 0f, 0.2f);
		// 0.2 s at moveSpeed 10 covers 2 units, y 8 to 6. One more second covers the remaining 5,
		// and the block stops at moveTo.
		Assert.Equal(6f, block.transform.position.y, 3);
		Level.Play(0f, 0f, 1f);
		Assert.Equal(new Vector3(12f, 1f, 0f), block.transform.position);
	}
}
