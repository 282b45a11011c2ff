using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using google.service.game;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Main menu and upgrades screen controller. Every purchase and settings change is written through
/// Game_Manager and saved immediately, so the menu holds no persistent state of its own.
/// </summary>
public class Menu_Navigation : MonoBehaviour
{ 
    private GoogleGame game;
    public int result_code;
    public string eventName;
    public string data;
    public string BannerID = "YOUR_BANNER_AD_UNIT_ID";
    public string IntersitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    // References
    private Game_Manager gameManager;
    // Menu References
    public GameObject MainMenu;
    public GameObject UpgradesMenu;
    public Transform OuterRing;
    public GameObject ClickPlayExplosion;
    public Sprite[] MusicImage;
    public Image MusicToggle;
    public Sprite[] ControlsImage;
    public Image ControlsToggle;
    public Text HighScore;
    public Text Coins;
    public Image[] Powerup;
    public Sprite[] ShieldImage;
    public Sprite[] SpikeImage;
    public GameObject[] UpgradesTab;
    public Transform[] PowerUpgrade;
    public Transform[] DurationUpgrade;
    public GameObject UpgradeConfirmation;
    public Text PowerupDescription;
    public Text PowerupDuration;
    public Text UpgradeDescription;
    public Text UpgradeCost;
    public Core_Behavior[] CorePowerupDuration;
    /// <summary>
    /// Five entries, indexed by powerup type: 0 shield, 1 spike, 2 bullet, 3 disable, 4 slow time.
    /// CorePowerupDuration must therefore hold at least five entries.
    /// </summary>
    private float[] defaultPowerupDuration = new float[5];
    private float[] addedPowerupDuration = new float[5];
    public float RingRotateSpeed;

    // Variables
    private int powerupType;
    private int upgradeType;
    private int upgradeCost;
    private int powerupTab;
    /// <summary>
    /// Each description table is indexed by level minus one. Shield, spike and bullet have five
    /// levels; disable and slow time fill only the first three slots.
    /// </summary>
    private string[] shieldDescription = new string[5];
    private string[] spikeDescription = new string[5];
    private string[] bulletDescription = new string[5];
    private string[] disableDescription = new string[5];
    private string[] slowTimeDescription = new string[5];
    private string upgradeAlreadyMaxedOut;

    // Audio
    public AudioSource[] AllAudio;

