/*
 * Tests the manager's save file. A save written through Restart is read back field for field after
 * the host restarts. A file holding some other serialized type is refused, so coins start at 0,
 * and the next save, made by the rewarded video, replaces it. The manager object survives the load
 * of the play scene, and no second tagged copy appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class GameManagerTests : HostTest
{
	[Fact]
	public void SaveGameWritesEveryFieldThatANewManagerReadsBack ()
	{
		Restart (m => {
			(m.CurrentCoins, m.OverallHighScore, m.MusicEnabled, m.TiltControls, m.DisplayControlSelection) = (321, 17, false, false, false);
			(m.GameOverInt, m.CurrentStage, m.CurrentAvatar, m.CurrentMode, m.TotalPlayTime) = (4, 1, 2, 1, 99);
			(m.TotalCoinsCollected, m.TotalDeathCount, m.DeathBefore10, m.DeathByObstacle) = (500, 8, 3, 2);
			(m.PowerupLevel[4], m.DurationLevel[2], m.StageUnlocked[1], m.AvatarUnlocked[2], m.ModeUnlocked[0], m.DeathByBall[3]) = (3, 5, true, true, true, 6);
		});
		Assert.True (File.Exists (Path.Combine (Data, "playerInfo.dat")));
		var m = Manager;
		Assert.Equal ((321, 17f, false, false, false), (m.CurrentCoins, m.OverallHighScore, m.MusicEnabled, m.TiltControls, m.DisplayControlSelection));
		Assert.Equal ((4, 1, 2, 1, 99), (m.GameOverInt, m.CurrentStage, m.CurrentAvatar, m.CurrentMode, m.TotalPlayTime));
		Assert.Equal ((500, 8, 3, 2), (m.TotalCoinsCollected, m.TotalDeathCount, m.DeathBefore10, m.DeathByObstacle));
		// Only index 4 was set. The other entries read back as 1, the level a fresh manager gives
		// them.
		Assert.Equal (new[] { 1, 1, 1, 1, 3 }, m.PowerupLevel);
		Assert.Equal (new[] { 1, 1, 5, 1, 1 }, m.DurationLevel);
		Assert.Equal ((true, true, true, 6), (m.StageUnlocked[1], m.AvatarUnlocked[2], m.ModeUnlocked[0], m.DeathByBall[3]));
	}

	[Serializable]
	public class NotPlayerData { public int CurrentCoins = 1000000; }

	[Fact]
	public void ASaveFileNamingAnotherTypeIsRefusedAndTheNextSaveReplacesIt ()
	{
		using (var file = File.Create (Path.Combine (Data, "playerInfo.dat")))
			new BinaryFormatter ().Serialize (file, new NotPlayerData ());
		Host.Start ();
		Assert.Equal (0, Manager.CurrentCoins);
		Do ("click Ads");
		Host.Start ();
		Assert.Equal ("25", Text ("Coins"));
	}

	[Fact]
	public void OneManagerSurvivesASceneLoadAndIsNotMadeTwice ()
	{
		var first = Manager;
		// Play waits one second before loading, and 61 frames carry past it, as the menu test
		// shows with 59 frames.
		Do ("click PlayManager", "frames 61");
		Assert.Equal ("Play Mode", Engine.Scene);
		Assert.Same (first, Manager);
		Assert.Single (Engine.Active (), g => g.CompareTag ("Game Manager"));
	}
}
