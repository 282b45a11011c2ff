using UnityEngine;
using UnityEngine.Advertisements;
using admob;

public class AdsManager : MonoBehaviour 
{
	public string BannerID = "ca-app-pub-0000000000000000/0000000000";
	public string IntersitialID = "ca-app-pub-0000000000000000/0000000000";

		// Use this for initialization
		void Start () 
		{

		// Initialize Admob and request a banner
		Admob.Instance().initAdmob(BannerID,IntersitialID);
		// The banner is requested once at startup and stays at the bottom centre.
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 30, "defaultBanner");
		}

		// Update is called once per frame
		void Update () 
		{
				
		}

	// Unity Ads
	public void UnityShowVideo ()
	{
		// Tries the "video" placement first and falls back to "defaultZone"; if neither is ready,
		// no ad is shown and the call does nothing.
		if (Advertisement.IsReady("video"))   
		{
			Advertisement.Show ("video");
		}
		else if (Advertisement.IsReady("defaultZone"))  
		{
			Advertisement.Show("defaultZone");
		}
	}

}
