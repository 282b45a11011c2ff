/*
 * Counts game-overs in PlayerPrefs, shows an AdMob banner at start, and shows an interstitial once
 * the count reaches 5. Each game-over also sends the score parsed from HighScoreTxt to a Google
 * Play Games leaderboard.
 */
using UnityEngine;
using admob;
using google.service.game;
using UnityEngine.UI;

public class RetryManager : MonoBehaviour {

	GoogleGame game;
	public string BannerID = "YOUR_ADMOB_BANNER_ID";
	public string IntersitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
	public int GameOverInt;
	public Text HighScoreTxt;

	void Save()
	{
		PlayerPrefs.SetInt("GameOverInt", GameOverInt);
	}
	void Load()
	{
		GameOverInt = PlayerPrefs.GetInt("GameOverInt");
	}
	// Use this for initialization
	void Start () {
		Load ();
		game = GoogleGame.Instance();
		Admob.Instance().initAdmob(BannerID,IntersitialID);
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 30, "defaultBanner");
	}
	
	// Update is called once per frame
	void Update () {
		// Tries again every frame when the count reached 5 while no interstitial was ready.
		if (GameOverInt >= 5) {
			if (Admob.Instance ().isInterstitialReady ()) {
				Admob.Instance ().showInterstitial ();
				// Resets to 1, not 0, so four more game-overs (2, 3, 4, 5) are needed before the
				// next interstitial.
				GameOverInt = 1;
				Save();
				game.submitLeaderboardScore("YOUR_LEADERBOARD_ID", int.Parse (HighScoreTxt.text));
			}
		}
	}
	public void ShowAdmobIntersitial() {
		GameOverInt += 1;
		Save();
		if (GameOverInt >= 5) {
			if (Admob.Instance().isInterstitialReady()) {
				Admob.Instance().showInterstitial();
				GameOverInt = 1;
				Save();
			}
		}
		// int.Parse throws if HighScoreTxt does not hold a plain integer.
		game.submitLeaderboardScore("YOUR_LEADERBOARD_ID", int.Parse (HighScoreTxt.text));
	}

	public void ShowAdmob() {
		Admob.Instance().initAdmob(BannerID,IntersitialID);
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
	}

	void onGameEvent(int result_code, string eventName, string data){
	}
}
