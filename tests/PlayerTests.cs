/*
 * Tests that each build a level with Level.Build, advance it through Level.Play or Engine.Step,
 * then assert on the player's velocity and position, or on the background mesh and buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests {

	[Fact]
	public void LevelStartBuildsTheBackgroundAndLightsTheFirstButton() {
		Level.Build();
		Engine.Step();
		// Single throws unless exactly one MeshFilter exists, so this also checks that no other
		// mesh was created.
		MeshFilter background = Object.FindObjectsOfType<MeshFilter>().Single();
		Assert.Equal(new Vector3(-10f, 0f, 10f), background.transform.position);
		Assert.Equal(81 * 61, background.mesh.vertices.Length);
		Assert.Same(GameManager.Instance.backgroundMaterial, background.GetComponent<MeshRenderer>().material);
		Button[] buttons = GameManager.Instance.buttons;
		Assert.Equal(new[] { true, false, false }, buttons.Select(b => b.isGoal));
		Color grey = new Color(0.5f, 0.5f, 0.5f);
		// The goal button's trigger is white and both other buttons' triggers are mid grey.
		Assert.Equal(new[] { Color.white, grey, grey }, buttons.Select(CourseTests.TriggerColor));
	}

	[Fact]
	public void RunSteersAndSlowsOnTheGround() {
		Player player = Level.Build();
		Level.Play(1f, 0f, 0.3f);
		float speed = player.rigidbody2D.velocity.x;
		Assert.True(speed > 3f && player.transform.position.x > 0.5f);
		Level.Play(0f, 0f, 0.1f);
		// After 0.1 s with zero input, speed must fall below 30% of the earlier speed.
		Assert.True(player.rigidbody2D.velocity.x < speed * 0.3f);
		Level.Play(-1f, 0f, 0.3f);
		Assert.True(player.rigidbody2D.velocity.x < -3f);
	}

	[Fact]
	public void JumpLeavesTheGround() {
		Player player = Level.Build();
		Level.Play(0f, 0f, 0.1f);
		Level.Play(0f, 1f, 0.1f);
		Assert.True(player.rigidbody2D.velocity.y > 10f && player.transform.position.y > 1f);
	}

	[Fact]
	public void JumpPressedJustBeforeLandingIsKept() {
		Player player = Level.Build();
		Level.Play(0f, 0f, 0.1f);
		// Dropped from 0.5 above the ground, up is pressed 0.12 s into the fall, before the touch.
		player.transform.position = new Vector3(0f, 1f, 0f);
		Level.Play(0f, 0f, 0.12f);
		// Reaching above 3 is possible only if the press made before touching down still produced
		// a jump.
		Level.Play(0f, 1f, 0.6f);
		Assert.True(player.transform.position.y > 3f);
	}

	[Fact]
	public void WallJumpGoesUpAndAwayFromTheWall() {
		Player player = Level.Build();
		// In the air against the left wall, whose face is at x = -8.
		player.transform.position = new Vector3(-7.5f, 6f, 0f);
		// The player is pushed into the wall before jump input is added.
		Level.Play(-1f, 0f, 0.04f);
		Level.Play(-1f, 1f, 0.04f);
		Assert.True(player.rigidbody2D.velocity.x > 5f && player.rigidbody2D.velocity.y > 5f);
	}

	[Fact]
	public void ReleasingEarlyCutsTheJumpLower() {
		Player player = Level.Build();
		Level.Play(0f, 1f, 0.5f);
		float held = player.transform.position.y;
		player = Level.Build();
		// Both runs last 0.5 s in total, so the only difference is when the jump input is
		// released.
		Level.Play(0f, 1f, 0.1f);
		Level.Play(0f, 0f, 0.4f);
		Assert.True(player.transform.position.y < held - 2f);
	}
}
