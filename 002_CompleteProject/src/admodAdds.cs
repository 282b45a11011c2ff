/*
 * Shows an AdMob banner on start, signs in to Google Play Games and logs its events. HighScore is
 * parsed from HighScoreTxt every frame and submitted right before the leaderboard is shown.
 */
using UnityEngine;
using admob;
using google.service.game;
using UnityEngine.UI;

public class admodAdds : MonoBehaviour {

	public string BannerID = "YOUR_ADMOB_AD_UNIT_ID";
	public string IntersitialID = "YOUR_ADMOB_AD_UNIT_ID";

	GoogleGame game;
	public int result_code;
	public string eventName;
	public string data;
	public Text HighScoreTxt;
	public int HighScore;

	void Start () {
		Debug.Log("start unity demo-------------");
		GoogleGame.Instance().gameEventHandler += onGameEvent;
		game = GoogleGame.Instance();
		Admob.Instance().initAdmob(BannerID,IntersitialID);
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
		// Start has already subscribed onGameEvent, and Login removes it before adding it again,
		// so it stays registered only once.
		this.Login();
	}

	public void ShowAdmob() {
		Admob.Instance().initAdmob(BannerID,IntersitialID);
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
	}

	public void FBLike(){
		Application.OpenURL("https://www.facebook.com/example.game.page");
	}
	public void Rate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
	}
	public void Login() {
		game.login(true, false);
		// Removing before adding keeps the handler from being added twice, however often Login or
		// ShowLeaderboard runs.
		GoogleGame.Instance().gameEventHandler -= onGameEvent;
		GoogleGame.Instance().gameEventHandler += onGameEvent;
	}

	public void ShowLeaderboard() {
		game.login(true,false);
		GoogleGame.Instance().gameEventHandler -= onGameEvent;
		GoogleGame.Instance().gameEventHandler += onGameEvent;
		game.submitLeaderboardScore("YOUR_LEADERBOARD_ID", HighScore);
		game.showLeaderboard("YOUR_LEADERBOARD_ID");
	}
	void Update () {
		// Parsed every frame; int.Parse throws if the text is not a plain integer.
		HighScore = int.Parse (HighScoreTxt.text);
	}

	void onGameEvent(int result_code, string eventName, string data){
		Debug.Log(eventName+"-----------"+data);
	}
}
