// Scene 1, "Play Mode": the objects, children, tags, components and inspector values that the game
// scripts look up or read, with the buttons wired as the README's table says. Objects that `hit`
// takes have one-word names: Player, Wall, Enemy, Bullet, the cores and the powerups.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Build;

static class PlayModeScene
{
	/// <summary>
	/// One pair of times for Game_UI and both spawners, so their phases stay in step.
	/// </summary>
	const float BuildupTime = 30, HardLoopTime = 60;

	public static void Build ()
	{
		var camera = Obj ("Main Camera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<Camera_AspectRatio> ();
		Add<Game_Instantiator> ("Game Instantiator").GameManager = GameManager ();
		var buttonManager = Add<ButtonManager> ("Button Manager");
		var enemies = Obj ("Enemies").transform;
		// Core and explosion i belong to enemy kind i; the Colors index agrees, 0 blue and 3
		// yellow.
		var cores = Enumerable.Range (0, 5).Select (Core).ToArray ();
		var explosions = cores.Select (c => c.Explosion).ToArray ();

		// The third argument is the tag: this canvas is tagged "Game UI".
		var canvas = Obj ("Canvas - Game", null, "Game UI").transform;
		var ui = canvas.gameObject.AddComponent<Game_UI> ();
		(ui.BuildupTime, ui.HardLoopTime) = (BuildupTime, HardLoopTime);
		ui.AudioListener = camera.AddComponent<AudioListener> ();
		ui.Blur = camera.AddComponent<BlurOptimized> ();
		ui.Hud = Obj ("Hud", canvas);
		ui.HudScore = Text ("HudScore", ui.Hud.transform);
		Anim (ui.HudScore.gameObject, "Score Pulse");
		ui.HudHighScore = Text ("HudHighScore", ui.Hud.transform);
		ui.HudCoins = Add<Text> ("HudCoins", ui.Hud.transform, "Coins");
		Anim (ui.HudCoins.gameObject, "Coins Pulse");
		var selection = Obj ("Control Selection", canvas);
		var touchToStart = Obj ("Touch To Start", canvas);
		// Selection comes first, then touch-to-start; tilt instructions come before analog ones.
		ui.InstructionsScreen = new[] { selection, touchToStart };
		ui.ControlInstructions = new[] { Obj ("Tilt Instructions", touchToStart.transform), Obj ("Analog Instructions", touchToStart.transform) };
		Button ("Tilt", selection.transform, Call (ui, "TiltButtonPressed"));
		Button ("Analog", selection.transform, Call (ui, "AnalogButtonPressed"));
		ui.GameOverScreen = Obj ("Game Over Screen", canvas, active: false);
		Text ("Game Over", ui.GameOverScreen.transform);
		ui.GameOverScore = Text ("GameOverScore", ui.GameOverScreen.transform);
		ui.GameOverScore.text = "0";
		ui.BGM = Enumerable.Range (0, 3).Select (i => Add<AudioSource> ("BGM " + i, canvas)).ToArray ();

		var retry = Add<RetryManager> ("Retry Manager");
		retry.HighScoreTxt = ui.GameOverScore;
		// The three calls run in this order on one click.
		Button ("Retry", ui.GameOverScreen.transform, Call (retry, "ShowAdmobIntersitial"), Call (buttonManager, "Retry"), Call (ui, "RetryButtonPressed"));
		Button ("Home", ui.GameOverScreen.transform, Call (ui, "HomeButtonPressed"));
		Button ("Banner", ui.GameOverScreen.transform, Call (retry, "ShowAdmob"));

		// Four walls, all named "Wall": left, right, top and bottom; the top one stands 0.4
		// further out than the bottom.
		foreach (var (x, y) in new[] { (-2.9f, 0f), (2.9f, 0f), (0f, 4.5f), (0f, -4.1f) })
			Obj ("Wall").transform.position = new Vector3 (x, y);

		// The player, its meter and glow, and its five powerups.
		var player = Add<Player_Behavior> ("Player", null, "Player");
		ui.Player = player;
		player.gameObject.AddComponent<PlayerControl> ();
		(player.PowerupType, player.AnalogSpeed, player.TiltSpeed, player.PowerupFillSpeed) = (-1, 5, 10, 2);
		(player.DefaultGlowSize, player.White) = (0.075f, Color.white);
		player.PowerupMeterImage = Add<Image> ("Powerup Meter", canvas);
		player.PowerupMeterImage.fillAmount = 0;
		player.LightGlow = Add<SpriteRenderer> ("Light Glow", Obj ("Glow", player.transform).transform);
		var playerAnimations = new[] { Anim (player.gameObject, "Player Pulse"), Anim (player.LightGlow.gameObject, "Glow Pulse") };
		var bullet = Add<Bullet_Behavior> ("Bullet", null, "Bullet");
		bullet.gameObject.AddComponent<Rigidbody2D> ();
		(bullet.Speed, bullet.Explosion) = (6, Explosion ("Bullet Pop"));
		Engine.Prefab (bullet.gameObject);
		// These one-word names differ from the menu's ("Bullets", "SlowTime") so hit can take
		// them; the list index is the powerup type.
		player.Powerup = new[] { "Shield", "Spike", "Bullets", "Disable", "SlowTime" }.Select ((name, type) => {
			var p = Add<Powerup_Behavior> (name, player.transform);
			p.gameObject.AddComponent<SpriteRenderer> ();
			(p.PowerupType, p.PowerupSprite, p.PlayerAnimation, p.Enemies) = (type, Sprites (name, 5), playerAnimations, enemies);
			(p.BlueCore, p.YellowCore, p.BlueExplosion, p.YellowExplosion) = (cores[0].gameObject, cores[3].gameObject, explosions[0], explosions[3]);
			(p.Blue, p.Yellow, p.TimeSlow, p.ShortHandSpeed) = (Colors[0], Colors[3], 0.5f, -6);
			return p;
		}).ToArray ();
		// Powerup 4, SlowTime, carries the short hand.
		Add<SpriteRenderer> ("Short Hand", player.Powerup[4].transform);
		player.Powerup[2].Bullet = bullet.gameObject;
		player.Powerup[2].BulletSpawn = Enumerable.Range (0, 4).Select (i => {
			var spawn = Obj ("BulletSpawn " + i, player.Powerup[2].transform).transform;
			// Spawn i sits 0.4 out and faces away: i = 1 is at (0, 0.4) turned 90°, so its right
			// points up.
			spawn.localPosition = new Vector3 (new[] { 0.4f, 0, -0.4f, 0 }[i], new[] { 0, 0.4f, 0, -0.4f }[i]);
			spawn.rotation = Quaternion.Euler (0, 0, 90 * i);
			return spawn;
		}).ToArray ();

		// The enemies: a prefab a kind, and the spawners that make them under Enemies.
		var enemyPrefabs = Enumerable.Range (0, 5).Select (kind => {
			var ball = Add<Ball_Behavior> (Kinds[kind] + "Ball", null, "Enemy");
			ball.gameObject.AddComponent<Rigidbody2D> ();
			ball.gameObject.AddComponent<AudioSource> ();
			ball.transform.localScale = new Vector3 (0.2f, 0.2f, 1);
			(ball.EnemyType, ball.Speed, ball.Durability, ball.Core) = (kind, 2, 2, cores[kind].gameObject);
			(ball.Explosion, ball.CollisionExplosion) = (explosions[kind], Explosion (Kinds[kind] + " Spark"));
			(ball.ExplosionSize, ball.ExplosionSpeed, ball.ExplosionTime) = (1, 1, 1);
			Add<SpriteRenderer> ("Core", ball.transform).color = Colors[kind];
			Obj (Kinds[kind] + " Look", ball.transform);
			// Only the kind's own look starts shown; the blue and yellow looks are hidden.
			Obj ("Blue Look", ball.transform, active: false);
			Obj ("Yellow Look", ball.transform, active: false);
			return Engine.Prefab (ball.gameObject);
		}).ToArray ();
		// Each tuple is x, y and start time: spawner 1 starts 1.5 after spawner 0, then both use
		// an interval of 3.
		player.SpawnerCore = new[] { (-2.5f, 4f, 0f), (2.5f, -3.6f, 1.5f) }.Select ((at, i) => {
			var spawner = Add<Spawner_Behavior> ("Spawner " + i);
			spawner.transform.position = new Vector3 (at.Item1, at.Item2);
			(spawner.Player, spawner.Enemies, spawner.Enemy, spawner.Explosion) = (player.transform, enemies, enemyPrefabs, explosions);
			(spawner.StartTime, spawner.SpawnInterval, spawner.BuildupTime, spawner.HardLoopTime) = (at.Item3, 3, BuildupTime, HardLoopTime);
			(spawner.Blue, spawner.Red, spawner.Green, spawner.Yellow, spawner.Violet, spawner.White) = (Colors[0], Colors[1], Colors[2], Colors[3], Colors[4], Color.white);
			Add<SpriteRenderer> ("Core", spawner.transform);
			Add<SpriteRenderer> ("Line", spawner.transform);
			// player.SpawnerCore gets each spawner's SpawnEnemy animation, in spawner order.
			return Anim (spawner.gameObject, "SpawnEnemy");
		}).ToArray ();
	}
}
