/*
 * Checks what happens when the player collects a core and the powerup it starts. The tests cover
 * coins, filling and draining the powerup meter, stacking and switching kinds, and the behaviour
 * of each powerup: the shield, spike, bullets, disable and slow time. Cores are made from the
 * enemy prefabs' own Core objects and touched against the player with a forced collision. Powered
 * seeds one kind's level and fills that kind's meter before a test runs, and after 31 frames the
 * 30-frame fill is complete. Frame counts assume sixty frames a second.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerupTests : HostTest
{
	static Player_Behavior Player => Get<Player_Behavior> ("Player");
	static float Fill => Player.PowerupMeterImage.fillAmount;
	static Powerup_Behavior Powerup (int type) => Player.Powerup[type];

	/// <summary>A core of that kind, made from the scene's own prefab, touched by the player.</summary>
	static GameObject Collect (int kind)
	{
		var core = NewCore (kind);
		Engine.Collide (Obj ("Player"), core);
		return core;
	}

	/// <summary>
	/// Made at (0, -2) from the Core that the prefab of that kind's ball holds, so a core is a
	/// separate object that a test can check for destruction.
	/// </summary>
	static GameObject NewCore (int kind) => UnityEngine.Object.Instantiate (
		EnemyPrefab (kind).GetComponent<Ball_Behavior> ().Core, new Vector3 (0, -2), Quaternion.identity);

	/// <summary>A round under way at these powerup levels, the powerup of that kind full.</summary>
	static void Powered (int kind, int level = 1)
	{
		Restart (m => (m.PowerupLevel[kind], m.DisplayControlSelection) = (level, false));
		Play ("key A", "frames 1");
		Collect (kind);
		Do ("frames 31");
	}

	[Fact]
	public void ACoreAddsItsValueAndFillsTheMeterInItsColourForItsDurationPlusTheLevel ()
	{
		Play ("click Tilt", "frames 1");
		// Collecting a kind-1 core destroys it and adds 2 coins. The HUD coin text only shows the
		// new value after its animation, 30 frames later.
		var core = Collect (1);
		Assert.False (core);
		Assert.Equal (2, Manager.CurrentCoins);
		Assert.True (Get<Animation> ("HudCoins").isPlaying);
		Do ("frames 30");
		Assert.Equal ("2", Text ("HudCoins"));
		Assert.Equal ((1f, true, Build.Colors[1]), (Fill, Player.PowerupActivated, Player.PowerupMeterImage.color));
		Assert.NotNull (Obj ("Spike"));
		// At level 1 this kind's duration is 1/6. The meter then drains by the duration divided by
		// 60 on each frame, which takes 360 frames.
		Assert.Equal (1 / 6f, Player.PowerupDuration, 5);
	}

	[Fact]
	public void ACoreGoesAfterItsLifetimeOrOnTheHitAfterItsDurability ()
	{
		Play ("click Tilt", "frames 1");
		var core = NewCore (0);
		// The core still exists after 598 frames but is gone by 602, which is a lifetime of about
		// ten seconds.
		Do ("frames 598");
		Assert.True (core);
		Do ("frames 4");
		Assert.False (core);
		core = NewCore (0);
		// Two hits wear the durability down to 0, and the next hit destroys the core.
		Do ("hit BlueCore Wall", "hit BlueCore Wall");
		Assert.Equal (0, core.GetComponent<Core_Behavior> ().Durability);
		Do ("hit BlueCore Wall");
		Assert.False (core);
	}

	[Fact]
	public void TheMeterGlowsDrainsOverTheDurationBlinksBelowAQuarterAndEnds ()
	{
		Powered (2);
		Assert.True (Obj ("Glow").transform.localScale.x > 0.075f);
		Do ("frames 240");
		// After 240 of the 360 drain frames, a third of the meter is left.
		Assert.Equal (1 - 240 / 360f, Fill, 2);
		Do ("frames 40");
		// At 280 frames the fill is about 0.22, below a quarter, so twenty sampled frames should
		// show only white and this kind's colour.
		var seen = Enumerable.Range (0, 20).Select (_ => { Do ("frames 1"); return Player.LightGlow.color; }).Distinct ().ToList ();
		Assert.Equal (new[] { Color.white, Build.Colors[2] }.ToHashSet (), seen.ToHashSet ());
		// By frame 380 the 360-frame drain is over, so the powerup is off, the type resets to -1
		// and the bullets are gone.
		Do ("frames 80");
		Assert.Equal ((0f, false, -1), (Fill, Player.PowerupActivated, Player.PowerupType));
		Assert.Null (Obj ("Bullets"));
	}

	[Fact]
	public void ACoreOfTheSameKindRefillsAndAddsAStackAndAnotherKindSwitches ()
	{
		Powered (0);
		Do ("frames 60");
		// A second shield core adds a stack, which shows the second sprite, and refills the meter
		// within ten frames.
		Collect (0);
		Assert.Equal ((2, Powerup (0).PowerupSprite[1]), (Powerup (0).CurrentDurability, Powerup (0).spriteRenderer.sprite));
		Do ("frames 10");
		Assert.True (Fill > 0.95f);
		// A core of another kind removes the shield on the next frame and resets its durability to
		// 1. The new kind takes over once its 30-frame fill has run.
		Collect (3);
		Do ("frames 1");
		Assert.Null (Obj ("Shield"));
		Assert.Equal (1, Powerup (0).CurrentDurability);
		Do ("frames 30");
		Assert.NotNull (Obj ("Disable"));
		Assert.Equal ((3, Build.Colors[3]), (Player.PowerupType, Player.CurrentColor));
	}

	[Theory]
	[InlineData (1, 1, 3)]
	[InlineData (2, 1, 4)]
	[InlineData (4, 1, 5)]
	[InlineData (5, 3, 5)]
	public void TheShieldStacksByLevelAndEachHitTakesOne (int level, int starting, int limit)
	{
		Powered (0, level);
		Assert.Equal (starting, Powerup (0).CurrentDurability);
		Collect (0);
		// Each extra core adds two stacks above level 3 and one otherwise, capped at the limit.
		// For example, level 4 starts at 1, so one core gives 3 and four cores give 5.
		Assert.Equal (Math.Min (starting + (level > 3 ? 2 : 1), limit), Powerup (0).CurrentDurability);
		Collect (0); Collect (0); Collect (0);
		Assert.Equal (limit, Powerup (0).CurrentDurability);
		Do ("frames 10", "hit Shield Wall");
		Assert.Equal (limit - 1, Powerup (0).CurrentDurability);
		for (int i = 1; i < limit; i++) Do ("hit Shield Wall");
		// The last hit turns the powerup off and puts the durability back to the level's starting
		// value.
		Assert.Equal ((false, starting), (Player.PowerupActivated, Powerup (0).CurrentDurability));
		var full = Fill;
		Do ("frames 1");
		// Once broken, the meter drains 30 times faster than normal, losing half the duration in
		// one frame instead of 1/60 of it.
		Assert.Equal (full - 30 / 60f * Player.PowerupDuration, Fill, 4);
		Assert.Null (Obj ("Shield"));
		Do ("frames 13");
		Assert.Equal ((0f, -1), (Fill, Player.PowerupType));
		// After the drain a fresh spike core fills and spawns its spike in the usual 31 frames.
		Collect (1);
		Do ("frames 31");
		Assert.NotNull (Obj ("Spike"));
	}

	[Fact]
	public void ACoreTakenAsTheLastStackBreaksWaitsForTheDrainThenFillsInItsKind ()
	{
		Powered (0);
		// Level 1 starts with one stack, so this single hit breaks the shield.
		Do ("hit Shield Wall");
		// The spike core collected during the fast drain waits for the drain to end, then fills
		// the meter in its own colour, all within 45 frames.
		Collect (1);
		Do ("frames 1");
		Assert.Null (Obj ("Shield"));
		Assert.True (Fill > 0.9f);
		Do ("frames 45");
		Assert.NotNull (Obj ("Spike"));
		Assert.Equal ((1, Build.Colors[1], true), (Player.PowerupType, Player.PowerupMeterImage.color, Player.PowerupActivated));
	}

	[Fact]
	public void TheSpikeDestroysEveryEnemyItTouchesLeavingItsCore ()
	{
		Powered (1, 2);
		// The spike destroys the touched enemy, leaving one enemy and a blue core behind, and it
		// loses none of its own durability.
		Do ("frames 185", "hit Spike Enemy");
		Assert.Single (Obj ("Enemies").transform.Cast<Transform> ());
		Assert.NotNull (Obj ("BlueCore"));
		Assert.Equal (1, Powerup (1).CurrentDurability);
	}

	[Fact]
	public void BulletsFlyFromEachSpawnPointAtTheLevelsRateAndHitOnce ()
	{
		Powered (2, 3);
		// At level 3 the fire rate is 0.7, and 50 frames yields eight bullets.
		Assert.Equal (0.7f, Powerup (2).rateOfFire);
		Do ("frames 50");
		Assert.Equal (8, Engine.Active ().Count (g => g.name == "Bullet"));
		var bullet = Get<Rigidbody2D> ("Bullet");
		// Each bullet flies along its own right axis at speed 6.
		Assert.Equal (6, bullet.velocity.magnitude, 3);
		Assert.True (Vector3.Distance (bullet.velocity.normalized, bullet.transform.right) < 0.01f);
		Do ("frames 150");
		var enemy = Get<Ball_Behavior> ("Enemy");
		Do ("hit Bullet Enemy");
		// The bullet takes one, and the ball's (or core's) own collision with it another.
		Assert.Equal (0, enemy.CurrentHealth);
		Assert.NotNull (Obj ("Bullet Pop"));
		Assert.False (bullet);
		var core = NewCore (4);
		// A bullet hit wears a violet core's durability down to 0.
		Do ("hit Bullet VioletCore");
		Assert.Equal (0, core.GetComponent<Core_Behavior> ().Durability);
	}

	[Theory]
	[InlineData (1, 0, 1)]
	[InlineData (2, 0, 2)]
	[InlineData (3, 3, 1)]
	public void DisableStopsEveryEnemyAndRecoloursThemByLevel (int level, int kind, float speed)
	{
		Restart (m => (m.PowerupLevel[3], m.DisplayControlSelection) = (level, false));
		Play ("key A", "frames 1");
		// A red (kind 1) enemy is made in the Enemies parent, so the disable powerup has a known
		// enemy to recolour.
		var red = UnityEngine.Object.Instantiate (EnemyPrefab (1), new Vector3 (1, 1), Quaternion.identity, Obj ("Enemies").transform).GetComponent<Ball_Behavior> ();
		Collect (3);
		Do ("frames 32");
		Assert.All (Obj ("Enemies").transform.Cast<Transform> (), e => Assert.Equal (0, e.GetComponent<Rigidbody2D> ().velocity.magnitude));
		// At level 1 enemies only stop. At level 2 the red enemy becomes kind 0 with speed 2, and
		// at level 3 it becomes kind 3 with speed 1, and its core is swapped for that kind's own
		// core.
		if (level == 1) return;
		Assert.Equal ((kind, speed, Build.Colors[kind]), (red.EnemyType, red.Speed, red.transform.FindChild ("Core").GetComponent<SpriteRenderer> ().color));
		Assert.Equal (Build.Kinds[kind] + "Core", red.Core.name);
	}

	[Fact]
	public void SlowTimeSlowsTheWorldSpeedsThePlayerAnimationsAndIsSetBack ()
	{
		Powered (4);
		// Slow time halves the time scale and doubles the player's pulse animation so that it
		// keeps its pace. The clock hand keeps turning every frame.
		Assert.Equal (0.5f, Time.timeScale);
		Assert.Equal (2, Get<Animation> ("Player")["Player Pulse"].speed);
		var hand = Obj ("Short Hand").transform.rotation.angle;
		Do ("frames 1");
		Assert.NotEqual (hand, Obj ("Short Hand").transform.rotation.angle);
		// After 760 more frames the time scale and the pulse speed are both back to 1.
		Do ("frames 760");
		Assert.Equal ((1f, 1f), (Time.timeScale, Get<Animation> ("Player")["Player Pulse"].speed));
	}

	[Theory]
	[InlineData (1, 0.5 * 10 / 60, 0.5f / 60)]
	[InlineData (3, 0.015 * 10, 1f / 60)]
	public void FromLevelTwoSlowTimeLeavesThePlayerAndAtThreeTheScoreAtFullSpeed (int level, double step, float tick)
	{
		Powered (4, level);
		var (x, time) = (Obj ("Player").transform.position.x, Get<Game_UI> ("Canvas - Game").CurrentTime);
		Do ("tilt 1 0", "frames 1");
		Assert.Equal (step, Obj ("Player").transform.position.x - x, 4);
		Assert.Equal (tick, Get<Game_UI> ("Canvas - Game").CurrentTime - time, 4);
	}
}
