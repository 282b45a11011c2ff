/*
 * Drives whole rounds of the play scene through the test host, steering each one with scripted
 * inputs such as clicks, held touches or keys, tilts, frame counts and forced collisions, then
 * reading the HUD, the scene objects and the saved manager values. Each test restarts from seeded
 * manager values or the defaults, so no test depends on another. Frame counts assume sixty frames
 * a second, which makes 150 frames 2.5 seconds of play. The tests cover the pause and control
 * choice, the score and music, movement limits, spawning and ball behaviour, game over, ads and
 * retry.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayModeTests : HostTest
{
	/// <summary>
	/// Looked up again on every read, because Retry reloads the scene and replaces this canvas with
	/// a new instance.
	/// </summary>
	static Game_UI UI => Get<Game_UI> ("Canvas - Game");
	static Vector3 At (string name) => Obj (name).transform.position;

	[Fact]
	public void TheFirstRoundOpensPausedOnTheControlSelection ()
	{
		// The seeded high score and coins should appear unchanged in the HUD, while the score
		// starts at zero.
		Restart (m => (m.OverallHighScore, m.CurrentCoins) = (9, 40));
		Play ();
		Assert.True (UI.PauseGame && UI.Blur.enabled);
		Assert.Equal (("0", "9", "40"), (Text ("HudScore"), Text ("HudHighScore"), Text ("HudCoins")));
		Assert.NotNull (Obj ("Control Selection"));
		Assert.Null (Obj ("Touch To Start"));
		// One frame after the Analog click removes the selection, and the next frame unpauses and
		// clears the blur.
		Do ("click Analog", "frames 1");
		Assert.Null (Obj ("Control Selection"));
		Do ("frames 1");
		Assert.False (UI.PauseGame || UI.Blur.enabled);
		// Starting the host again reloads the saved manager, which shows that choosing Analog
		// turned tilt off and stopped the selection from being offered again.
		Host.Start ();
		Assert.Equal ((false, false), (Manager.TiltControls, Manager.DisplayControlSelection));
	}

	[Theory]
	[InlineData ("touch")]
	[InlineData ("key A")]
	public void LaterRoundsStartOnAHeldTouchOrKeyA (string hold)
	{
		// With the selection already made, a round opens paused on the tilt instructions and waits
		// for a held input, whichever of the two rows is used.
		Restart (m => m.DisplayControlSelection = false);
		Play ("frames 30");
		Assert.True (UI.PauseGame);
		Assert.NotNull (Obj ("Tilt Instructions"));
		Do (hold, "frames 1");
		Assert.False (UI.PauseGame);
	}

	[Fact]
	public void TheScoreCountsSecondsAndEachTrackPlaysAloneAtTheTimeScale ()
	{
		// 150 frames is 2.5 seconds, which shows as "2", and 33 more frames make about 3.05
		// seconds, or "3". The first track only starts somewhere in between.
		Play ("click Tilt", "frames 150");
		Assert.Equal ("2", Text ("HudScore"));
		Assert.False (UI.BGM[0].isPlaying);
		Do ("frames 33");
		Assert.Equal ("3", Text ("HudScore"));
		Assert.Equal (new[] { true, false, false }, UI.BGM.Select (b => b.isPlaying));
		// Jumping the clock to 30 and then 60 seconds moves play to the second and third track,
		// and only one track plays at a time.
		UI.CurrentTime = 30;
		Do ("frames 1");
		Assert.Equal (new[] { false, true, false }, UI.BGM.Select (b => b.isPlaying));
		UI.CurrentTime = 60;
		// Half time scale should halve the pitch of the playing track.
		Time.timeScale = 0.5f;
		Do ("frames 1");
		Assert.Equal (new[] { false, false, true }, UI.BGM.Select (b => b.isPlaying));
		Assert.Equal (0.5f, UI.BGM[2].pitch);
	}

	[Fact]
	public void TiltMovesThePlayerWithinItsBounds ()
	{
		// A tilt of 0.5 held for 30 frames (half a second) moves the player 2.5, so the player
		// moves ten units a second per unit of tilt, and the 0.25 axis likewise gives 1.25.
		Play ("click Tilt", "tilt 0.5 0.25", "frames 30");
		Assert.Equal ((2.5, 1.25), (Math.Round (At ("Player").x, 2), Math.Round (At ("Player").y, 2)));
		// Larger tilts held for a full second run into the limits, 2.55 and 4.1 at the top right
		// and -2.55 and -3.75 at the bottom left.
		Do ("tilt 0.5 2", "frames 60");
		Assert.Equal ((2.55f, 4.1f), (At ("Player").x, At ("Player").y));
		Do ("tilt -2 -2", "frames 60");
		Assert.Equal ((-2.55f, -3.75f), (At ("Player").x, At ("Player").y));
	}

	[Fact]
	public void WithAnalogControlsAMovingTouchMovesThePlayerByItsDelta ()
	{
		Restart (m => (m.TiltControls, m.DisplayControlSelection) = (false, false));
		// A touch moved by 64 and -40 over four frames should leave the player at about (1, -1).
		Play ("touch 64 -40", "frames 4");
		Assert.Equal ((1.0, -1.0), (Math.Round (At ("Player").x, 2), Math.Round (At ("Player").y, 2)));
	}

	[Fact]
	public void PlayerControlKeepsItsObjectWithinItsBounds ()
	{
		Play ();
		// No control has been chosen here, and one frame is enough for the control script to pull
		// an out-of-range position back to (2.59, -4.18).
		Obj ("Player").transform.position = new Vector3 (3.1f, -5);
		Do ("frames 1");
		Assert.Equal ((2.59f, -4.18f), (At ("Player").x, At ("Player").y));
	}

	[Fact]
	public void SpawnersAimBlinkAndSpawnBlueBeforeTheBuildup ()
	{
		Play ("click Tilt", "frames 150");
		var spawner = Obj ("Spawner 0").transform;
		// The expected angle is that of the vector (2.5, -4) in degrees, about -58, with 360 added
		// to match the 0 to 360 range the rotation reports, about 302.
		Assert.Equal (Math.Atan2 (-4, 2.5) * 180 / Math.PI + 360, spawner.rotation.angle, 2);
		var core = spawner.FindChild ("Core").GetComponent<SpriteRenderer> ();
		// Twenty single-frame samples of the core colour should catch both phases of the blink,
		// white and the first kind's colour.
		var seen = Enumerable.Range (0, 20).Select (_ => { Do ("frames 1"); return core.color; }).Distinct ().ToList ();
		Assert.Contains (Color.white, seen);
		Assert.Contains (Build.Colors[0], seen);
		// By frame 170 two enemies should be in the Enemies parent, both of kind 0 and both named
		// "Enemy".
		Do ("frames 20");
		var enemies = Obj ("Enemies").transform.Cast<Transform> ().ToList ();
		Assert.Equal (2, enemies.Count);
		Assert.All (enemies, e => Assert.Equal ((0, "Enemy"), (e.GetComponent<Ball_Behavior> ().EnemyType, e.name)));
	}

	[Fact]
	public void AfterTheBuildupRedAndGreenComeThenAllFiveKinds ()
	{
		// Seeding Unity's random generator fixes which kinds spawn, so the two sets asserted below
		// come out the same on every run.
		UnityEngine.Random.InitState (7);
		Play ("click Tilt", "frames 1");
		UI.CurrentTime = 30;
		// 900 frames past the 30-second mark is fifteen seconds of spawning, enough for kinds 0 to
		// 2 to appear.
		Do ("frames 900");
		int[] Kinds () => Obj ("Enemies").transform.Cast<Transform> ().Select (e => e.GetComponent<Ball_Behavior> ().EnemyType).Distinct ().Order ().ToArray ();
		Assert.Equal (new[] { 0, 1, 2 }, Kinds ());
		// Clearing the enemies makes the next check see only what spawns after the 60-second mark,
		// which should include all five kinds within 30 seconds.
		foreach (Transform e in Obj ("Enemies").transform) UnityEngine.Object.Destroy (e.gameObject);
		UI.CurrentTime = 60;
		Do ("frames 1800");
		Assert.Equal (new[] { 0, 1, 2, 3, 4 }, Kinds ());
	}

	static Ball_Behavior Ball (string name = "Enemy") => Get<Ball_Behavior> (name);
	static Vector2 Velocity (Component c) => c.GetComponent<Rigidbody2D> ().velocity;

	[Fact]
	public void ABallBouncesOffWallsAtItsSpeedAndBreaksIntoItsCoreOnTheHitAfterItsHealth ()
	{
		Play ("click Tilt", "frames 185");
		var ball = Ball ();
		// A ball moves along its own right axis at speed 2.
		var along = ball.transform.right * 2;
		Assert.Equal ((along.x, along.y), (Velocity (ball).x, Velocity (ball).y), new Near ());
		var wall = Obj ("Wall").transform;
		// The wall is moved just ahead of the ball so that the forced hit reflects it straight
		// back at the same speed.
		wall.position = ball.transform.position + ball.transform.right * 0.2f;
		Do ("hit Enemy Wall");
		Assert.Equal (2, Velocity (ball).magnitude, 3);
		Assert.True (Vector3.Distance (Velocity (ball).normalized, along.normalized * -1) < 0.01f);
		// The first hit takes health from 2 to 1, grows the core to 1.75 and makes a Blue Spark.
		// The third hit breaks the ball, and Unity's destroyed-object check makes the ball test
		// false, leaving a core of kind 0.
		Assert.Equal ((1, 1.75f), (ball.CurrentHealth, ball.transform.FindChild ("Core").localScale.x));
		Assert.NotNull (Obj ("Blue Spark"));
		Do ("hit Enemy Wall", "hit Enemy Wall");
		Assert.False (ball);
		Assert.Equal (0, Get<Core_Behavior> ("BlueCore").CoreType);
	}

	[Fact]
	public void BallsBounceOffEachOtherAndAYellowOneSendsTheOtherAtThePlayer ()
	{
		Play ("click Tilt", "frames 185");
		var (yellow, other) = (Ball (), Obj ("Enemies").transform.GetChild (1).GetComponent<Ball_Behavior> ());
		// Making the first ball yellow (kind 3) means the collision sends the other ball toward
		// the player at that ball's own speed, instead of a plain bounce.
		yellow.EnemyType = 3;
		Engine.Collide (yellow.gameObject, other.gameObject);
		var toPlayer = (At ("Player") - other.transform.position).normalized * other.Speed;
		Assert.True (Vector3.Distance (Velocity (other), toPlayer) < 0.01f);
		Assert.True (yellow.GetComponent<AudioSource> ().isPlaying && other.GetComponent<AudioSource> ().isPlaying);
		// Both balls lose one health from the collision, the same as after a single wall hit.
		Assert.Equal ((1, 1), (yellow.CurrentHealth, other.CurrentHealth));
	}

	[Fact]
	public void AVioletBallGrowsSlowsAndGetsHeavierNearThePlayer ()
	{
		Play ("click Tilt", "frames 1");
		// Kind 4 is made from its prefab at x = 3 and then moved to x = 0.5. Closer to the player
		// its speed falls from 2.5 to 1, while its scale and mass rise, all to within 0.05.
		var violet = UnityEngine.Object.Instantiate (EnemyPrefab (4), new Vector3 (3, 0), Quaternion.identity).GetComponent<Ball_Behavior> ();
		Do ("frames 1");
		Assert.Equal ((2.5f, 0.206f, 17.6f), (violet.Speed, violet.transform.localScale.x, violet.GetComponent<Rigidbody2D> ().mass), new Near (0.05f));
		violet.transform.position = new Vector3 (0.5f, 0);
		Do ("frames 1");
		Assert.Equal ((1f, 0.35f, 30f), (violet.Speed, violet.transform.localScale.x, violet.GetComponent<Rigidbody2D> ().mass), new Near (0.05f));
	}

	[Fact]
	public void TouchingAnEnemyEndsTheRoundWithANewHighScoreSaved ()
	{
		Restart (m => (m.OverallHighScore, m.DisplayControlSelection) = (1, false));
		// 185 frames after key A is about 3.08 seconds, a score of 3, which beats the seeded high
		// score of 1. Game over stops time and saves 3.
		Play ("key A", "frames 185", "hit Player Enemy");
		Assert.Equal ((Game_UI.GameState.GameOver, 0f, 3f), (UI.gameState, Time.timeScale, Manager.OverallHighScore));
		Assert.Equal (("LIGHT BEATS\nGAME OVER\nNEW HIGH SCORE", "3"), (Text ("Game Over"), Text ("GameOverScore")));
		Assert.Null (Obj ("HudScore"));
		// A second hit during game over changes neither the text nor the score.
		Do ("frames 30", "hit Player Enemy");
		Assert.Equal (("LIGHT BEATS\nGAME OVER\nNEW HIGH SCORE", "3"), (Text ("Game Over"), Text ("GameOverScore")));
		// After a restart the saved high score is still 3, and the game-over count now reads 2.
		Host.Start ();
		Assert.Equal ((3f, 2), (Manager.OverallHighScore, Manager.GameOverInt));
	}

	[Fact]
	public void AfterMoreThanFiveGameOversAnInterstitialShowsAndTheCountStartsAgain ()
	{
		// A seeded count of 6 is over five, so this game over shows an interstitial, and the count
		// reads 2 afterwards. A score of 3 does not beat 50, so the text ends in "SCORE".
		Restart (m => (m.OverallHighScore, m.GameOverInt) = (50, 6));
		Play ("click Tilt", "frames 185", "hit Player Enemy");
		Assert.Equal ("LIGHT BEATS\nGAME OVER\nSCORE", Text ("Game Over"));
		Assert.True (Printed ("admob: interstitial shown"));
		Assert.Equal (2, Manager.GameOverInt);
	}

	[Fact]
	public void RetryCountsTheGameOverAndPlaysAgainAndHomeGoesToTheMenu ()
	{
		PlayerPrefs.SetInt ("GameOverInt", 4);
		// 380 frames is about 6.3 seconds, so the round ends with a score of 6, the score that
		// Retry submits.
		Play ("click Tilt", "frames 380", "hit Player Wall");
		// Two from the menu's AdsManager and admodAdds, then Game_UI's and RetryManager's at start.
		Assert.Equal (4, Engine.Output.Count (o => o == "admob: banner defaultBanner"));
		// The Banner click requests one more banner.
		Do ("click Banner");
		Assert.Equal (5, Engine.Output.Count (o => o == "admob: banner defaultBanner"));
		var round = UI;
		// Retry resets the saved game-over count to 1, restores normal time, shows the
		// interstitial and submits the score. One frame later the scene has reloaded with a new
		// canvas.
		Do ("click Retry");
		Assert.Equal ((1, 1f), (PlayerPrefs.GetInt ("GameOverInt"), Time.timeScale));
		Assert.True (Printed ("admob: interstitial shown") && Printed ("score 6 submitted"));
		Do ("frames 1");
		Assert.NotSame (round, UI);
		Assert.Equal ("Play Mode", Engine.Scene);
		// Home from a second game over loads the main menu with time back at normal speed.
		Do ("hit Player Wall", "click Home", "frames 1");
		Assert.Equal (("Main Menu", 1f), (Engine.Scene, Time.timeScale));
	}
}