    // Use this for initialization
    void Start()
    {
        // The event handler is attached here and again inside Login, which first takes off the
        // one attached here, so onGameEvent is subscribed once.
        game = GoogleGame.Instance();
        game.gameEventHandler += new GoogleGame.GameEventHandler(onGameEvent);
        gameManager = GameObject.FindWithTag("Game Manager").GetComponent<Game_Manager>();
		Login();
		// Update high score text
		HighScore.text = gameManager.OverallHighScore.ToString();
        // Update coin score
        Coins.text = gameManager.CurrentCoins.ToString();
        // Update control settings
        UpdateControlSettings();
        // Update music settings
        UpdateMusicSettings();
        // Update game upgrades
        UpdateUpgradeSettings();
        // Store default powerup durations
        for(int i = 0;i < 5;i++)
        {
            // These base durations are captured before any upgrade is added. Displayed duration is
            // this value plus DurationLevel, as a core adds it, e.g. base 5 at level 3 shows 8 SEC.
            defaultPowerupDuration[i] = CorePowerupDuration[i].PowerupDuration;
        }
        // Set shield, spike, bullets, and disable descriptions
        // Shield descriptions
        shieldDescription[0] = "NEGATE DAMAGE\n3X STACK LIMIT";
        shieldDescription[1] = "NEGATE DAMAGE\n4X STACK LIMIT";
        shieldDescription[2] = "NEGATE DAMAGE\n5X STACK LIMIT";
        shieldDescription[3] = "NEGATE DAMAGE\n2 STACKS PER ORB\n5X STACK LIMIT";
        shieldDescription[4] = "NEGATE DAMAGE\n3 STARTING STACKS\n2 STACKS PER ORB\n5X STACK LIMIT";
        // Spike descriptions
        spikeDescription[0] = "DESTROY ENEMY\n3X STACK LIMIT";
        spikeDescription[1] = "DESTROY ENEMY\n4X STACK LIMIT";
        spikeDescription[2] = "DESTROY ENEMY\n5X STACK LIMIT";
        spikeDescription[3] = "DESTROY ENEMY\n2 STACKS PER ORB\n5X STACK LIMIT";
        spikeDescription[4] = "DESTROY ENEMY\n3 STARTING STACKS\n2 STACKS PER ORB\n5X STACK LIMIT";
        // Bullet descriptions
        bulletDescription[0] = "FIRE BULLETS\nIN ALL DIRECTIONS\n100% RATE OF FIRE";
        bulletDescription[1] = "FIRE BULLETS\nIN ALL DIRECTIONS\n115% RATE OF FIRE";
        bulletDescription[2] = "FIRE BULLETS\nIN ALL DIRECTIONS\n130% RATE OF FIRE";
        bulletDescription[3] = "FIRE BULLETS\nIN ALL DIRECTIONS\n145% RATE OF FIRE";
        bulletDescription[4] = "FIRE BULLETS\nIN ALL DIRECTIONS\n160% RATE OF FIRE";
        // Disable descriptions
        disableDescription[0] = "STOP ALL ENEMIES";
        disableDescription[1] = "STOP AND CHANGE\nALL ENEMIES TO BLUE";
        disableDescription[2] = "STOP AND CHANGE\nALL ENEMIES TO YELLOW";
        // Slow Time descriptions
        slowTimeDescription[0] = "SLOW TIME";
        slowTimeDescription[1] = "SLOW TIME\nPLAYER NOT AFFECTED BY SLOW";
        slowTimeDescription[2] = "SLOW TIME\nPLAYER AND SCORE\n NOT AFFECTED BY SLOW";
        upgradeAlreadyMaxedOut = "ALREADY AT MAX LEVEL";
        // Update powerup description
        UpdatePowerupDescription();
    } // End of Start

    // Update is called once per frame
    void Update()
    {
		// Update high score text
		HighScore.text = gameManager.OverallHighScore.ToString();
        // Update coin score
        Coins.text = gameManager.CurrentCoins.ToString();
        // Rotation the outer ring
        OuterRing.Rotate(0, 0, RingRotateSpeed * Time.deltaTime);
        // Counter-rotating the first five children back to identity keeps their icons upright
        // while the ring spins. OuterRing needs at least five children.
        for (int i = 0; i < 5; i++)
        {
            OuterRing.GetChild(i).rotation = Quaternion.identity;
        }
    } // End of update

    public void Login()
    {
        game.login(true, false);
        GoogleGame.Instance().gameEventHandler -= new GoogleGame.GameEventHandler(onGameEvent);
        GoogleGame.Instance().gameEventHandler += new GoogleGame.GameEventHandler(onGameEvent);
    }

    void onGameEvent(int result_code, string eventName, string data)
    {
        Debug.Log(eventName + "-----------" + data);
    }

