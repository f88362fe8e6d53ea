/*
 * Checks the level's hazards: the turret's beam length, kill, sweep and pulse, death by a Deadly
 * object with its blood and respawn, and the sawblade's spin. StillTurret builds the level, stops
 * the turret turning and pulsing, runs one frame and then switches the beam on. Beam tests
 * therefore see a fixed beam pointing down.
 */
using UnityEngine;
using Xunit;

public class HazardTests {

	/// <summary>The level's turret, still and steady, its beam switched on after one frame off.</summary>
	static LaserTurret StillTurret() {
		Level.Build();
		LaserTurret turret = Object.FindObjectsOfType<LaserTurret>()[0];
		turret.rotateSpeed = 0f;
		turret.pulsate = false;
		Engine.Step();
		turret.SetActive(true);
		return turret;
	}

	[Fact]
	public void BeamEndsAtTheFirstWall() {
		LaserTurret turret = StillTurret();
		Level.Play(0f, 0f, 0.2f);
		// Pointing down from (30, 10) onto the floor at y = 0.
		Assert.Equal(10f, turret.transform.Find("laser").localScale.x, 3);
		// The laser sprite is centred halfway along the 10-long beam and the fizzle sits at its
		// end, both on the turret's local x axis.
		Assert.Equal(5f, turret.transform.Find("laser").localPosition.x, 3);
		Assert.Equal(10f, turret.transform.Find("fizzle").localPosition.x, 3);
	}

	[Fact]
	public void OnlyTheFullBeamKills() {
		LaserTurret turret = StillTurret();
		Player player = Object.FindObjectsOfType<Player>()[0];
		player.transform.position = new Vector3(30f, 0.5f, 0f);
		Engine.Step();
		// The player at (30, 0.5) tops out at y 1, so the beam stops there, 9 long.
		Assert.Equal(9f, turret.transform.Find("laser").localScale.x, 3);
		Assert.True(player.renderer.enabled);
		Level.Play(0f, 0f, 0.1f);
		Assert.False(player.renderer.enabled);
	}

	[Fact]
	public void TurretTurnsAboutItsPivotAndSweepsBetweenItsLimits() {
		Level.Build();
		LaserTurret turret = Object.FindObjectsOfType<LaserTurret>()[0];
		float min = 360f, max = 0f;
		// 250 frames are 5 s, which at 30 degrees a second is long enough to reach both ends of
		// the 60-degree sweep.
		for (int i = 0; i < 250; i++) {
			Engine.Step();
			min = System.Math.Min(min, turret.transform.localEulerAngles.z);
			max = System.Math.Max(max, turret.transform.localEulerAngles.z);
		}
		Assert.Equal(240f, min, 0);
		Assert.Equal(300f, max, 0);
		// Without limits it turns on and on: half a turn about the pivot 0.2 behind (30, 10) takes the turret to (30, 10.4).
		turret.limitAngle = false;
		turret.rotateSpeed = 90f;
		turret.transform.localEulerAngles = new Vector3(0f, 0f, 270f);
		turret.transform.position = new Vector3(30f, 10f, 0f);
		Level.Play(0f, 0f, 2f);
		// 2 s at 90 degrees a second add 180 to 270, which wraps to 90.
		Assert.Equal(90f, turret.transform.localEulerAngles.z, 2);
		Assert.Equal(30f, turret.transform.position.x, 3);
		Assert.Equal(10.4f, turret.transform.position.y, 3);
	}

	[Fact]
	public void PulsingBeamGoesOffAndComesBack() {
		Level.Build();
		LaserTurret turret = Object.FindObjectsOfType<LaserTurret>()[0];
		turret.SetActive(true);
		// Off 1 s from the first frame, then on 1.5 s, off 1 s, on again: seen at 0.5, 2, 3 and 4.2 s.
		float[] waits = { 0.5f, 1.5f, 1f, 1.2f }, heights = new float[4];
		for (int i = 0; i < 4; i++) {
			Level.Play(0f, 0f, waits[i]);
			heights[i] = turret.transform.Find("laser").localScale.y;
		}
		Assert.Equal(new[] { 0f, 1f, 0f, 1f }, heights);
	}

	[Fact]
	public void DeadlyTouchKillsAndRespawns() {
		Player player = Level.Build();
		Engine.Step();
		// Right beside the sawblade, whose box starts at x = 51.25.
		player.transform.position = new Vector3(50.7f, 0.5f, 0f);
		Level.Play(1f, 0f, 0.1f);
		// Five frames to the right close the 0.05 gap between the player's edge at 51.2 and the
		// saw. The death spawns 12 blood particles, and the player is already back at (0, 0.5).
		Assert.Equal(12, Object.FindObjectsOfType<BloodParticle>().Length);
		Assert.False(player.renderer.enabled);
		Assert.Equal(new Vector3(0f, 0.5f, 0f), player.transform.position);
		player.Die();
		// Dying again while dead adds no blood.
		Assert.Equal(12, Object.FindObjectsOfType<BloodParticle>().Length);
		Level.Play(0f, 0f, 1.85f);
		// The player is still hidden at 1.85 s and shown again 0.2 s later, with the collider
		// staying off for a while after.
		Assert.False(player.renderer.enabled);
		Level.Play(0f, 0f, 0.2f);
		Assert.True(player.renderer.enabled);
		Assert.False(player.collider2D.enabled);
		Level.Play(1f, 0f, 1f);
		Assert.Equal(1f, ((SpriteRenderer)player.renderer).color.a);
		Assert.True(player.collider2D.enabled && player.transform.position.x > 1f);
		// A Deadly trigger kills too.
		Object.FindObjectsOfType<Sawblade>()[0].collider2D.isTrigger = true;
		// Right beside the sawblade, whose box starts at x = 51.25.
		player.transform.position = new Vector3(50.7f, 0.5f, 0f);
		Level.Play(1f, 0f, 0.1f);
		Assert.False(player.renderer.enabled);
	}

	[Fact]
	public void BloodFadesAndGoes() {
		Player player = Level.Build();
		Engine.Step();
		player.Die();
		Level.Play(0f, 0f, 1.9f);
		BloodParticle blood = Object.FindObjectsOfType<BloodParticle>()[0];
		Assert.Equal(1f, blood.GetComponent<SpriteRenderer>().color.a);
		Level.Play(0f, 0f, 0.3f);
		// Blood keeps full alpha through 1.9 s, fades after that, and is gone by 3.1 s.
		Assert.True(blood.GetComponent<SpriteRenderer>().color.a < 1f);
		Level.Play(0f, 0f, 0.9f);
		Assert.Empty(Object.FindObjectsOfType<BloodParticle>());
	}

	[Fact]
	public void SawbladeSpinsAtItsRotationSpeed() {
		Level.Build();
		Sawblade saw = Object.FindObjectsOfType<Sawblade>()[0];
		Level.Play(0f, 0f, 0.3f);
		// -360 degrees a second for 0.3 s is -108, which wraps into [0, 360) as 252.
		Assert.Equal(252f, saw.transform.localEulerAngles.z, 2);
	}
}
