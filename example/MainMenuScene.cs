// Scene 0, "Main Menu": the objects, children, tags, components and inspector values that the menu
// scripts look up or read, with the buttons wired as the README's table says.
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class MainMenuScene
{
	public static void Build ()
	{
		var camera = Obj ("Main Camera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<Camera_AspectRatio> ();
		camera.AddComponent<AudioListener> ();
		Add<Game_Instantiator> ("Game Instantiator").GameManager = GameManager ();
		var ads = Add<AdsManager> ("Ads Manager");
		var buttonManager = Add<ButtonManager> ("Button Manager");
		Add<RotateGameObject> ("Inner Ring").RotationSpeed = 45;

		var canvas = Obj ("Canvas").transform;
		var menu = Add<Menu_Navigation> ("Menu", canvas);
		var main = Obj ("Main Menu", canvas);
		// The upgrades menu starts hidden, and with it every tab, pip and upgrade button made
		// under it.
		var upgrades = Obj ("Upgrades Menu", canvas, active: false);
		menu.MainMenu = main;
		menu.UpgradesMenu = upgrades;
		menu.RingRotateSpeed = 20;
		menu.HighScore = Text ("HighScore", main.transform);
		menu.Coins = Text ("Coins", main.transform);
		menu.OuterRing = Obj ("Outer Ring", main.transform).transform;
		for (int i = 0; i < 5; i++) Obj ("Ring Icon " + i, menu.OuterRing);
		menu.ClickPlayExplosion = Obj ("Click Play Explosion", main.transform, active: false);
		Add<AudioSource> ("Menu Music", main.transform).Play ();
		menu.MusicImage = Sprites ("Music", 2);
		menu.ControlsImage = Sprites ("Controls", 2);
		menu.MusicToggle = Button ("Music", main.transform, Call (menu, "MusicTogglePressed")).AddComponent<Image> ();
		menu.ControlsToggle = Button ("Controls", main.transform, Call (menu, "ControlsTogglePressed")).AddComponent<Image> ();
		Buttons (main.transform, menu, "RateUs", "Leaderboards", "Ads");
		Button ("Play", main.transform, Call (menu, "PlayButtonPressed"));
		Button ("Upgrades", main.transform, Call (menu, "UpgradesButtonPressed"));
		Button ("Buy", main.transform, Call (menu, "BuyButtonPressed"));
		Button ("PlayManager", main.transform, Call (buttonManager, "PlayManager"));
		Button ("Video", main.transform, Call (ads, "UnityShowVideo"));
		Orbs (Obj ("Orb Ring", Obj ("Orbs", main.transform).transform).transform);

		var admob = Add<admodAdds> ("Admob");
		admob.HighScoreTxt = menu.HighScore;
		Button ("Like", main.transform, Call (admob, "FBLike"));
		Button ("Rate", main.transform, Call (admob, "Rate"));
		Button ("Leaderboard", main.transform, Call (admob, "ShowLeaderboard"));
		Button ("Banner", main.transform, Call (admob, "ShowAdmob"));

		// The upgrade menu: tabs, a page a powerup with its upgrade buttons and pip rows.
		Orbs (upgrades.transform);
		// Index i is the powerup type throughout: this image, tab i, its pip rows and
		// UpgradeButton.PowerupType i.
		menu.Powerup = new[] { "Shield", "Spike", "Bullet", "Disable", "Slow Time" }.Select (n => Add<Image> (n + " Image", upgrades.transform)).ToArray ();
		menu.ShieldImage = Sprites ("Shield", 3);
		menu.SpikeImage = Sprites ("Spike", 3);
		menu.PowerupDescription = Text ("PowerupDescription", upgrades.transform);
		menu.PowerupDuration = Text ("PowerupDuration", upgrades.transform);
		menu.UpgradesTab = new GameObject[5];
		menu.PowerUpgrade = new Transform[5];
		menu.DurationUpgrade = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			// All five tab buttons share one handler and differ only in their names, "0" to "4".
			Button (i.ToString (), upgrades.transform, Call (menu, "UpgradesTabPressed"));
			// Only tab 0 starts shown.
			var tab = menu.UpgradesTab[i] = Obj ("Tab " + i, upgrades.transform, active: i == 0);
			menu.PowerUpgrade[i] = Pips ("Power Pips", tab.transform);
			menu.DurationUpgrade[i] = Pips ("Duration Pips", tab.transform);
			for (int type = 0; type < 2; type++)
			{
				// Type 0 is the power upgrade and 1 the duration one, named e.g. "Power 2" and
				// "Duration 2" so each can be clicked by name.
				var button = Button ((type == 0 ? "Power " : "Duration ") + i, tab.transform).AddComponent<UpgradeButton> ();
				(button.MainMenuUI, button.PowerupType, button.UpgradeType) = (menu, i, type);
				button.GetComponent<Button> ().onClick.AddListener (button.UpgradeButtonPressed);
			}
		}
		// Hidden at first, so Confirm and Cancel cannot be clicked until it is shown.
		menu.UpgradeConfirmation = Obj ("Upgrade Confirmation", upgrades.transform, active: false);
		menu.UpgradeDescription = Text ("UpgradeDescription", menu.UpgradeConfirmation.transform);
		menu.UpgradeCost = Text ("UpgradeCost", menu.UpgradeConfirmation.transform);
		Button ("Confirm", menu.UpgradeConfirmation.transform, Call (menu, "ConfirmUpgrade"));
		Button ("Cancel", menu.UpgradeConfirmation.transform, Call (menu, "CancelUpgrade"));
		Button ("OK", upgrades.transform, Call (menu, "UpgradesOKButtonPressed"));
		menu.CorePowerupDuration = Enumerable.Range (0, 5).Select (Core).ToArray ();

		// The shop lies under the main menu: Buy hides the menu and leaves it in sight.
		var shop = Add<Purchaser> ("Shop", canvas);
		Buttons (shop.transform, shop, "BuyConsumable", "BuyConsumable200", "BuyConsumable500", "BuyConsumable3000",
			"BuyConsumable10000", "BuyConsumable30000", "BuyConsumable50000", "BuyConsumable100000",
			"BuyNonConsumable", "BuyNonConsumableNoAds", "BuySubscription", "RestorePurchases");
		// GameObject.Find sees only active objects, so this relies on the shop being active and on
		// running after Buttons made the button.
		shop.NoAdsButton = GameObject.Find ("BuyNonConsumableNoAds");
		shop.Ads = ads.gameObject;
		// Back reuses the upgrades menu's OK handler.
		Button ("Back", shop.transform, Call (menu, "UpgradesOKButtonPressed"));
		// Collected last, so it holds every AudioSource added under the canvas above; one added
		// later is missed.
		menu.AllAudio = All (canvas).Select (t => t.GetComponent<AudioSource> ()).Where (a => a != null).ToArray ();
	}

	/// <summary>Five orbs, each looping its own explosion clip, in a group under holder: the
	/// holder's parent names the menu.</summary>
	static void Orbs (Transform holder)
	{
		var group = Obj ("Orb Group", holder).transform;
		foreach (var kind in new[] { "Red", "Yellow", "Green", "Blue", "Violet" })
		{
			var orb = Obj (kind + " Explosion", group);
			Anim (orb, kind + " Explosion");
			orb.AddComponent<Menu_ExplosionAnimationSettings> ();
		}
	}

	static Transform Pips (string name, Transform tab)
	{
		var row = Obj (name, tab).transform;
		// Every pip starts hidden.
		for (int i = 0; i < 5; i++) Obj ("Pip " + i, row, active: false);
		return row;
	}
}