    public void RateUs()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.obleren.lightbeats");
    } // Open link to the google play store

    public void Leaderboards()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        // The score comes from the displayed text, which Update refreshes from OverallHighScore
        // each frame.
        game.submitLeaderboardScore("YOUR_LEADERBOARD_ID", int.Parse(HighScore.text));
        game.showLeaderboard("YOUR_LEADERBOARD_ID");
    } // End of Leaderboards

    public void Ads()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
		// If no rewarded ad is ready, the button plays its sound and does nothing else.
		if(Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    } // End of Ads

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Coins are granted only for a fully watched ad, and saved at once so the reward
            // survives a quit.
            case ShowResult.Finished:
                gameManager.CurrentCoins += 25;
                gameManager.SaveGame();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    } // End of ShowResult

    void UpdateControlSettings()
    {
		// Sprite index 1 means the setting is on and 0 means off. The music toggle uses the same
		// convention.
		ControlsToggle.sprite = (gameManager.TiltControls == true) ? ControlsImage[1] : ControlsImage[0];
    } // End of UpdateControlSettings

    public void ControlsTogglePressed()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        // Change control settings
        gameManager.TiltControls = !gameManager.TiltControls;
        // Update sprite to match current control settings
        UpdateControlSettings();
        // Save settings
        gameManager.SaveGame();
    } // End of ControlsTogglePressed

    void UpdateMusicSettings()
    {
        // Determine if music is enabled or disabled
        for (int i = 0; i < AllAudio.Length; i++)
        {
            // Muting every listed source covers the button click sounds too, not only the music.
            AllAudio[i].mute = !gameManager.MusicEnabled;
        }

        // Update music toggle image
        MusicToggle.sprite = (gameManager.MusicEnabled == true) ? MusicImage[1] : MusicImage[0];
    } // End of UpdateMusicSettings

    public void MusicTogglePressed()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        // Change music settings
        gameManager.MusicEnabled = !gameManager.MusicEnabled;
        // Update sprite to match current music settings
        UpdateMusicSettings();
        // Save settings
        gameManager.SaveGame();
    } // End of MusicTogglePressed

    void UpdateUpgradeSettings()
    {
        for(int j = 0;j < 5;j++)
        {
            // Restores the level pips from saved data. Disable and slow time cap at three, so any
            // pips past the third are skipped to avoid indexing missing children.
            for (int i = 0; i < gameManager.PowerupLevel[j]; i++)
            {
                // Skip disable and slow time levels beyond the third
                if(j > 2 && i > 2)
                {
                    continue;
                }
                PowerUpgrade[j].GetChild(i).gameObject.SetActive(true);
            }
            for (int k = 0; k < gameManager.DurationLevel[j]; k++)
            {
                DurationUpgrade[j].GetChild(k).gameObject.SetActive(true);
            }
        }
    } // End of UpdateUpgradeSettings

    // Play button pressed on main menu
    public void PlayButtonPressed()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        ClickPlayExplosion.SetActive(true);
        // The one-second delay lets the explosion effect play before the scene change.
        Invoke("StartGame", 1);
    }
    // End of PlayButtonPressed

    void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    // Upgrades button pressed on main menu
    public void UpgradesButtonPressed()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        UpgradesMenu.SetActive(true);
        MainMenu.SetActive(false);
    }
    // End of UpgradesButtonPressed

    // Buy button pressed on main menu
    public void BuyButtonPressed()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        MainMenu.SetActive(false);
    }
    // End of BuyButtonPressed

    // Confirm upgrade button pressed on upgrade menu
    public void ConfirmUpgrade()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        UpgradeConfirmation.SetActive(false);
        // If the player has enough coins to purchase then make the purchase
        if(gameManager.CurrentCoins >= upgradeCost)
        {
            // If upgrading a powerup
            if (upgradeType.Equals(0))
            {
                // Upgrade shield, spike, or bullets
                if(powerupType < 3)
                {
                    // If the powerup is not maxed out
                    if((gameManager.PowerupLevel[powerupType] < 5))
                    {
                        gameManager.PowerupLevel[powerupType] += 1;
                        // All pips up to the new level are activated, not just the newest one.
                        for(int i = 0;i < gameManager.PowerupLevel[powerupType];i++)
                        {
                            PowerUpgrade[powerupType].GetChild(i).gameObject.SetActive(true);
                        }
                        // Only levels 1 to 3 have their own shield or spike sprite. Levels 4 and 5
                        // keep the level-3 image, matching the clamp in UpdatePowerupDescription.
                        if(powerupType.Equals(0) && gameManager.PowerupLevel[0] < 4)
                        {
                            Powerup[0].sprite = ShieldImage[gameManager.PowerupLevel[0] - 1];
                        }
                        else if(powerupType.Equals(1) && gameManager.PowerupLevel[1] < 4)
                        {
                            Powerup[1].sprite = SpikeImage[gameManager.PowerupLevel[1] - 1];
                        }
                        // Coins are deducted only after a level actually increases, so a maxed
                        // upgrade costs nothing.
                        gameManager.CurrentCoins -= upgradeCost;
                    }
                }
                // Upgrade disable or slow time
                else
                {
                    // If the powerup is not maxed out
                    if (gameManager.PowerupLevel[powerupType] < 3)
                    {
                        gameManager.PowerupLevel[powerupType] += 1;
                        for (int i = 0; i < gameManager.PowerupLevel[powerupType]; i++)
                        {
                            PowerUpgrade[powerupType].GetChild(i).gameObject.SetActive(true);
                        }
                        gameManager.CurrentCoins -= upgradeCost;
                    }
                }
            }
            // If upgrading duration
            else
            {
                // Check to see if the upgrade is maxed out
                if(gameManager.DurationLevel[powerupType] < 5)
                {
                    gameManager.DurationLevel[powerupType] += 1;
                    for (int i = 0; i < gameManager.DurationLevel[powerupType]; i++)
                    {
                        DurationUpgrade[powerupType].GetChild(i).gameObject.SetActive(true);
                    }
                    gameManager.CurrentCoins -= upgradeCost;
                }
            }
            // Save purchase details
            gameManager.SaveGame();
        }
        UpdatePowerupDescription();
    } // End of ConfirmUpgrade

    // Cancel upgrade button pressed on upgrade confirmation menu
    public void CancelUpgrade()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        UpgradeConfirmation.SetActive(false);
    } // End of CancelUpgrade

    // Switch upgrade tab on upgrade menu
    public void UpgradesTabPressed()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        for (int i = 0; i < 5; i++)
        {
            UpgradesTab[i].SetActive(false);
        }
        // The tab button's GameObject name must be its index, 0 to 4. Any other name makes
        // int.Parse throw.
        powerupTab = int.Parse(EventSystem.current.currentSelectedGameObject.name);
        UpgradesTab[powerupTab].SetActive(true);
        UpdatePowerupDescription();
    } // End of UpgradesTabPressed

    // Update powerup description
    void UpdatePowerupDescription()
    {
        // Update power level image and display correct description based on players power level
        switch(powerupTab)
        {
            // Shield 
            case 0:
                // Assumes levels start at 1. A stored level of 0 would index -1 and throw.
                PowerupDescription.text = shieldDescription[gameManager.PowerupLevel[0] - 1];
                break;
            // Spike
            case 1:
                PowerupDescription.text = spikeDescription[gameManager.PowerupLevel[1] - 1];
                break;
            // Bullet
            case 2:
                PowerupDescription.text = bulletDescription[gameManager.PowerupLevel[2] - 1];
                break;
            // Disable
            case 3:
                PowerupDescription.text = disableDescription[gameManager.PowerupLevel[3] - 1];
                break;
            // Slow Time
            case 4:
                PowerupDescription.text = slowTimeDescription[gameManager.PowerupLevel[4] - 1];
                break;
        }
        // Update shield image
        if (gameManager.PowerupLevel[0] > 3)
        {
            Powerup[0].sprite = ShieldImage[2];
        }
        else
        {
            Powerup[0].sprite = ShieldImage[gameManager.PowerupLevel[0] - 1];
        }
        // Update spike image
        if (gameManager.PowerupLevel[1] > 3)
        {
            Powerup[1].sprite = SpikeImage[2];
        }
        else
        {
            Powerup[1].sprite = SpikeImage[gameManager.PowerupLevel[1] - 1];
        }
        // Update duration
        for(int i = 0;i < 5;i++)
        {
            // Each level adds one second.
            addedPowerupDuration[i] = gameManager.DurationLevel[i];
        }
        // Float addition happens before string concatenation, so this shows a sum, e.g. "6 SEC
        // DURATION", not the two numbers side by side.
        PowerupDuration.text = defaultPowerupDuration[powerupTab] + addedPowerupDuration[powerupTab] + " SEC DURATION";
    } // End of UpdatePowerupDescription

    // OK button pressed on upgrades menu
    public void UpgradesOKButtonPressed()
    {
        EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();
        MainMenu.SetActive(true);
        UpgradesMenu.SetActive(false);
        UpgradeConfirmation.SetActive(false);
    } // End of UpgradesOKButtonPressed

    // Upgrade button pressed on upgrades menu
    public void UpgradeButtonPressed(int PowerupType, int UpgradeType)
    {
        // Saved for ConfirmUpgrade, which acts on these values and on upgradeCost.
        powerupType = PowerupType;
        upgradeType = UpgradeType;
        // If player is upgrading a powerup
        if(upgradeType.Equals(0))
        {
            // If player is upgrading shield, spike, or bullets
            if(powerupType < 3)
            {
                // Get powerup cost
                FiveLimitPowerupCost(gameManager.PowerupLevel[powerupType]);
                // Get upgrade description
                if (powerupType.Equals(0))
                {
                    if(gameManager.PowerupLevel[powerupType].Equals(5))
                    {
                        UpgradeDescription.text = upgradeAlreadyMaxedOut;
                    }
                    else
                    {
                        // The current level used as an index yields the description of the next
                        // level, which previews what the purchase gives.
                        UpgradeDescription.text = shieldDescription[gameManager.PowerupLevel[0]];
                    }
                }
                else if (powerupType.Equals(1))
                {
                    if(gameManager.PowerupLevel[powerupType].Equals(5))
                    {
                        UpgradeDescription.text = upgradeAlreadyMaxedOut;
                    }
                    else
                    {
                        UpgradeDescription.text = spikeDescription[gameManager.PowerupLevel[1]];
                    }
                }
                else if (powerupType.Equals(2))
                {
                    if (gameManager.PowerupLevel[powerupType].Equals(5))
                    {
                        UpgradeDescription.text = upgradeAlreadyMaxedOut;
                    }
                    else
                    {
                        UpgradeDescription.text = bulletDescription[gameManager.PowerupLevel[2]];
                    }
                }
            }
            else
            {
                // Get powerup cost
                ThreeLimitPowerupCost(gameManager.PowerupLevel[powerupType]);
                // Get upgrade description
                if (powerupType.Equals(3))
                {
                    if (gameManager.PowerupLevel[powerupType].Equals(3))
                    {
                        UpgradeDescription.text = upgradeAlreadyMaxedOut;
                    }
                    else
                    {
                        UpgradeDescription.text = disableDescription[gameManager.PowerupLevel[3]];
                    }
                }
                else
                {
                    if (gameManager.PowerupLevel[powerupType].Equals(3))
                    {
                        UpgradeDescription.text = upgradeAlreadyMaxedOut;
                    }
                    else
                    {
                        UpgradeDescription.text = slowTimeDescription[gameManager.PowerupLevel[4]];
                    } 
                }
            }
        }
        // Player is upgrading duration
        else
        {
            // Get duration cost
            FiveLimitPowerupCost(gameManager.DurationLevel[powerupType]);
            if (gameManager.DurationLevel[powerupType].Equals(5))
            {
                UpgradeDescription.text = upgradeAlreadyMaxedOut;
            }
            else
            {
                UpgradeDescription.text = "+1 SEC DURATION";
            }
        }
        // Switches the shown description and duration to the current tab, even when the button
        // belongs to another powerup.
        UpdatePowerupDescription();
        UpgradeCost.text = "COST: " + upgradeCost.ToString();
        UpgradeConfirmation.SetActive(true); 
    } // End of UpgradeButtonPressed

    // Gets cost of powerup based on powerup level
    void FiveLimitPowerupCost(int powerupLevel)
    {
        // The cost is picked by the current level, so it is the price of moving to the next level.
        // Level 5 or any unlisted value costs 0.
        switch(powerupLevel)
        {
            // 1x
            case 1:
                upgradeCost = 100;
                break;
            // 2x
            case 2:
                upgradeCost = 150;
                break;
            // 3x
            case 3:
                upgradeCost = 200;
                break;
            // 4x
            case 4:
                upgradeCost = 250;
                break;
            // 5x
            default:
                upgradeCost = 0;
                break;
        }
    }

    // Gets cost of powerup based on powerup level
    void ThreeLimitPowerupCost(int powerupLevel)
    {
        // Level 3, the cap, and any unlisted value cost 0.
        switch (powerupLevel)
        {
            // 1x
            case 1:
                upgradeCost = 150;
                break;
            // 2x
            case 2:
                upgradeCost = 250;
                break;
            // 3x
            default:
                upgradeCost = 0;
                break;
        }
    }
} // End of Menu_Navigation
