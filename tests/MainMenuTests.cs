/*
 * Drives the main menu through host commands (clicks, frame steps and screen size) and checks what
 * the player sees and what is saved. This covers texts and sprites drawn from the saved state, the
 * music and controls toggles, the upgrade tabs and purchase confirmation, and the scene load one
 * second after Play. It also covers the printed lines of the login, leaderboard, ads and store
 * services, the looping orb animations, the spinning rings and the camera's bars. Saved state is
 * set through Restart, and persistence is checked by starting the host again after an action.
 */
using System;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : HostTest
{
	static Menu_Navigation Menu => Get<Menu_Navigation> ("Menu");

	[Fact]
	public void TheMenuOpensOnTheSavedState ()
	{
		Restart (m => (m.OverallHighScore, m.CurrentCoins, m.MusicEnabled, m.TiltControls, m.PowerupLevel[0], m.DurationLevel[1]) = (42, 300, false, false, 3, 2));
		Assert.Equal (("42", "300"), (Text ("HighScore"), Text ("Coins")));
		Manager.CurrentCoins = 7;
		Do ("frames 9");
		Assert.Equal ("7", Text ("Coins"));
		// The expected angle is 20 * 10 / 60, about 3.33 degrees, checked to two decimal places:
		// 20 degrees a second over ten sixtieths of a second.
		Assert.Equal (20 * 10 / 60f, Menu.OuterRing.rotation.angle, 2);
		// Each icon's world angle stays 0 while the ring turns, so the icons are turned back
		// against the ring.
		Assert.All (Menu.OuterRing.Cast<Transform> (), icon => Assert.Equal (0, icon.rotation.angle));
		Assert.Equal ((Menu.MusicImage[0], Menu.ControlsImage[0]), (Menu.MusicToggle.sprite, Menu.ControlsToggle.sprite));
		// PowerupLevel[0] was saved as 3, so the first three of the five level pips are on.
		Assert.Equal (new[] { true, true, true, false, false }, Menu.PowerUpgrade[0].Cast<Transform> ().Select (p => p.gameObject.activeSelf));
		Assert.Equal (2, Menu.DurationUpgrade[1].Cast<Transform> ().Count (p => p.gameObject.activeSelf));
		// Shield at level 3 reads 5X, one more than the 4X offered for level 2 in the confirm test
		// below, so the stack limit is the level plus two.
		Assert.Equal (("NEGATE DAMAGE\n5X STACK LIMIT", "6 SEC DURATION"), (Menu.PowerupDescription.text, Menu.PowerupDuration.text));
		// The level 3 shield icon is ShieldImage[2], so the image index is the level minus one, as
		// level 2 giving ShieldImage[1] also shows below.
		Assert.Equal (Menu.ShieldImage[2], Menu.Powerup[0].sprite);
	}

	[Fact]
	public void MusicAndControlsFlipMuteShowAndSave ()
	{
		// A fresh save starts with music and tilt on, so one click turns each off. Index 0 of the
		// sprite arrays marks off and index 1 marks on.
		Do ("click Music", "click Controls");
		Assert.All (Menu.AllAudio, a => Assert.True (a.mute));
		Assert.Equal ((Menu.MusicImage[0], Menu.ControlsImage[0]), (Menu.MusicToggle.sprite, Menu.ControlsToggle.sprite));
		Host.Start ();
		Assert.Equal ((false, false), (Manager.MusicEnabled, Manager.TiltControls));
		Do ("click Music", "click Controls");
		Assert.All (Menu.AllAudio, a => Assert.False (a.mute));
		Assert.Equal ((Menu.MusicImage[1], Menu.ControlsImage[1]), (Menu.MusicToggle.sprite, Menu.ControlsToggle.sprite));
	}

	[Fact]
	public void UpgradesShowItsMenuAndATabShowsOnlyItself ()
	{
		// "click 4" opens the fifth upgrades tab, and only that tab object is left active.
		Do ("click Upgrades", "click 4");
		Assert.False (Menu.MainMenu.activeSelf);
		Assert.Equal (new[] { false, false, false, false, true }, Menu.UpgradesTab.Select (t => t.activeSelf));
		Assert.Equal (("SLOW TIME", "6 SEC DURATION"), (Menu.PowerupDescription.text, Menu.PowerupDuration.text));
		Do ("click OK");
		Assert.True (Menu.MainMenu.activeSelf);
		Assert.False (Menu.UpgradesMenu.activeSelf);
	}

	[Fact]
	public void ConfirmWithEnoughCoinsRaisesTheLevelTakesTheCostAndSaves ()
	{
		// 120 coins cover the cost of 100 for shield level 2, which leaves 20, as checked after
		// Confirm.
		Manager.CurrentCoins = 120;
		Do ("click Upgrades", "click Power 0");
		Assert.Equal (("NEGATE DAMAGE\n4X STACK LIMIT", "COST: 100"), (Text ("UpgradeDescription"), Text ("UpgradeCost")));
		Do ("click Confirm");
		Assert.Equal ((2, 20), (Manager.PowerupLevel[0], Manager.CurrentCoins));
		// Child 1 is the second level pip, which turns on once level 2 is bought.
		Assert.True (Menu.PowerUpgrade[0].GetChild (1).gameObject.activeSelf);
		Assert.Equal (Menu.SpikeImage[0], Menu.Powerup[1].sprite);
		Assert.Equal (Menu.ShieldImage[1], Menu.Powerup[0].sprite);
		Host.Start ();
		Assert.Equal ((2, 20), (Manager.PowerupLevel[0], Manager.CurrentCoins));
	}

	[Fact]
	public void ConfirmWithTooFewCoinsOrCancelChangesNothing ()
	{
		// With no coins, Confirm leaves duration at level 1 and coins at 0, but it still closes
		// the confirmation panel.
		Do ("click Upgrades", "click 1", "click Duration 1");
		Assert.Equal ("+1 SEC DURATION", Text ("UpgradeDescription"));
		Do ("click Confirm");
		Assert.Equal ((1, 0), (Manager.DurationLevel[1], Manager.CurrentCoins));
		Assert.False (Menu.UpgradeConfirmation.activeSelf);
		Do ("click Power 1", "click Cancel");
		Assert.False (Menu.UpgradeConfirmation.activeSelf);
	}

	[Fact]
	public void AMaxedUpgradeSaysSoAndCostsNothing ()
	{
		// Power 3 and duration 5 are each upgrade's top level, so the panel shows no cost and
		// Confirm takes no coins.
		Restart (m => (m.PowerupLevel[3], m.DurationLevel[3], m.CurrentCoins) = (3, 5, 500));
		Do ("click Upgrades", "click 3", "click Power 3");
		Assert.Equal (("ALREADY AT MAX LEVEL", "COST: 0"), (Text ("UpgradeDescription"), Text ("UpgradeCost")));
		Do ("click Confirm", "click Duration 3");
		Assert.Equal (("ALREADY AT MAX LEVEL", 500, 3), (Text ("UpgradeDescription"), Manager.CurrentCoins, Manager.PowerupLevel[3]));
	}

	[Theory]
	[InlineData ("Play")]
	[InlineData ("PlayManager")]
	public void PlayLoadsThePlayModeOneSecondLater (string button)
	{
		// After 59 frames the menu is still showing, and two more frames load Play Mode, so the
		// load falls on the sixtieth or sixty-first frame.
		Do ("click " + button, "frames 59");
		Assert.Equal ("Main Menu", Engine.Scene);
		Do ("frames 2");
		Assert.Equal ("Play Mode", Engine.Scene);
	}

	[Fact]
	public void PlayShowsTheClickExplosion ()
	{
		Do ("click Play");
		Assert.True (Obj ("Click Play Explosion").activeSelf);
	}

	[Fact]
	public void RateUsLeaderboardsAndTheLoginAtStart ()
	{
		// The sign-in runs when the host starts, so its line is printed before any click.
		Assert.True (Printed ("login-----------signed in"));
		Restart (m => m.OverallHighScore = 12);
		Do ("click RateUs", "click Leaderboards");
		Assert.True (Printed ("open URL: https://play.google.com/store/apps/details?id="));
		Assert.True (Printed ("score 12 submitted"));
		Assert.True (Printed ("leaderboard YOUR_LEADERBOARD_ID, best 12"));
	}

	[Fact]
	public void AFinishedRewardedVideoAddsTwentyFiveSavedCoins ()
	{
		Do ("click Ads");
		Assert.True (Printed ("unity ads: shown rewardedVideo"));
		Host.Start ();
		Assert.Equal (25, Manager.CurrentCoins);
	}

	[Fact]
	public void TheShopOpensAndClosesAndTheStoreAnswersUnpaid ()
	{
		Assert.True (Printed ("store: 11 products registered"));
		Do ("click Buy");
		Assert.False (Menu.MainMenu.activeSelf);
		Do ("click BuyConsumable500", "click RestorePurchases", "click Back");
		Assert.True (Menu.MainMenu.activeSelf);
		Assert.True (Printed ("OnPurchaseFailed: FAIL. Product: '500'"));
		Assert.True (Printed ("RestorePurchases FAIL. Not supported on this platform."));
		Assert.Equal (0, Manager.CurrentCoins);
	}

	[Fact]
	public void APaidPurchaseAddsCoinsAndNoAdsRemovesTheAds ()
	{
		// With Pays set, purchases succeed. Without it they fail, as the printed lines in the shop
		// test above show.
		UnityPurchasing.Pays = true;
		Do ("click BuyConsumable500", "click BuyNonConsumableNoAds");
		Assert.Equal (500, Manager.CurrentCoins);
		Assert.NotNull (Obj ("Ads Manager"));
		// No Ads only takes effect on the next load of the menu: the button and the ads manager
		// are gone only after that reload.
		Engine.LoadScene ("Main Menu");
		Do ("frames 1");
		Assert.Null (Obj ("BuyNonConsumableNoAds"));
		Assert.Null (Obj ("Ads Manager"));
	}

	[Fact]
	public void TheAdsShowAtStartAndOnTheirButtons ()
	{
		// The banner is shown twice as the host starts, and the Banner click makes a third.
		Assert.Equal (2, Engine.Output.Count (o => o == "admob: banner defaultBanner"));
		Do ("click Video", "click Like", "click Rate", "click Leaderboard", "click Banner");
		Assert.True (Printed ("unity ads: shown video"));
		Assert.True (Printed ("open URL: https://www.facebook.com/"));
		Assert.True (Printed ("open URL: https://play.google.com/store/apps/details?id=com.example.game"));
		Assert.True (Printed ("leaderboard YOUR_LEADERBOARD_ID, best 0"));
		Assert.Equal (3, Engine.Output.Count (o => o == "admob: banner defaultBanner"));
	}

	[Fact]
	public void TheOrbsLoopAtTheirMenusSpeedsAgainOnEachEnable ()
	{
		var main = Obj ("Orbs").transform.GetChild (0).GetChild (0).GetChild (0).GetComponent<Animation> ();
		// The main menu orbs loop at half speed starting at time 1, while the upgrades orbs loop
		// at quarter speed starting at time 1.6.
		Assert.Equal ((WrapMode.Loop, 0.5f, 1f), (main["Red Explosion"].wrapMode, main["Red Explosion"].speed, main["Red Explosion"].time));
		Do ("click Upgrades", "frames 1");
		var upgrade = Obj ("Upgrades Menu").transform.FindChild ("Orb Group").GetChild (0).GetComponent<Animation> ();
		Assert.Equal ((WrapMode.Loop, 0.25f, 1.6f), (upgrade["Red Explosion"].wrapMode, upgrade["Red Explosion"].speed, upgrade["Red Explosion"].time));
		// Time is cleared here, and closing and reopening the menu sets it back to 1.6, which
		// shows the values are applied on every enable.
		upgrade["Red Explosion"].time = 0;
		Do ("click OK", "click Upgrades");
		Assert.Equal (1.6f, upgrade["Red Explosion"].time);
	}

	[Fact]
	public void RotateGameObjectTurnsByItsSpeed ()
	{
		Do ("frames 59");
		Assert.Equal (45, Obj ("Inner Ring").transform.rotation.angle, 1);
	}

	[Fact]
	public void TheCameraFitsSixteenByTenWithBars ()
	{
		Do ("screen 1024 768");
		// The camera is fitted when the scene loads, so the screen size changes first and then the
		// scene is reloaded. A 4:3 screen fits 16:10 by height (1024 / 768) / (16 / 10) = 1.333 /
		// 1.6 = 0.833, leaving (1 - 0.833) / 2 = 0.083 at the top and bottom.
		Engine.LoadScene ("Main Menu");
		Do ("frames 1");
		var rect = Get<Camera> ("Main Camera").rect;
		Assert.Equal ((0, 0.083, 1, 0.833), (rect.x, Math.Round (rect.y, 3), rect.width, Math.Round (rect.height, 3)));
	}
}
